using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 主界面沉浸导航栏时间显示
/// </summary>
public class TimeController : MonoBehaviour
{
    /// <summary>
    /// 时间控件
    /// </summary>
    private Text timeText;

    /// <summary>
    /// 小时位的十位
    /// </summary>
    private const int ClockTen = 10;

    /// <summary>
    /// 分钟位的十位
    /// </summary>
    private const int MinuteTen = 10;

    /// <summary>
    /// 24小时
    /// </summary>
    private const string TIME24 = "Time24";

    /// <summary>
    /// 12小时
    /// </summary>
    private const string TIME12 = "Time";

    private void Start()
    {
        timeText = GetComponent<Text>();
        // 立即执行，每隔5秒执行一次
        InvokeRepeating("UpdateTime", 0f, Define.UPDATE_TIME);
    }

    public void OnDestroy()
    {
        CancelInvoke();
    }

    /// <summary>
    /// 按照12小时制获取格式化的时间 
    /// </summary>
    /// <returns>当期时间字符串</returns>
    private string GetCurrentTimeString12()
    {
        // "tt" gives the AM/PM designator of the current culture, so its text depends on the
        // device language.
        return String.Format("{0:hh:mm tt}", DateTime.Now);
    }

    /// <summary>
    /// 按照24小时制获取格式化的时间 
    /// </summary>
    /// <returns>当期时间字符串</returns>
    private string GetCurrentTimeString24()
    {
        return DateTime.Now.ToString("HH:mm");
    }

    /// <summary>
    /// 每5秒刷新时间
    /// </summary>
    private void UpdateTime()
    {
        // The format is chosen by the GameObject's name; an object named anything else never gets
        // its text set.
        if (timeText.name == TIME12)
        {
            timeText.text = GetCurrentTimeString12();
        }
        else if (timeText.name == TIME24)
        {
            timeText.text = GetCurrentTimeString24();
        }
    }
}
