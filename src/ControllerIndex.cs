/// <summary>
/// Identifies a controller: none, the right one, or the left one.
/// </summary>
public enum ControllerIndex
{
    NONE,
    RIGHT_CONTROLLER,
    LEFT_CONTROLLER
}
