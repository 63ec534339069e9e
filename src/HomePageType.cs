/// <summary>
/// Holds the home scene page enum; HomeSceneManager stores its int value as HomeType.
/// </summary>
public class HomePageType {
    public enum HomeScenePageEnum {
        HOME_PAGE,
        LIBRARY_PAGE,
    }
}
