/// <summary>
/// Extends FeaturedPanelMoreFixedItem with package and appDetailID, both serializable strings.
/// </summary>
[System.Serializable]
public class FeaturedPanelGamesMoreFixedItem : FeaturedPanelMoreFixedItem
{
    public string package;
    public string appDetailID;
}
