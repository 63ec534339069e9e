/*
 * Serializable poster entry holding a size string and URL lists.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FeaturedPanelHwVrVideoVerticalPosterItem  {

	public String  size;
	public ArrayList[]  url;
}
