/*
 * Serializable app record from a server; CableNoticeController uses version for display and
 * versionID as its PlayerPrefs key suffix.
 */
using UnityEngine;

[System.Serializable]
public class ServerInfoData 
{
    public string name;
    public string version;
    public string versionID;        //{应用ID}
    public string description;        //{描述}
    public string ruleAttr;            //{应用测量规则}
    public string createTime;        //{应用上传时间}
    public string url;                //{下载地址}
    public string size;                //{apk字节数}
}
