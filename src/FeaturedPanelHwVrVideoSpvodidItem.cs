/*
 * Serializable record of one provider's copy of a video: identifiers, play mode, version limits,
 * package name, URLs and settlement type.
 */
using UnityEngine;



[System.Serializable]
public class FeaturedPanelHwVrVideoSpvodidItem   {

	public int spId  ;
	public  string  spVodId ;
	public  int playMode    ;
	public  string  minVersion  ;
	public  string  emui  ;
	public  string  pakageName  ;
	public  string  playUrl  ;
	public  string  appUrl ;
	public  string  contentCode ;
	public  string  foreignSn  ;
	public  string  settlementType ;
}
