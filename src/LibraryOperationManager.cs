using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Operation manager of library, the logic of page turning and other buttons operation logic are inside.
/// </summary>
public class LibraryOperationManager : MonoBehaviour
{
    private const string TAG = "Lib_LibraryOperationManager";

    /// <summary>
    /// The instance of this class
    /// </summary>
    private static LibraryOperationManager sInstance;

    /// <summary>
    /// Msg to remind operation of turning the book page
    /// </summary>
    private const int LIBRARY_CLICK_ARROW_FLIP = 1;

    /// <summary>
    /// Minimum seconds between page-turn clicks.
    /// </summary>
    private const float COOLDOWN_MAX = 0.8f;

    /// <summary>
    /// Transform for PageNaviPanle
    /// </summary>
    private Transform mPageNaviPanel;

    /// <summary>
    /// Transform for BackNaviPanel
    /// </summary>
    private Transform mBackNaviPanel;

    /// <summary>
    /// Transform for EditPanel
    /// </summary>
    private Transform mEditPanel;

    private Text mPageDetail;

    private Text mEditText;

    /// <summary>
    /// Button of turn to previous page
    /// </summary>
    private Button mPreviousPageButton;

    /// <summary>
    /// Button of turn to next page
    /// </summary>
    private Button mNextPageButton;

    /// <summary>
    /// The operation state of library
    /// </summary>
    private int mOperationState;

    /// <summary>
    /// Starts full, so page turning is blocked for 0.8 s after load.
    /// </summary>
    private float mCoolDown = COOLDOWN_MAX;

    /// <summary>
    /// Gets the instance of LibraryOperationManager
    /// </summary>
    /// <value>LibraryOperationManager instance</value>
    public static LibraryOperationManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    /// <summary>
    /// The awake, init logic is here, to be safe
    /// </summary>
    private void Awake()
    {
        // The last Awake wins; Instance is null until this runs.
        sInstance = this;

        mPageNaviPanel = transform.Find("NaviPanel/PageNaviPanel");
        mPreviousPageButton = mPageNaviPanel.Find("PrePageButton").GetComponent<Button>();
        mNextPageButton = mPageNaviPanel.Find("NextPageButton").GetComponent<Button>();

        mBackNaviPanel = transform.Find("NaviPanel/BackNaviPanel");
        mPageDetail = transform.Find("NaviPanel/PageNaviPanel/PageDetail").GetComponent<Text>();

        mEditPanel = transform.Find("EditPanel");
        mEditText = transform.Find("EditPanel/Text").GetComponent<Text>();
        // Fixed text, not localized.
        mEditText.text = "Edit";
    }

    private void Update()
    {
        if (mCoolDown > 0)
        {
            mCoolDown -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Shows the page navi panel for managing pages
    /// </summary>
    /// <param name="isShow">true to show page navi panel, false to hide page navi panel</param>
    public void ShowPageNaviPanel(bool isShow)
    {
        mPageNaviPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the back navi panel for returning to HomeScene
    /// </summary>
    /// <param name="isShow">true to show back navi panel, false to hide back navi panel</param>
    public void ShowBackNaviPanel(bool isShow)
    {
        mBackNaviPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the previous page button.
    /// </summary>
    /// <param name="isShow">true to show previous page button, false to hide previous page button</param>
    public void ShowPreviousPageButton(bool isShow)
    {
        mPreviousPageButton.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Shows the next page button.
    /// </summary>
    /// <param name="isShow">true to show next page button, false to hide next page button</param>
    public void ShowNextPageButton(bool isShow)
    {
        mNextPageButton.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Sets the page detail
    /// </summary>
    /// <param name="pageDetail">page detail</param>
    public void SetPageDetail(string pageDetail)
    {
        if (mPageDetail != null && pageDetail != null)
        {
            mPageDetail.text = pageDetail;
        }
    }

    /// <summary>
    /// Shows the edit panel. Edit button is disable in this version
    /// </summary>
    /// <param name="isShow">true to show edit panel, false to hide edit panel</param>
    public void ShowEditPanel(bool isShow)
    {
        mEditPanel.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Gets the operation state
    /// </summary>
    /// <returns> operation state </returns>
    public int GetOperationState()
    {
        return mOperationState;
    }

    /// <summary>
    /// Sets the operation state
    /// </summary>
    /// <param name="operationState"> operation state </param>
    public void SetOperationState(int operationState)
    {
        mOperationState = operationState;
    }

    /// <summary>
    /// Checks if operation is idle
    /// </summary>
    /// <returns> true for idle, false for not idle </returns>
    public bool IsOperationIdle()
    {
        return GetOperationState() == OperationState.IDLE;
    }

    /// <summary>
    /// Check if library is turning the left page
    /// </summary>
    /// <returns> true for turning left page, false for not turning left page </returns>
    public bool IsTurningLeftPage()
    {
        return GetOperationState() == OperationState.TURNING_PAGE_TO_LEFT;
    }

    /// <summary>
    /// Check if library is turning the right page
    /// </summary>
    /// <returns> true for turning right page, false for not turning right page </returns>
    public bool IsTurningRightPage()
    {
        return GetOperationState() == OperationState.TURNING_PAGE_TO_RIGHT;
    }

    /// <summary>
    /// Check if library is clicking edit button
    /// </summary>
    /// <returns> true for clicking edit button, false for not clicking edit button </returns>
    public bool IsClickingEdit()
    {
        return GetOperationState() == OperationState.CLICKING_EDIT;
    }

    /// <summary>
    /// Check if library is deleting card
    /// </summary>
    /// <returns> true for deleting card, false for not deleting card </returns>
    public bool IsDeletingCard()
    {
        return GetOperationState() == OperationState.DELETING_CARD;
    }

    /// <summary>
    /// Check if library is placing card to top
    /// </summary>
    /// <returns> true for placing card to top, false for not placing card to top </returns>
    public bool IsPlacingCardToTop()
    {
        return GetOperationState() == OperationState.PLACING_CARD_TO_TOP;
    }

    /// <summary>
    /// Called when previous page is clicked, library start turning page as well.
    /// </summary>
    public void OnPreviousPageClicked()
    {
        // Any click during the cooldown is dropped, not queued, so fast repeated clicks turn only
        // one page per 0.8 s.
        if (mCoolDown > 0)
        {
            VRLog.w(TAG, "OnPreviousPageClicked, wait for cool down");
            return;
        }

        // The cooldown restarts before the turn begins, so it covers the turn even if
        // TurnToPreviousPage returns at once.
        mCoolDown = COOLDOWN_MAX;

        VRLog.i(TAG, "user click previous page button");

        LibraryCanvasManager.GetInstance().TurnToPreviousPage();

        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReportData("event_library_flip", LIBRARY_CLICK_ARROW_FLIP);
        }
    }

    /// <summary>
    /// Called when next page is clicked, library start turning page as well.
    /// </summary>
    public void OnNextPageClicked()
    {
        if (mCoolDown > 0)
        {
            VRLog.w(TAG, "OnNextPageClicked, wait for cool down");
            return;
        }

        mCoolDown = COOLDOWN_MAX;

        VRLog.i(TAG, "user click next page button");

        LibraryCanvasManager.GetInstance().TurnToNextPage();

        if (Application.platform == RuntimePlatform.Android)
        {
            UserExperienceDataBridge.GetInstance().RequestReportData("event_library_flip", LIBRARY_CLICK_ARROW_FLIP);
        }
    }

    /// <summary>
    /// Called when back button is clicked, library return to HomeScene
    /// </summary>
    public void OnBackButtonClicked()
    {
        VRLog.i(TAG, "OnBackButtonClicked GetOperationState : " + GetOperationState());
        // Back is refused while a page turn or any other operation is underway, which avoids
        // leaving the library mid-animation.
        if (!IsOperationIdle())
        {
            VRLog.w(TAG, "OnBackButtonClicked, could not click, wait for previous operation finish");
            return;
        }

        // A click during a fade is ignored silently, with no sound, so a scene change is not
        // started twice.
        if (!FadingController.Instance.IsFading())
        {
            VRLog.i(TAG, "user click back button in normal mode, return to home scene");
            Controller3Dof.Instance.PlayClickSound();
            HomeSceneManager.GetInstance().OnHomeButtonPressed();
        }
    }

    /// <summary>
    /// Called when edit button is clicked, library should switch another mode
    /// </summary>
    public void OnEditButtonClicked()
    {
        VRLog.i(TAG, "user click edit button");
    }
}
