/*
 * Controls one app card in the library grid: hover focus, title, icon, delete confirmation,
 * launching and movement animations. Awake caches the child parts together with the card's initial
 * anchored position and facing, and ResetPosAndForward restores both after MovePanelsToDes,
 * ForwardPanelsToDes or the delete tween. The library canvas fills each card through SetTitle,
 * SetPackageName, SetSprite, SetAvailable and Index. The package name and index go back to
 * LibraryCanvasController on uninstall and launch. A click passes checks for availability,
 * openable type, the OOBE placeholder and the projection service before a launch message goes to
 * the scene manager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LibPanelController : MonoBehaviour,
    IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler,
    IPointerDownHandler, IPointerUpHandler
{
    private const string TAG = "LibPanelController";
    /// <summary>
    /// Limit used when the title is shortened on hover, with TITLE_TAIL as the ending.
    /// </summary>
    private const int MAX_TITLE_LEN_LIMIT = 10;
    private const string TITLE_TAIL = "...";

    private Transform mInfobarTr;
    /// <summary>
    /// Delay given to ChangeToOtherApp so the fade-out animation can play before the switch.
    /// </summary>
    private static float CLICK_LAUNCHER_TIME = 0.5f;
    /// <summary>
    /// Full title as set by SetTitle; the Text may show a shortened form, and YesClicked and
    /// NoClicked restore this one.
    /// </summary>
    private string mTitleName = string.Empty;
    private Text mTitleText;
    private Animator mAnimator;
    private Animator mInfobarAnimator;
    private Transform mDeleteTr;
    private Image mImage;
    private string mPackageName;
    private RectTransform mRtran;
    private int mIndex;
    private bool mIsAvailable;
    private bool mIsLaunching;
    /// <summary>
    /// Layout position and facing captured in Awake, used as the base that ResetPosAndForward
    /// returns to.
    /// </summary>
    private Vector3 mInitPos;
    private Vector3 mInitForward;


    private int mIsFocusHash = Animator.StringToHash("isFocus");
    private int mDeleteClickedHash = Animator.StringToHash("DeleteClickedTrigger");
    private int mYesClickedHash = Animator.StringToHash("YesClickedTrigger");
    private int mNoClickedHash = Animator.StringToHash("NoClickedTrigger");
    private int mDeleteHash = Animator.StringToHash("DeleteTrigger");
    private int mIsAvailableHash = Animator.StringToHash("isAvailable");
    private int mResetHash = Animator.StringToHash("ResetTrigger");
    private int mFadeOutHash = Animator.StringToHash("FadeOutTrigger");
    private int mFadeInHash = Animator.StringToHash("FadeInTrigger");
    private int mTopTurnLeftHash = Animator.StringToHash("TopTurnLeftTrigger");
    private int mBottomTurnLeftHash = Animator.StringToHash("BottomTurnLeftTrigger");
    private int mTopTurnRightHash = Animator.StringToHash("TopTurnRightTrigger");
    private int mBottomTurnRightHash = Animator.StringToHash("BottomTurnRightTrigger");

    void Awake()
    {
        mInfobarTr = transform.Find("InfoBar");
        mTitleText = transform.Find("InfoBar/Title").GetComponent<Text>();
        mImage = transform.Find("PostImage/Image").GetComponent<Image>();
        mInfobarAnimator = transform.Find("InfoBar").GetComponent<Animator>();
        mDeleteTr = transform.Find("InfoBar/Delete");
        mAnimator = transform.GetComponent<Animator>();
        mRtran = transform.GetComponent<RectTransform>();
        mInitPos = mRtran.anchoredPosition3D;
        mInitForward = mRtran.forward;

        // The info bar starts hidden; SetAvailable only updates its animator while it is active.
        mInfobarTr.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Unavailable cards ignore hover, but OnPointerExit still clears focus, so a card made
        // unavailable while hovered does not stay focused.
        if (!mIsAvailable)
        {
            return;
        }
        Controller3Dof.Instance.PlayHoverSound();
        mAnimator.SetBool(mIsFocusHash, true);
        mInfobarAnimator.SetBool(mIsFocusHash, true);
        // reset title text

        SetTitleText(Utils.GetLimitLengthString(mTitleName, MAX_TITLE_LEN_LIMIT, TITLE_TAIL));
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mAnimator.SetBool(mIsFocusHash, false);
        mInfobarAnimator.SetBool(mIsFocusHash, false);
    }

    public void DeleteClicked()
    {
        mInfobarAnimator.SetTrigger(mDeleteClickedHash);
    }

    /// <summary>
    /// Confirms deletion: plays the confirm and card delete animations, puts back the full title
    /// and asks the library canvas to uninstall by package name and index.
    /// </summary>
    public void YesClicked()
    {
        mInfobarAnimator.SetTrigger(mYesClickedHash);
        mAnimator.SetTrigger(mDeleteHash);
        SetTitleText(mTitleName);
        LibraryCanvasController.Instance.Uninstall(mPackageName, mIndex);
    }

    public void NoClicked()
    {
        mInfobarAnimator.SetTrigger(mNoClickedHash);
        SetTitleText(mTitleName);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        VRLog.d(TAG, "LibPanelController OnPointerClick");
        if (!mIsAvailable || mIsLaunching)
        {
            return;
        }
        Controller3Dof.Instance.PlayClickSound();

        // A package type that Utils rejects gets a toast and is not launched.
        if (!Utils.CanOpenType(mPackageName))
        {
            Toast.Instance.SetText(ConnectAndroid.GetStringByName(TAG, "controller_connect_toast", Utils.IsSquareCharacter()));
            Toast.Instance.Show(2);
            return;
        }

        // The OOBE placeholder hides the featured, library and footer canvases and loads the OOBE
        // scene instead of launching an app.
        if (mPackageName.Equals("package.fake.oobe"))
        {
            VRLog.d(TAG, "LibPanelController Define.OOBE_PACKAGE_NAME");
            FeatureCanvasController.Instance.gameObject.SetActive(false);
            LibraryCanvasController.Instance.gameObject.SetActive(false);
            FooterController.Instance.gameObject.SetActive(false);
            WalleXSceneManager.Instance.ChangeSceneBySceneName(WalleXSceneManager.OobeSceneName,false);
            return;
        }

        // The projection package launches only with a valid VR service version; otherwise the
        // click ends here after the click sound.
        if (mPackageName.Equals("com.galvorio.vrvirtualscreen"))
        {
            VRLog.d(TAG, "lib panel card on click, package name is projection");
            if (!ConnectAndroid.IsVrServiceVersionValid())
            {
                return;
            }
        }

        // The last-opened time is recorded only after every check above has passed.
        WalleXData.GetInstance().UpdateLastOpenedTime(mPackageName);

        // Native-type message carrying this card's package name as its single argument.
        HomeAppMessage message = new HomeAppMessage(HomeAppMessage.TYPE_NATIVE,
            new string[] { mPackageName });
        VRLog.d(TAG, "set message " + message.GetMessage());

        // The library fades out from this card's index while the app switch waits
        // CLICK_LAUNCHER_TIME.
        LibraryCanvasController.Instance.FadeOut(mIndex);
        //wait for 0.5s is to proof the animation played well(in case very few system, animation can't play for the beginning
        //0.3s is not enough so that some take the 2nd 3rd animation frame as the 1st. so 0.5 is selected.
        WalleXSceneManager.Instance.ChangeToOtherApp(message, CLICK_LAUNCHER_TIME);
    }

    public void OnPointerDown(PointerEventData eventData)
    {

    }

    public void OnPointerUp(PointerEventData eventData)
    {

    }

    public void SetSprite(Sprite sprite, Color color)
    {
        mImage.sprite = sprite;
        mImage.color = color;
    }

    public void SetAvailable(bool isAvailable)
    {
        mIsAvailable = isAvailable;
        // mIsAvailable is always stored, but the info bar animator only gets the value while the
        // bar's object is active.
        if (mInfobarAnimator && mInfobarAnimator.gameObject && mInfobarAnimator.gameObject.activeSelf)
        {
            mInfobarAnimator.SetBool(mIsAvailableHash, isAvailable);
        }
    }

    public bool IsAvailable()
    {
        return mIsAvailable;
    }

    public void SetTitle(string title)
    {
        mTitleText.text = title;
        mTitleName = title;
    }

    public string GetTitle()
    {
        return mTitleName;
    }

    public void SetTitleText(string title)
    {
        mTitleText.text = title;
    }

    /// <summary>
    /// A null name becomes empty and hides the delete button; the OOBE placeholder also has its
    /// delete button hidden, so it cannot be uninstalled from the card.
    /// </summary>
    public void SetPackageName(string pn)
    {
        if (pn == null)
        {
            mPackageName = String.Empty;
            mDeleteTr.gameObject.SetActive(false);
        }
        else
        {
            mPackageName = pn;
            mDeleteTr.gameObject.SetActive(!pn.Equals("package.fake.oobe"));
        }

    }

    public string GetPackageName()
    {
        return mPackageName;
    }
	
    public void TurnRight(bool isTop)
    {
        mAnimator.SetTrigger(isTop ? mTopTurnLeftHash : mBottomTurnLeftHash);
    }

    public void TurnLeft(bool isTop)
    {
        mAnimator.SetTrigger(isTop ? mTopTurnRightHash : mBottomTurnRightHash);
    }

    public void ResetAnimation()
    {
        mAnimator.SetTrigger(mResetHash);
    }

    public void SetTransparent()
    {
        mImage.color = Define.SETTINGS_UI_TRANSPARENT_COLOR;
    }

    public void MovePanelsToDes(Vector3 position)
    {
        mRtran.anchoredPosition3D = position;
    }

    public void ForwardPanelsToDes(Vector3 forward)
    {
        mRtran.forward = forward;
    }

    public void ResetPosAndForward()
    {
        mRtran.anchoredPosition3D = mInitPos;
        mRtran.forward = mInitForward;
    }

    public void FadeOut()
    {
        mAnimator.SetTrigger(mFadeOutHash);
    }

    public void FadeIn()
    {
        mAnimator.SetTrigger(mFadeInHash);
    }

    public int Index
    {
        get
        {
            return mIndex;
        }
        set
        {
            mIndex = value;
        }
    }

    /// <summary>
    /// Runs the position and facing tween in a coroutine, so the call returns at once.
    /// </summary>
    public void PlayDeleteAnimation(Vector3 startPos,Vector3 endPos,
        Vector3 startRot,Vector3 endRot,float totalTime)
    {
        StartCoroutine(TweenAnimationCoroutine(startPos, endPos, startRot, endRot, totalTime));
    }

    /// <summary>
    /// Each frame adds deltaTime and sets position and facing at the clamped ratio. With totalTime
    /// 0.5 at 60 fps, frame 15 reaches ratio 0.5, halfway, and the last frame clamps to 1, ending
    /// exactly at endPos and endRot. When totalTime is zero or less the loop never runs and the
    /// card stays put.
    /// </summary>
    private IEnumerator TweenAnimationCoroutine(Vector3 startPos, Vector3 endPos, 
        Vector3 startRot, Vector3 endRot, float totalTime)
    {
        float currentTime = 0;
        while (currentTime < totalTime)
        {
            currentTime += Time.deltaTime;

            float animationRatio = Mathf.Clamp01(currentTime / totalTime);

            mRtran.anchoredPosition3D = Vector3.Lerp(startPos, endPos, animationRatio);
            mRtran.forward = Vector3.Lerp(startRot, endRot, animationRatio);
            yield return null;
        }
    }
}
