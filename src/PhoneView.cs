/*
 * Renders the phone call scene driven by PhoneController. ShowMainPhonePanel lays out the caller
 * panel in one of two layouts, chosen by whether a caller name is present, loads a contact photo
 * into the avatar material, then starts the ringing animation. PlayPhoneAnim switches the animator
 * between ringing, answered and hung-up, and starts or stops a coroutine that writes the call
 * duration to mTime each second. The second-call panel is shown and hidden separately, and the
 * toolbar callbacks play short sounds through AudioSourceManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PhoneView : MonoBehaviour {
    private const string TAG = "PhoneView";
    /// <summary>
    /// Compared with != in ShowMainPhonePanel, so a null name still takes the contact layout; only
    /// the exact empty string selects the unknown-caller layout.
    /// </summary>
    private const string EMPTY_STRING = "";

    /// Enum For AnimationType
    public enum PhoneAnim {
        RINGING, // Ringing
        ANSWER, // Anwser new phone
        REFUSE // hang up phone
    };

    /// Enum For Sound
    public enum Sound {
        MENU_HIGHLIGHT, // 移动高亮
        MENU_CLICK, // 点击按钮

        CONFIRM, // 点击确认
        RETURN, // 点击返回
    }

    #region PhoneView UI Component

    // textView for hud in
    public Text mText;

    //Caller display
    public Text mInCallName;

    //Coller number display
    public Text mInCallNumber;

    //Phone hold time
    public Text mTime;

    // animator
    public Animator mAnimator;

    /// <summary>
    /// Photo frame, shown only in the contact layout.
    /// </summary>
    public Transform mPhoto;

    /// <summary>
    /// Its material's POSTER_TEXTURE slot holds either the scene's default avatar or a texture
    /// built by GetContactPhoto.
    /// </summary>
    public Image mAvatar;

    public RectTransform mRefuseButton;

    public RectTransform mAnswerButton;

    //the panel for main ring phone -- to show more info
    public Transform mMainPhone;

    //second ring phone -- not to show more info
    public Transform mAnotherPhone;

    // sounds
    public AudioClip mMenuHighlightSound;

    public AudioClip mMenuClickSound;

    public AudioClip mConfirmSound;

    public AudioClip mReturnSound;
    #endregion

    #region PhoneView Constant
    // 设置通话状态标题一行时的字号
    private const int MNUMBER_FONT_SIZE = 28;

    // 设置通讯录联系人号码时的字号
    private const int CONTACTS_FONT_SIZE = 20;

    // 设置未知号码时的字号
    private const int STRANGER_FONT_SIZE = 18;

    // 设置头像图片的长
    private const int AVATOR_WIDTH = 72;

    // 设置头像图片的宽
    private const int AVATOR_HEIGHT = 72;

    // number text size (different if has avator)
    private static readonly Vector2 NUMBER_TEXT_SIZE = new Vector2(372, 24);
    /// <summary>
    /// Unknown callers get a number box 10 units taller, matching the larger MNUMBER_FONT_SIZE used
    /// when no name line is shown.
    /// </summary>
    private static readonly Vector2 STRANGER_NUMBER_TEXT_SIZE = new Vector2(372, 34);

    private const float NUMBER_POSITION_Y = 5.0f;
    private const float STRANGER_NUMBER_POSITION_Y = 92.0f;

    private const float TIME_POSITION_Y = -21.0f;

    private const float STRANGER_TIME_POSITION_Y = 46.0f;

    private const float BUTTON_Y = -94.0f;

    
    private const float STRANGER_BUTTON_Y = -70.0f;

    /// <summary>
    /// Shader texture property on the avatar material that is read and replaced.
    /// </summary>
    private const string POSTER_TEXTURE = "_PosterTex";

    #endregion

    // the avatar the scene gives, shown for a contact without a photo
    private Texture mDefaultAvatar;

    #region MonoBehavior Methods

    void Awake() {
        AudioSourceManager.Instance.Init(gameObject);
        // Captured once, before any photo replaces it, so ShowMainPhonePanel can tell the default
        // apart from a photo it must destroy.
        mDefaultAvatar = mAvatar.material.GetTexture(POSTER_TEXTURE);
    }

    void Start() {
        mText.text = ConnectAndroid.GetStringByName("PhoneView Start() ", "phone_call_msg");

        EnviromentController.Instance.SetDynamicSky();

        VRLog.i("FadingController", "PhoneView Start");
        FadingController.Instance.FadeIn(0.5f);

        VRLog.d(TAG, "PhoneScene Start Do not play sounds!! ");
        EnviromentController.Instance.StopStarBgm();

        Controller3Dof.Instance.ShowController(true);
    }
    #endregion

    #region PhoneView Life Cycle

    /// <summary>
    /// RingingAnim.
    /// </summary>
    private void RingingAnimation() {
        mAnimator.SetBool("answer", false);

        mTime.gameObject.SetActive(false);
        VRLog.d(TAG, "PhoneScene RingingAnimation Do not play sounds!! ");
        EnviromentController.Instance.StopStarBgm();

        // StopCoroutine with a string stops only coroutines started with the same string form,
        // which is why AnswerAnimation starts the timer by name.
        StopCoroutine("CallingTimerCoroutine");
    }

    /// <summary>
    /// AnswerAnim.
    /// </summary>
    private void AnswerAnimation() {
        mAnimator.SetBool("answer", true);

        mTime.gameObject.SetActive(true);
        VRLog.d(TAG, "PhoneScene AnswerAnimation Do not play sounds!! ");
        EnviromentController.Instance.StopStarBgm();

        StartCoroutine("CallingTimerCoroutine");
    }

    /// <summary>
    /// RefuseAnim
    /// </summary>
    private void HangUpAnimation() {
        mAnimator.SetBool("refuse", true);

        mTime.gameObject.SetActive(false);
        VRLog.d(TAG, "PhoneScene HangUpAnimation Do not play sounds!! ");
        EnviromentController.Instance.StopStarBgm();

        // stop counting time
        StopCoroutine("CallingTimerCoroutine");

        // The main panel is hidden 0.3 seconds later, after the refuse animation has been
        // triggered.
        Invoke("DismissMainPhonePanel", 0.3f);
    }

    //show the time after the phone call
    IEnumerator CallingTimerCoroutine() {
        // Elapsed time is taken from the wall clock on each pass rather than by counting loop
        // iterations, so uneven waits do not add up to drift.
        System.DateTime startTime = System.DateTime.Now;
        System.DateTime currentTime = startTime;
        System.TimeSpan span = currentTime - startTime;
        int time = 0;
        string strTime = string.Empty;
        while (true) {
            currentTime = System.DateTime.Now;
            span = currentTime - startTime;
            time = (int)span.TotalSeconds;
            // Example: 3725 s gives hour 1, minutes 62 % 60 = 2 and seconds 5, shown as 01:02:05;
            // 125 s has hour 0 and shows 02:05.
            int hour = time / 60 / 60;
            int minutes = (time / 60) % 60;
            int seconds = time % 60;
            if (hour == 0) {
                strTime = string.Format("{0:00}:{1:00}", minutes, seconds);
            } else {
                strTime = string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, seconds);
            }

            VRLog.d(TAG, "CallingTimerCoroutine strTime = " + strTime);
            mTime.text = strTime;
            // Runs until stopped by name; WaitForSeconds follows scaled game time, so the refresh
            // rate depends on Time.timeScale.
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    #region PhoneView life Cycle

    /// <summary>
    /// ply the sound with the view point.
    /// </summary>
    private void PlaySound(Sound sound) {
        VRLog.d(TAG, "HomeController PlaySound: " + sound);

        AudioClip clip;

        switch (sound) {
            // 光标高亮
            case Sound.MENU_HIGHLIGHT:
                clip = mMenuHighlightSound;
                break;

            // 按钮点击
            case Sound.MENU_CLICK:
                clip = mMenuClickSound;
                break;

            // 确认点击
            case Sound.CONFIRM:
                clip = mConfirmSound;
                break;

            // 返回点击
            case Sound.RETURN:
                clip = mReturnSound;
                break;

            // 无声
            default:
                // Reached only for a value outside the four Sound members; nothing is played.
                return;
        }

        AudioSourceManager.Instance.Play(clip);
    }
    #endregion

    #region Public Method
    /// <summary>
    /// Plys the phone animation.
    /// </summary>
    public void PlayPhoneAnim(PhoneAnim anim) {
        VRLog.d(TAG, "PlayPhoneAnim animType is " + anim);
        // phone animation call
        switch (anim) {
            case PhoneAnim.RINGING:
                RingingAnimation();
                break;
                
            case PhoneAnim.ANSWER:
                AnswerAnimation();
                break;

            case PhoneAnim.REFUSE:
                HangUpAnimation();
                break;
                
            default:
                break;
        }
    }

    public void ShowMainPhonePanel(InComingPhone phoneState) {
        // A null caller leaves every panel as it was.
        if(phoneState == null) {
            VRLog.w(TAG, "error phoneState params in ShowMainPhonePanel");
            return;
        }
        VRLog.d(TAG, "ShowMainPhonePanel");
        // Contact layout: the name line is visible, the number moves under it in the smaller
        // dimmed style, the buttons sit at BUTTON_Y and the photo is shown.
        if (phoneState.incomingName != EMPTY_STRING) {
            mInCallName.transform.gameObject.SetActive(true);
            mInCallName.text = phoneState.incomingName;

            mInCallNumber.transform.localPosition = new Vector3(0, NUMBER_POSITION_Y, 0);
            mInCallNumber.rectTransform.sizeDelta = NUMBER_TEXT_SIZE;
            mInCallNumber.fontSize = CONTACTS_FONT_SIZE;
            mInCallNumber.color = Define.PHONE_SCENE_UNFULL_ALPHA;

            mTime.rectTransform.localPosition = new Vector3(0, TIME_POSITION_Y, 0);
            mTime.fontSize = CONTACTS_FONT_SIZE;

            // Only the y of each button changes; x keeps its scene value.
            mRefuseButton.localPosition = new Vector3(mRefuseButton.localPosition.x, BUTTON_Y, 0);
            mAnswerButton.localPosition = new Vector3(mAnswerButton.localPosition.x, BUTTON_Y, 0);

            // Without a photo the avatar material gets back the scene's avatar; a photo shown
            // before is destroyed.
            Texture2D picContact = GetContactPhoto(phoneState.incomingNumber);
            // Freeing the previous photo here keeps one GetContactPhoto texture alive at a time,
            // while the default avatar, compared by reference, is never destroyed.
            Texture shownPhoto = mAvatar.material.GetTexture(POSTER_TEXTURE);
            if (shownPhoto != mDefaultAvatar) {
                Destroy(shownPhoto);
            }
            mAvatar.material.SetTexture(POSTER_TEXTURE, picContact != null ? picContact : mDefaultAvatar);

            mPhoto.gameObject.SetActive(true);
        } else {
            // Unknown-caller layout: the name is hidden, the number moves up in the larger
            // full-alpha style, the buttons sit at STRANGER_BUTTON_Y and no photo is shown.
            mInCallName.transform.gameObject.SetActive(false);

            mInCallNumber.transform.localPosition = new Vector3(0, STRANGER_NUMBER_POSITION_Y, 0);
            mInCallNumber.rectTransform.sizeDelta = STRANGER_NUMBER_TEXT_SIZE;
            mInCallNumber.fontSize = MNUMBER_FONT_SIZE;
            mInCallNumber.color = Define.PHONE_SCENE_FULL_ALPHA;

            mTime.rectTransform.localPosition = new Vector3(0, STRANGER_TIME_POSITION_Y, 0);
            mTime.fontSize = STRANGER_FONT_SIZE;

            mRefuseButton.localPosition = new Vector3(mRefuseButton.localPosition.x, STRANGER_BUTTON_Y, 0);
            mAnswerButton.localPosition = new Vector3(mAnswerButton.localPosition.x, STRANGER_BUTTON_Y, 0);

            mPhoto.gameObject.SetActive(false);
        }

        mMainPhone.gameObject.SetActive(true);
        // The number is written in both layouts before the ringing animation starts.
        mInCallNumber.text = phoneState.incomingNumber;

        // exe after the called number is updated, can open phone effect
        PlayPhoneAnim(PhoneAnim.RINGING);
    }

    /// <summary>
    /// Also invoked by name from HangUpAnimation.
    /// </summary>
    public void DismissMainPhonePanel() {
        VRLog.d(TAG, "DismissMainPhonePanel");
        mMainPhone.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks that a second call is ringing; PhoneController shows it when its ringing count is
    /// above 1.
    /// </summary>
    public void ShowAnotherPhonePanel() {
        VRLog.d(TAG, "ShowAnotherPhonePanel");
        mAnotherPhone.gameObject.SetActive(true);
    }

    public void DismissAnotherPhonePanel() {
        VRLog.d(TAG, "DismissAnotherPhonePanel");
        mAnotherPhone.gameObject.SetActive(false);
    }
    #endregion

    #region Toolbar Callbacks
    /// <summary>
    /// Hooks for toolbar events; PlaySound maps each to its clip.
    /// </summary>
    public void PlayHighLightSound() {
        PlaySound(Sound.MENU_HIGHLIGHT);
    }

    public void PlayClickSound() {
        PlaySound(Sound.MENU_CLICK);
    }
    #endregion

    /// <summary>
    /// if there is a contact picture return it, if not return null.
    /// </summary>
    private Texture2D GetContactPhoto(string number) {
        // A null result means there is no photo, and this method then returns null.
        byte[] contactImage = PhoneSceneBridge.GetInstance().GetContactImage(number);
        Texture2D picSmallTemp;
        if (contactImage != null) {
            // LoadImage resizes the texture to the decoded image, so 72 by 72 is only the starting
            // size. The pixels are then copied into a new texture of that size with clamped
            // wrapping and uploaded by Apply.
            picSmallTemp = new Texture2D(AVATOR_WIDTH, AVATOR_HEIGHT);
            picSmallTemp.LoadImage(contactImage);
            Texture2D pic = new Texture2D(picSmallTemp.width, picSmallTemp.height);
            pic.SetPixels(picSmallTemp.GetPixels());
            pic.wrapMode = TextureWrapMode.Clamp;
            pic.Apply();
            // The decode texture is freed here. The returned texture belongs to the caller, and
            // ShowMainPhonePanel destroys it when it is replaced.
            Destroy(picSmallTemp);

            return pic;
        }
        return null;
    }
}
