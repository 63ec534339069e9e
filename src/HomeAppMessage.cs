/*
 * Packs an app type, such as one of the TYPE_ strings, and its string parameters into a JSON
 * message. GetMessage serializes the appType and param fields with Unity's JsonUtility.
 */
using UnityEngine;

// 应用类型数据单元消息
public sealed class HomeAppMessage
{
    public static string TYPE_STORE = "Store";
    public static string TYPE_VIDEO = "Video";
    public static string TYPE_LOCAL_VIDEO = "Local";
    public static string TYPE_HIMOVIE = "Himovie";
    public static string TYPE_NATIVE = "Native";
    
    private MessageObject mMessageObject = new MessageObject();
    public HomeAppMessage(string appType, string[] param)
    {
        mMessageObject.appType = appType;
        mMessageObject.param = param;
    }

    public string GetMessage()
    {
        return JsonUtility.ToJson(mMessageObject);
    }

    private class MessageObject
    {
        public string appType;
        public string[] param;
    }
}
