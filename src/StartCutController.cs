/*
 * Plays a frame-by-frame logo animation. Play resets the counter, starts the audio and sets the
 * playing flag. Each Update then maps the counter to a sprite index until it passes the maximum,
 * when playback stops and the static animationEnd event fires. The last instance to run Awake
 * becomes Instance.
 */
using UnityEngine;

/// <summary>
/// 启动动画。
/// </summary>
public class StartCutController : MonoBehaviour {

    public delegate void AnimationDelegate();
    public static event AnimationDelegate animationEnd;
    private const string TAG = "StartCutController";

    /// <summary>
    /// 动画序列帧。
    /// </summary>
    [SerializeField]
    private Sprite[] mSprites;

    /// <summary>
    /// 序列帧渲染器。
    /// </summary>
    [SerializeField]
    private SpriteRenderer mRender;

    /// <summary>
    /// 动画播放速度。
    /// </summary>
    [SerializeField]
    private float mSpeedScale;

    /// <summary>
    /// 音频播放器。
    /// </summary>
    [SerializeField]
    private AudioSource mAudioSource;

    /// <summary>
    /// 最大的精灵图集标。
    /// </summary>
    private static int mMaxIndex = 167;

    /// <summary>
    /// 动画部分帧数计数器。
    /// </summary>
    private int mStartFrame;

    private bool mIsPlaying;

    private static StartCutController instance;

    public static StartCutController Instance {
        get { return instance; }
    }

    private void Awake() {
        instance = this;
    }

    private void Update() {
        if(mIsPlaying) {
            // Frame counter times speed, truncated: with mSpeedScale 0.5, frames 0 and 1 both show
            // sprite 0, and frame 336 gives 168, which ends playback.
            int index = (int)(mStartFrame * mSpeedScale);
            if(index > mMaxIndex) {
                mIsPlaying = false;
                OnAnimationEnd();
                return;
            }
            // mSprites needs at least mMaxIndex + 1 entries, since every index up to the maximum
            // is shown.
            mRender.sprite = mSprites[index];
            mStartFrame++;
        }
    }

    public void Play() {
        mStartFrame = 0;
        mIsPlaying = true;
        mAudioSource.Play();
        VRLog.i(TAG, "logo animation start");
    }

    public void Reset() {
        // Only rewinds the counter; if playing, the animation restarts from the first frame.
        mStartFrame = 0;
    }

    public static void OnAnimationEnd() {
        if(animationEnd != null) {
            animationEnd();
        }

        VRLog.i(TAG, "logo animation end");
    }
}
