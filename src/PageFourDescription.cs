/*
 * Shows the hint text for the video step. SetText chooses the text by step. For step 1 it starts a
 * per-frame coroutine that maps the time given through SetPlayTime onto localized keys, and shows
 * or hides a done mark at fixed seconds. Other steps up to 3 stop that coroutine and show a final
 * text in a wider box. All text is looked up through ConnectAndroid.GetStringByName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class PageFourDescription : MonoBehaviour
{
    private const string TAG = "PageFourDescription";
    private Text playText;
    private int playVideoTime;

    private VideoMark doneMark;

    private const float LONG_WIDTH = 600.0f;
    private const float LAST_STEP_LONG_WIDTH = 637.0f;
    private const float HEIGHT = 81.0f;
    private const float MAX_STEP = 3.0f;
    private const float MAX_FRAME = 64.0f;

    /// <summary>
    /// Each show value has a hide value three seconds later (10→13, 21→24, 32→35, 45→48, 61→64), so
    /// the mark stays up for about three seconds around each hint change.
    /// </summary>
    private readonly HashSet<int> SHOW_DONE_MARK_FRAMES = new HashSet<int>() { 10, 21, 32, 45, 61 };
    private readonly HashSet<int> HIDE_DONE_MARK_FRAMES = new HashSet<int>() { 13, 24, 35, 48, 64 };
    private const string SET_TEXT_METHOD_NAME = "SetTextByTime";

    private void Awake()
    {
        playText = transform.Find("Text").GetComponent<Text>();
        doneMark = transform.Find("Done").GetComponent<VideoMark>();
    }

    private void Start()
    {
        playText.text = ConnectAndroid.GetStringByName("PageFourDescription Start() " + playText.text, "oobe_mobile_phone_instead_of_handle", true);
        playVideoTime = 0;
    }

    public void SetPlayTime(int time)
    {
        playVideoTime = time;
        // Times above MAX_FRAME wrap to 0. For example, 65 becomes 0 while 64 is kept, so the
        // coroutine never sees a value above 64.
        if (playVideoTime > MAX_FRAME)
        {
            playVideoTime = 0;
        }
    }

    /// <summary>
    /// 根据步数显示相应文字提示
    /// </summary>
    /// <param name="step"></param>
    public void SetText(int step)
    {
        // Steps above 3 change nothing. Steps 0, 2 and 3, and any negative step, take the else
        // branch.
        if (step > MAX_STEP)
        {
            return;
        }

        if (step == 1)
        {
            playText.text = ConnectAndroid.GetStringByName("PageFourDescription SetText() step1 " + playText.text, "oobe_mobile_phone_instead_of_handle", true);
            StartCoroutine(SET_TEXT_METHOD_NAME);
        }
        else
        {
            StopCoroutine(SET_TEXT_METHOD_NAME);
            playText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LAST_STEP_LONG_WIDTH, HEIGHT);
            playText.text = ConnectAndroid.GetStringByName("PageFourDescription SetText() step ", "text_phoneController_oobe_step7", false);
            
        }
    }

    /// <summary>
    /// 通过视频播放时间改变提示文字
    /// </summary>
    /// 重要重要：私有方法，是协程方法。跟MonoBehaviour的Update方法很类似，在StartCoroutine启动时启动，在StopCoroutine关闭时关闭。
    private IEnumerator SetTextByTime()
    {
        // The thresholds are checked from highest to lowest, and the first hit wins. Time 30: it
        // is not equal to or above 64, 48 or 35, and it is above 24 at i=3, so step4 is shown.
        // Time 24 equals entry 3, so the first playedText entry is shown. Times 0–4 match nothing
        // and leave the text unchanged.
        int[] textChangeFrame = { 64, 48, 35, 24, 13, 5 };
        string[] playedText ={ string.Empty,
                               "text_phoneController_oobe_step6",
                               "text_phoneController_oobe_step5",
                               "text_phoneController_oobe_step4",
                               "text_phoneController_oobe_step3",
                               "text_phoneController_oobe_step2"
                            };
        while (true)
        {
            int time = playVideoTime;
            for (int i = 0; i < textChangeFrame.Length; i++)
            {
                if (time == textChangeFrame[i])
                {
                    // An exact hit on a threshold always shows entry 0, whichever threshold
                    // matched.
                    playText.text = playedText[0];
                    break;
                }
                else if (time > textChangeFrame[i])
                {
                    // Only this branch widens the box to LONG_WIDTH. The final-step branch of
                    // SetText uses LAST_STEP_LONG_WIDTH instead.
                    playText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LONG_WIDTH, HEIGHT);
                    playText.text = ConnectAndroid.GetStringByName("PageFourDescription SetTextByTime() greater " + playText.text, playedText[i], true);
                    break;
                }
            }

            // This check runs every frame, so while the time stays at a listed second, ShowMark or
            // HideMark is called again on each frame of that second.
            if (SHOW_DONE_MARK_FRAMES.Contains(time))
            {
                doneMark.ShowMark();
            }

            if (HIDE_DONE_MARK_FRAMES.Contains(time))
            {
                doneMark.HideMark();
            }

            yield return null;
        }
    }
}
