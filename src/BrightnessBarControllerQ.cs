/*
 * Runs a segmented brightness bar made of a reduce button, an add button and an array of block
 * buttons. Each of these gets a callback from this class, and each callback updates one shared
 * level. ChangeBlocksState then fills every block up to that level, and mBrightnessChangeEvent
 * announces the new value to listeners. Touchpad swipes on the first controller act as reduce or
 * add while swipes are registered; ChangeButtonState turns that on or off and shows or hides the
 * bar. On Android, leaving the bar reports the level, but only if it was changed since the pointer
 * entered.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class BrightnessBarControllerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private const string TAG = "BrightnessBarControllerQ";
    [SerializeField]
    private Transform reduce;
    [SerializeField]
    private Transform add;
    [SerializeField]
    private Transform[] blocks;

    /// <summary>
    /// Delegates built once in InitActions and handed to the child controllers, so the children
    /// call back into this bar.
    /// </summary>
    private UnityAction mReduceAction;
    private UnityAction mAddAction;
    private UnityAction<int>[] mBlockActions;

    /// <summary>
    /// Gates swipe handling in Update. Start turns it on, and ChangeButtonState turns it off in the
    /// normal state and back on in the hovered state.
    /// </summary>
    private bool mIsRegisterSwipe = false;
    //report bright event
    private bool mClickAddOrReduce = false;
    /// <summary>
    /// This flag and mClickAddOrReduce record what kind of change happened during the current
    /// hover. OnPointerEnter clears both, and OnPointerExit clears them again after reporting.
    /// </summary>
    private bool mClickBlock = false;


    private class BrightnessChangeEvent : UnityEvent<int>
    {

    }

    //brightness change event
    public UnityEvent<int> mBrightnessChangeEvent;
    //pointer enter or exit event
    public UnityEvent mPointerEvent;

    public bool mIsPointerEnter = false;
    /// <summary>
    /// Index of the highest filled block. A level of 2, for example, fills blocks 0, 1 and 2.
    /// </summary>
    public int mBrightnessLevel = 0;

    /// <summary>
    /// Awake runs before any Start, so other components that subscribe in their own Start find
    /// these events already created.
    /// </summary>
    void Awake()
    {
        mBrightnessChangeEvent = new BrightnessChangeEvent();
        mPointerEvent = new UnityEvent();
    }

    // Use this for initialization
    void Start()
    {
        this.mIsPointerEnter = false;
        mIsRegisterSwipe = true;
        RegisterEvents();
    }

    void Update()
    {
        var controller = HVRControllerWrapper.GetFirstController();
        // Each frame a detected swipe changes the level by one step. A left swipe and a right
        // swipe in the same frame cancel out, apart from the events they fire.
        if (mIsRegisterSwipe && controller != null)
        {
            if (controller.IsTouchpadSwipeLeft())
            {
                OnControllerSwipeLeft();
            }
            if (controller.IsTouchpadSwipeRight())
            {
                OnControllerSwipeRight();
            }
        }
    }


    private void RegisterEvents()
    {
        InitActions();

        add.GetComponent<BrightnessChangeControllerQ>().RegisterActions(mAddAction);
        reduce.GetComponent<BrightnessChangeControllerQ>().RegisterActions(mReduceAction);

        for (int i = 0; i < blocks.Length; i++)
        {
            // The block's index is registered with its callback, so clicking block i sets the
            // level to i.
            blocks[i].GetComponent<BrightnessBlockControllerQ>().RegisterActions(i, mBlockActions[i]);
        }
    }

    private void InitActions()
    {
        mReduceAction = OnReduceClick;
        mAddAction = OnAddClick;

        mBlockActions = new UnityAction<int>[blocks.Length];
        for (int i = 0; i < blocks.Length; i++)
        {
            mBlockActions[i] = OnBlockClick;
        }
    }

    private void OnReduceClick()
    {
        VRLog.d(TAG, "OnReduceClick", true);
        // Steps down by one but never below BrightnessControllerQ.BRIGHTNESS_MIN_VALUE. Listeners
        // are invoked even when the value was already at the minimum.
        mBrightnessLevel = (mBrightnessLevel <= BrightnessControllerQ.BRIGHTNESS_MIN_VALUE) ? BrightnessControllerQ.BRIGHTNESS_MIN_VALUE : mBrightnessLevel - 1;
        ChangeBlocksState();
        mBrightnessChangeEvent.Invoke(mBrightnessLevel);
        mClickAddOrReduce = true;
    }

    private void OnAddClick()
    {
        VRLog.d(TAG, "OnAddClick", true);
        // The upper limit depends on the headset generation. Vr2 uses BRIGHTNESS_MAX_VALUE, and
        // every other generation uses BRIGHTNESS_HALLIDAY_MAX_VALUE.
        if (Utils.DistinguishHelmetVersion() == Utils.ProductGeneration.Vr2)
        {
            mBrightnessLevel = (mBrightnessLevel >= BrightnessControllerQ.BRIGHTNESS_MAX_VALUE) ? BrightnessControllerQ.BRIGHTNESS_MAX_VALUE : mBrightnessLevel + 1;
        }
        else
        {
            mBrightnessLevel = (mBrightnessLevel >= BrightnessControllerQ.BRIGHTNESS_HALLIDAY_MAX_VALUE) ? BrightnessControllerQ.BRIGHTNESS_HALLIDAY_MAX_VALUE : mBrightnessLevel + 1;
        }
        ChangeBlocksState();
        mBrightnessChangeEvent.Invoke(mBrightnessLevel);
        mClickAddOrReduce = true;
    }

    private void OnControllerSwipeLeft()
    {
        VRLog.d(TAG, "OnControllerSwipeLeft", true);
        OnReduceClick();
    }

    private void OnControllerSwipeRight()
    {
        VRLog.d(TAG, "OnControllerSwipeRight", true);
        OnAddClick();
    }

    private void OnBlockClick(int index)
    {
        // The level is taken directly from the clicked block's index, with no clamping.
        mBrightnessLevel = index;
        ChangeBlocksState();
        mBrightnessChangeEvent.Invoke(mBrightnessLevel);
        mClickBlock = true;
    }

    private void ChangeBlocksState()
    {
        // Blocks at or below the level are shown filled and the rest blank. This assumes every
        // block carries a BrightnessBlockControllerQ.
        for (int i = 0; i < blocks.Length; i++)
        {
            if (i <= mBrightnessLevel)
            {
                blocks[i].GetComponent<BrightnessBlockControllerQ>().ChangeToFilledState();
            }
            else
            {
                blocks[i].GetComponent<BrightnessBlockControllerQ>().ChangeToBlankState();
            }
        }
    }

    //called by BrightnessBlock Components
    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsPointerEnter = true;
        mPointerEvent.Invoke();
        mClickAddOrReduce = false;
        mClickBlock = false;
    }

    //called by BrightnessBlock Components
    public void OnPointerExit(PointerEventData eventData)
    {
        mIsPointerEnter = false;
        mPointerEvent.Invoke();
        if (Application.platform == RuntimePlatform.Android)
        {
          //report Bright Data
          if(mClickAddOrReduce || mClickBlock)
          {
            // Reports which kinds of input were used, together with the final level. Clearing the
            // flags afterwards stops a later exit from reporting the same change again.
            UserExperienceDataBridge.GetInstance().RequestReportBrightnessData(mClickAddOrReduce, mClickBlock, mBrightnessLevel);
            mClickAddOrReduce = false;
            mClickBlock = false;
          }
        }
    }

    public void ChangeButtonState(int state)
    {
        switch (state)
        {
        // Both the normal and the hovered state hide the bar; only the pressed state shows it. The
        // states differ only in whether swipes stay active.
        case BrightnessControllerQ.BRIGHTNESS_STATE_NORMAL:
            UnRegisterControllerSwipe();
            transform.gameObject.SetActive(false);
            break;
        case BrightnessControllerQ.BRIGHTNESS_STATE_HOVERED:
            RegisterControllerSwipe();
            transform.gameObject.SetActive(false);
            break;
        case BrightnessControllerQ.BRIGHTNESS_STATE_PRESSED:
            transform.gameObject.SetActive(true);
            break;
        default:
            break;
        }
    }

    private void RegisterControllerSwipe()
    {
        VRLog.d(TAG, "RegisterControllerSwipe", true);
        mIsRegisterSwipe = true;

    }

    private void UnRegisterControllerSwipe()
    {
        VRLog.d(TAG, "UnRegisterControllerSwipe", true);
        mIsRegisterSwipe = false;
    }

    //this function is invoked by SettingsController
    public void ChangeBrightness(int brightness)
    {
        // Sets the level from outside without invoking mBrightnessChangeEvent, so an external
        // update is not echoed back to listeners.
        mBrightnessLevel = brightness;
        ChangeBlocksState();
    }
}
