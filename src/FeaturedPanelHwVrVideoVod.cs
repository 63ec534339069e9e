using UnityEngine;
using System.Collections;



/// <summary>
/// One video entry. Fields typed object[] or ArrayList[] are not filled by JsonUtility, so only the
/// plain string and int fields and picture carry data after parsing.
/// </summary>
[System.Serializable]
public class FeaturedPanelHwVrVideoVod   {

	public  string  vodId  ;
	public  int  spId ;
	public  int  payType ;
	public  string  categoryType  ;
	public ArrayList[] spVodId  ;
	public  string  vodName  ;
	public  string  vodType   ;
	public  string  summary   ;
	public  FeaturedPanelHwVrVideoPictures  picture   ;
	public  string  scoreType;
	public ArrayList[] theme;
	public  int  applyType  ;
	public  int  playNum;
	public  string  productionCountry  ;
	public  string  releaseDate  ;
	public  string  stationTag   ;
	public  object[] volume ;
	public  string  shortVideoFlag  ;
	public  object[] vodPackage ;
	public  object[] downloadPackage ;
	public  int  playUsers ;
	public  int  displayDescription ;	
}
