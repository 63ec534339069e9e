/*
 * Wraps the VideoPlayer on the same object. init rewinds to the first frame, while PlayStart,
 * PlayPause and PlayStop pass straight through. Update caches the whole-second time while the
 * video plays and sets the progress bar to time/64. ShowVideo shows or hides the progress bar and
 * sets the RawImage alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PlayVideo : MonoBehaviour
{
    [SerializeField]
    private ProcessbarController processbarController;

    private const int VIDEO_MAX_TIME = 64;
    private int time;

    private VideoPlayer videoPlayer;
    private RawImage rawImage;

    private const int START_FRAME = 1;
    private readonly Color NORMAL = new Color(1, 1, 1, 1);
    private readonly Color TRANSPARENT = new Color(1, 1, 1, 0);

    private void Awake()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        rawImage = GetComponent<RawImage>();
    }

    void Start()
    {
        videoPlayer.isLooping = false;
        // Starting at frame 1 rather than 0; init applies the same frame together with a time of
        // 0.
        videoPlayer.frame = START_FRAME;
    }

    void Update()
    {
        if (videoPlayer.isPlaying)
        {
            // The cast truncates, so 12.9 s becomes 12. Because this only updates while playing,
            // Time keeps its last value after a pause or init until playback resumes.
            time = (int)videoPlayer.time;
            // A fraction of 64 seconds, so 32 s gives 0.5. A video longer than 64 s would pass
            // values above 1.
            processbarController.SetProcess((float)videoPlayer.time / VIDEO_MAX_TIME);
        }
    }

    /// <summary>
    /// Video初始化
    /// </summary>
    /// <returns></returns>
    public void init()
    {
        videoPlayer.frame = START_FRAME;
        videoPlayer.time = 0;
    }

    /// <summary>
    /// Video开始播放
    /// </summary>
    /// <returns></returns>
    public void PlayStart()
    {
        videoPlayer.Play();
    }

    /// <summary>
    /// Video暂停播放
    /// </summary>
    /// <returns></returns>
    public void PlayPause()
    {
        videoPlayer.Pause();
    }

    /// <summary>
    /// Video停止播放
    /// </summary>
    /// <returns></returns>
    public void PlayStop()
    {
        videoPlayer.Stop();
    }

    /// <summary>
    /// 获取当前视频播放时间
    /// </summary>
    /// <returns></returns>
    public int Time
    {
        get
        {
            return time;
        }
    }

    /// <summary>
    /// 视频显示和隐藏
    /// </summary>
    /// <returns></returns>
    public void ShowVideo(bool isShow)
    {
        processbarController.gameObject.SetActive(isShow);
        // Hiding works through alpha rather than deactivation, so this component's Update keeps
        // running.
        rawImage.color = isShow ? NORMAL : TRANSPARENT;
    }
}
