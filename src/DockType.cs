/// <summary>
/// Seven dock entries as enum values, HOME through VIRTUAL_SCREEN.
/// </summary>
public enum DockType
{
    HOME,
    STORE,
    LIBRARY,
    VIDEO,
    SETTINGS,
    HIMOVIE,
    VIRTUAL_SCREEN
}
