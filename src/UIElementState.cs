/// <summary>
/// Three UI element states as enum values: ON, OFF and HIDDEN.
/// </summary>
public enum UIElementState
{
    ON,
    OFF,
    HIDDEN
}
