/*
 * Four ArrayList[] picture groups, a field type that Unity's serializer does not populate.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class FeaturedPanelHwVrVideoPictures  {

	public ArrayList[] verticalPoster;
	public ArrayList[] background;
	public ArrayList[] title;
	public ArrayList[] loadImg;
}
