/*
 * Serializable response wrapper with a code, a message and an array of video items.
 */
using UnityEngine;

[System.Serializable]
public class FeaturedPanelVideoData  {

	public int code;
	public string msg;
	public FeaturedPanelVideoItem[] data;
}
