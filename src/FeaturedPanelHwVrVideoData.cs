/*
 * Serializable response wrapper holding a status code and message, caching and paging values, a
 * column name and untyped content items.
 */
using UnityEngine;


[System.Serializable]
public class FeaturedPanelHwVrVideoData  {

	public int retCode ;
	public string retMsg ;
	public  string  lastModify  ;
	public  int  expires ;  //{数据的过期时间|秒}
	public object[]   content  ;
	public  string  columnName   ;
	public  int  hasNextPage  ;  //{是否有下一页 0：无下一页 1：有下一页}
}
