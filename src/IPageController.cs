/// <summary>
/// Contract for an object that shows a step chosen by integer.
/// </summary>
public interface IPageController
{
    void ShowStep(int step);
}
