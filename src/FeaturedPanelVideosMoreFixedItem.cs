/// <summary>
/// Carries the same two string fields as the games variant and also extends
/// FeaturedPanelMoreFixedItem.
/// </summary>
[System.Serializable]
public class FeaturedPanelVideosMoreFixedItem : FeaturedPanelMoreFixedItem
{
    public string package;
    public string appDetailID;
}
