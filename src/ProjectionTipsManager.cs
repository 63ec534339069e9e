/*
 * Steps through a sequence of tip pages, showing one at a time out of mPageTransform, and ends the
 * sequence when the page counter reaches FarewellPage. Pages move through SetToNextPage and
 * SetToPreviousPage. Reaching the end in PageDisplayController, or OnSkipClick, runs
 * FinishProjectionTips, which writes through ProjectionTipsDBMethod, fades out and asks the scene
 * manager to jump. The static Instance is set in Awake and read by ProjectionTipsPage to find the
 * current page.
 */
using UnityEngine;
using UnityEngine.UI;
using HVRCORE;

public class ProjectionTipsManager : MonoBehaviour {
    public const string TAG = "ProjectionTipsManager ";

    public const int PAGE_INIT = 0;         // for reset

    public const int JUMP_WITH_SUICIDE = 0;

    public const int NUMBER_OF_FIRST_PAGE_TO_BE_PLAYED = 5;

    public const int PAGE_ADJUST = 1;       // for +1 in DatabaseMetatable

    public const float FADING_RATIO_MIN = 0.1f;

    public const float FADING_RATIO_MAX = 1f;

    public enum PageStep {
        Page0,
        Page1,
        Page2,
        Page3,
        FarewellPage
    };

    [SerializeField]
    private Transform[] mPageTransform;

    // the current page num.
    private PageStep mPageNum;

    private const int PAGE_MIN = 0;     // page first
    private const int PAGE_MAX = (int)PageStep.FarewellPage;      // last page

    private static ProjectionTipsManager instance;

    #region Public Method Block
    /// <summary>
    /// Null until an Awake has run; a later Awake replaces it.
    /// </summary>
    public static ProjectionTipsManager Instance { get { return instance; } }

    public void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        EnviromentController.Instance.SetBlackBg();

        Controller3Dof.Instance.ShowController(true);
        FadingController.Instance.SetFadingRatio(FADING_RATIO_MAX);
        // mPageNum starts at its default, Page0, so the first page shown is index 0.
        PageDisplayController();

        WalleXData.GetInstance().GetProjectionLaunchSource();
    }

    // Update is called once per frame
    void Update () {
    }

    public void Reset() {
        // clean the changed data when quit
        mPageNum = PageStep.Page1;
    }

    private void FinishProjectionTips() {
        Reset();
        // The log line shows this result together with the value returned by a second call made
        // with -1.
        int result = WalleXData.GetInstance().ProjectionTipsDBMethod(JUMP_WITH_SUICIDE);
        VRLog.d(TAG, "projection set preference 1 for success, 0 for failure : " 
            + result + " read to check again : "
            + WalleXData.GetInstance().ProjectionTipsDBMethod(-1));

        // fade out launcher 
        FadingController.Instance.FinishOOBE();

        // return to function page 
        WalleXSceneManager.Instance.ProjectionButtonJump();
    }

    public void SetToNextPage(bool positive = true) {
        if (positive) {
            mPageNum++;
        } else {
            mPageNum--;
        }
        PageDisplayController();
    }

    public void SetToPreviousPage() {
        SetToNextPage(false);
    }

    public void OnSkipClick() {
        Instance.FinishProjectionTips();
    }

    private void PageDisplayController() {
        // Example: at Page2 the loop activates index 2 and deactivates 0, 1 and 3; at FarewellPage
        // nothing is toggled and the tips finish. mPageTransform needs at least four entries.
        if(mPageNum < PageStep.FarewellPage) {
            for (int i = 0; i < (int)PageStep.FarewellPage; ++i) {
                mPageTransform[i].gameObject.SetActive(i == (int)mPageNum);
            }
        } else {
            FinishProjectionTips();
        }
    }


    #region ForTheLastPageBlock
    // the current page num, read by the pages
    public PageStep GetPageNum() {
        return mPageNum;
    }

    #endregion

    #endregion
}
