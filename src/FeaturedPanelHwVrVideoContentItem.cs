/*
 * Serializable content list entry that groups pictures and videos under a name, a description and
 * a display type.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FeaturedPanelHwVrVideoContentItem  {
	public int type;    // 结果集显示类型 {0 通用两图|1  通用一行 |  2:列表悬浮区  | 3:图文混合类型 }
	public string contentName ;
	public string contentDes ;
    public  FeaturedPanelHwVrVideoPictures [] picture  ;
	public FeaturedPanelHwVrVideoVod[] vod;
}
