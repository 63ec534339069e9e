/*
 * Shows the brightness level as a row of blocks with reduce and add buttons, and turns block
 * clicks, button clicks and left or right touchpad swipes into a new level. RegisterEvents wires
 * one handler into each child button and block. Each change sets or clamps brightnessLevel,
 * recolors the blocks, then raises mBrightnessChangeEvent with the new level. BrightnessController
 * listens to that event and to mPointerEvent, and pushes its state and the confirmed level back
 * through ChangeButtonState and ChangeBrightness. Pointer enter and exit on the bar only set
 * mIsPointerEnter and raise mPointerEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using HVRCORE;
/*****
 * Brightness block up
 * *****/
public class BrightnessBarController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private Transform reduce = default;

    [SerializeField]
    private Transform add = default;

    [SerializeField]
    private Transform[] blocks = default;

    /*/ click action /*/
    private UnityAction mReduceAction;
    private UnityAction mAddAction;
    private UnityAction<int>[] mBlockActions;

    /// <summary>
    /// Gates swipe polling in Update; Start sets it true, ChangeButtonState sets it true for
    /// hovered and false for normal, and pressed leaves it as it was.
    /// </summary>
    private bool mIsRegisterSwipe;

    private class BrightnessChangeEvent : UnityEvent<int>
    {

    }

    public UnityEvent<int> mBrightnessChangeEvent;

    public UnityEvent mPointerEvent;
    public bool mIsPointerEnter;
    public int brightnessLevel;

    void Awake()
    {
        // Created in Awake so the event already exists when BrightnessController adds its
        // listeners in Start.
        mBrightnessChangeEvent = new BrightnessChangeEvent();

        mPointerEvent = new UnityEvent();
    }

    void Start()
    {
        mIsPointerEnter = false;
        mIsRegisterSwipe = true;
        RegisterEvents();
    }

    void Update()
    {
        // Polled every frame; with no controller, or with swipes turned off, nothing happens.
        IController iController = HVRControllerWrapper.GetFirstController();
        if (mIsRegisterSwipe && iController != null)
        {
            Debug.Log("controller sdk is not null");
            // Both swipe checks run in the same frame, so a frame reporting both would step the
            // level down and then up.
            if (iController.IsTouchpadSwipeLeft())
            {
                OnControllerSwipeLeft();
            }
            if (iController.IsTouchpadSwipeRight())
            {
                OnControllerSwipeRight();
            }
        }
    }

    private void RegisterEvents()
    {
        InitActions();

        add.GetComponent<BrightnessChangeController>().RegisterActions(mAddAction);
        reduce.GetComponent<BrightnessChangeController>().RegisterActions(mReduceAction);

        for (int i = 0; i < blocks.Length; i++)
        {
            // Besides the callback, each block gets its own index, which comes back as the
            // argument of OnBlockClick.
            blocks[i].GetComponent<BrightnessBlockController>().RegisterActions(i, mBlockActions[i]);
        }
    }

    private void InitActions()
    {
        mReduceAction = OnReduceClick;
        mAddAction = OnAddClick;
        mBlockActions = new UnityAction<int>[blocks.Length];
        for (int i = 0; i < blocks.Length; i++)
        {
            // All blocks share OnBlockClick; the level comes from the index the block passes on
            // click.
            mBlockActions[i] = OnBlockClick;
        }
    }


    private void OnReduceClick()
    {
        Debug.Log("OnReduceClick");

        // Clamps at the minimum: from 5 the level becomes 4, while at 0 it stays 0 but the blocks
        // are still redrawn and the event still fires.
        brightnessLevel = brightnessLevel <= BrightnessController.BRIGHTNESS_MIN_VALUE ? BrightnessController.BRIGHTNESS_MIN_VALUE : brightnessLevel - 1;
        ChangeBlocksState();

        mBrightnessChangeEvent.Invoke(brightnessLevel);
    }

    private void OnAddClick()
    {
        Debug.Log("OnAddClick");

        // Clamps at the maximum the same way: 8 becomes 9, and 9 stays 9.
        brightnessLevel = brightnessLevel >= BrightnessController.BRIGHTNESS_MAX_VALUE ? BrightnessController.BRIGHTNESS_MAX_VALUE : brightnessLevel + 1;
        ChangeBlocksState();

        mBrightnessChangeEvent.Invoke(brightnessLevel);
    }

    private void OnControllerSwipeLeft()
    {
        Debug.Log("OnControllerSwipeLeft");
        OnReduceClick();
    }

    private void OnControllerSwipeRight()
    {
        Debug.Log("OnControllerSwipeRight");
        OnAddClick();
    }

    private void OnBlockClick(int index)
    {
        // The block index is taken as the level with no clamp.
        brightnessLevel = index;
        ChangeBlocksState();

        mBrightnessChangeEvent.Invoke(brightnessLevel);
    }

    private void ChangeBlocksState()
    {
        for (int i = 0; i < blocks.Length; i++)
        {
            // Example: level 3 fills blocks 0 to 3 and blanks the rest; level 0 still fills block
            // 0.
            if (i <= brightnessLevel)
            {
                blocks[i].GetComponent<BrightnessBlockController>().ChangeToFilledState();
            }
            else
            {
                blocks[i].GetComponent<BrightnessBlockController>().ChangeToBlankState();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsPointerEnter = true;
        mPointerEvent.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mIsPointerEnter = false;
        mPointerEvent.Invoke();
    }

    public void ChangeButtonState(int state)
    {
        // Normal and hovered both hide the bar and only pressed shows it, yet hovered turns swipes
        // on, so swiping changes brightness while the bar is hidden.
        switch (state)
        {
            case BrightnessController.BRIGHTNESS_STATE_NORMAL:
                UnRegisterControllerSwipe();
                this.transform.gameObject.SetActive(false);
                break;
            case BrightnessController.BRIGHTNESS_STATE_HOVERED:
                RegisterControllerSwipe();
                this.transform.gameObject.SetActive(false);
                break;
            case BrightnessController.BRIGHTNESS_STATE_PRESSED:
                this.transform.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void RegisterControllerSwipe()
    {
        Debug.Log("RegisterControllerSwipe");
        mIsRegisterSwipe = true;
    }

    private void UnRegisterControllerSwipe()
    {
        Debug.Log("UnRegisterControllerSwipe");
        mIsRegisterSwipe = false;
    }

    /// <summary>
    /// Sets the level and redraws without raising mBrightnessChangeEvent, so showing a level read
    /// back from the device does not trigger another set request.
    /// </summary>
    public void ChangeBrightness(int brightness)
    {
        brightnessLevel = brightness;
        ChangeBlocksState();
    }
}
