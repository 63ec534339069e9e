/// <summary>
/// Three panel positions as enum values: LEFT, MID and RIGHT.
/// </summary>
public enum PanelType
{
    LEFT,
    MID,
    RIGHT
}
