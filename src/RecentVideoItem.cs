/*
 * Two serializable types: RecentVideoData wraps a code, a message and an array of RecentVideoItem,
 * and each item describes one recently played object with its playback progress.
 */
using UnityEngine;

[System.Serializable]
public class RecentVideoData
{
	public int code;
	public string msg;
	public RecentVideoItem[] data;
}
[System.Serializable]
public class RecentVideoItem 
{
    public int objType;            //点播类型
    public string objId;            //点播ID
    public int boxType;            //入库类型
    public string boxId;            //入库对象ID
    public string date;            //入库时间
    public string title;            //资源名称
    public string poster;            //资源海报URL
    public int playTime;            //播放时长,单位秒
    public double playPercent;        //播放进度
    public string episode;            //最近点播的连续剧子集集数
    public double score;            //点播对象的得分
    public string desc;            //点播对象的描述信息
}
