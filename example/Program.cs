// The start: does the engine's and the headset's part for the launcher's first scene (ManagerScene).
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
