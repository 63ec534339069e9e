/*
 * Serializable video summary with type, id, title, poster, episode count, score and description.
 */
using UnityEngine;

[System.Serializable]
public class FeaturedPanelVideoItem 
{
    public int objType;
    public string objId;
    public string title;
    public string poster;
    public string episodeCount;
    public double score;
	public string desc;
}
