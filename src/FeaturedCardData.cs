/*
 * Carries one featured card's kind, fixed at construction, alongside several item slots that
 * setters fill and getters read back. No setter checks the kind, so callers choose which getter to
 * read by GetFeaturedCardType.
 */
using UnityEngine;

public class FeaturedCardData
{
    /// <summary>
    /// Values count up from 0 in declaration order, so Videos is 0, Apps is 1 and Himovie is 5.
    /// Reordering members changes those numbers.
    /// </summary>
    public enum FeaturedCardDataType
    {
       Videos = 0,                  //视频
       Apps,                        //应用
       VideosMoreFixedSprite,       //更多4K视频
       GamesMoreFixedSprite,        //更多3D游戏
       AppsMoreFixedSprite,
       Himovie,                     //hiMovie视频      
    }

    /// <summary>
    /// Assigned only in the constructor and exposed read-only, so a card's kind cannot change after
    /// creation.
    /// </summary>
    FeaturedCardDataType mFeaturedCardType;
    FeaturedPanelAppItem featuredPanelAppItem;
    FeaturedPanelVideoItem featuredPanelVideoItem;
    FeaturedPanelVideosMoreFixedItem featuredPanelVideosMoreFixedItem;
    FeaturedPanelGamesMoreFixedItem featuredPanelGamesMoreFixedItem;
    FeaturedPanelAppsMoreFixedItem featuredPanelAppsMoreFixedItem;
    FeaturedPanelMoreFixedItem featuredPanelMoreFixedItem;
    public FeaturedCardData(FeaturedCardDataType featuredCardType)
    {
        this.mFeaturedCardType = featuredCardType;
    }

    public FeaturedCardDataType GetFeaturedCardType 
    { 
        get { return this.mFeaturedCardType; }
    }

    /// <summary>
    /// Each setter just overwrites its slot. One object can hold items of several kinds at once,
    /// and setting a slot again replaces the earlier item.
    /// </summary>
    public void SetFeaturedPanelAppsItem(FeaturedPanelAppItem featuredPanelAppItem)
    {
        this.featuredPanelAppItem = featuredPanelAppItem;
    }
    public FeaturedPanelAppItem getFeaturedPanelAppItem()
    {
        return this.featuredPanelAppItem;
    }

    public void SetFeaturedPanelVideosItem(FeaturedPanelVideoItem featuredPanelVideoItem)
    {
        this.featuredPanelVideoItem = featuredPanelVideoItem;
        
    }
    public FeaturedPanelVideoItem getFeaturedPanelVideoItem()
    {
        return this.featuredPanelVideoItem;
    }

    public void SetFeaturedPanelVideosMoreFixedItem(FeaturedPanelVideosMoreFixedItem featuredPanelVideosMoreFixedItem)
    {
        this.featuredPanelVideosMoreFixedItem = featuredPanelVideosMoreFixedItem;
        
    }
    public FeaturedPanelVideosMoreFixedItem getFeaturedPanelVideosMoreFixedItem()
    {
        return this.featuredPanelVideosMoreFixedItem;
    }
    public void SetFeaturedPanelGamesMoreFixedItem(FeaturedPanelGamesMoreFixedItem featuredPanelGamesMoreFixedItem)
    {
        this.featuredPanelGamesMoreFixedItem = featuredPanelGamesMoreFixedItem;
        
    }
    public FeaturedPanelGamesMoreFixedItem getFeaturedPanelGamesMoreFixedItem()
    {
        return this.featuredPanelGamesMoreFixedItem;
    }

    public void SetFeaturedPanelAppsMoreFixedItem(FeaturedPanelAppsMoreFixedItem featuredPanelAppsMoreFixedItem)
    {
        this.featuredPanelAppsMoreFixedItem = featuredPanelAppsMoreFixedItem;

    }
    public FeaturedPanelAppsMoreFixedItem getFeaturedPanelAppsMoreFixedItem()
    {
        return this.featuredPanelAppsMoreFixedItem;
    }

    public FeaturedPanelMoreFixedItem getFeaturedPanelMoreFixedItem()
    {
        return this.featuredPanelMoreFixedItem;
    }
}
