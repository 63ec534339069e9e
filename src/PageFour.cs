/*
 * Runs the video step of the phone-controller guide. Awake looks up its children by fixed paths,
 * and Start leaves only the paused video visible. ShowStep handles three steps: step 0 shows the
 * recenter prompt, step 1 plays the video from the start, and step 2 shows the ended state. During
 * step 1, a coroutine started by name copies PlayVideo's whole-second time into
 * PageFourDescription every frame, and that component uses the time to change its hint text and
 * done mark. Step 2 stops that coroutine by the same name, clears the description time, hides the
 * video and shows the exit and replay buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageFour : MonoBehaviour, IPageController
{
    private const int FINISH_STEP = 8;
    private const int END_STEP = 2;
    /// <summary>
    /// StartCoroutine and StopCoroutine both use this string, and StopCoroutine only stops a
    /// coroutine that was started with the same string form. Renaming GetVideoPosition therefore
    /// means changing this value too.
    /// </summary>
    private const string GET_VIDEO_POSITION_METHOD = "GetVideoPosition";

    [SerializeField]
    private PlayVideoManager playVideoManager;

    private GameObject phoneRecenter;
    private GameObject playVideo;
    private GameObject phoneOver;

    private PageFourDescription description;
    private VideoMark doneMark;
    private Gift gift;
    private PreviousPageOobe previousOobe;

    private PlayVideo playVideoController;

    private void Awake()
    {
        phoneRecenter = transform.Find("PhoneRecenter").gameObject;
        playVideo = transform.Find("PlayVideo").gameObject;
        playVideoController = playVideo.GetComponent<PlayVideo>();
        description = transform.Find("Description").GetComponent<PageFourDescription>();
        doneMark = transform.Find("Description/Done").GetComponent<VideoMark>();
        phoneOver = transform.Find("PhoneOver").gameObject;
        gift = transform.Find("Gift").GetComponent<Gift>();
        // This lookup goes through the parent, so a PanelExit/Exit sibling branch must exist. If
        // it is missing, Find returns null and Awake throws.
        previousOobe = transform.parent.Find("PanelExit/Exit").GetComponent<PreviousPageOobe>();

    }

    private void Start()
    {
        phoneOver.SetActive(false);
        phoneRecenter.SetActive(false);
        playVideo.SetActive(true);
        gift.gameObject.SetActive(false);
        playVideoController.PlayPause();
        doneMark.HideMark();
    }

    /// <summary>
    /// 依据当前步数显示相关图片及文字提醒
    /// </summary>
    /// <param name="step"></param>
    public void ShowStep(int step)
    {
        // The text is set before the switch, so every step reaches it, including steps the switch
        // ignores.
        description.SetText(step);
        switch (step)
        {
            case 0:
                phoneRecenter.SetActive(true);
                playVideoController.PlayPause();
                phoneOver.SetActive(false);
                doneMark.HideMark();
                break;
            case 1:
                gift.SetStep(step);
                gift.gameObject.SetActive(false);
                phoneRecenter.SetActive(false);
                playVideo.SetActive(true);
                // Rewinds to the first frame and time 0. SetPlayTime(0) then clears the time the
                // description cached from a previous run, so its hint logic starts from 0 rather
                // than from an old position.
                playVideoController.init();
                description.SetPlayTime(0);
                playVideoController.PlayStart();
                phoneOver.SetActive(false);
                doneMark.HideMark();
                playVideoController.ShowVideo(true);
                StartCoroutine(GET_VIDEO_POSITION_METHOD);
                break;
            case END_STEP:
                // The gift receives FINISH_STEP (8) here, not the page's own step value as in step
                // 1.
                gift.SetStep(FINISH_STEP);
                phoneRecenter.SetActive(false);
                playVideoController.init();
                playVideoController.PlayPause();
                phoneOver.SetActive(true);
                playVideoManager.ShowExitButton();
                previousOobe.ShowReplayVideoButton();
                doneMark.HideMark();
                playVideoController.ShowVideo(false);
                StopCoroutine(GET_VIDEO_POSITION_METHOD);
                description.SetPlayTime(0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 获取视频播放时间
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator GetVideoPosition()

    {
        // Runs once per frame, because of the yield return null, until StopCoroutine at END_STEP
        // or until this object is disabled.
        while (true)
        {
            int time = playVideoController.Time;
            description.SetPlayTime(time);
            yield return null;
        }
    }
}
