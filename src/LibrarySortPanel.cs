using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Sort situation
/// </summary>
public class LibrarySortPanel : MonoBehaviour {

    /// <summary>
    /// TAG means "LibrarySortPanel"
    /// </summary>
    private const string TAG = "LibrarySortPanel";

    private const float mScaleCoefficient = 1.1f;

    private const int mOrderForward = 1;
    private const int mOrderOpposite = 2;
    private const int mRecentUsedSortType = 0;
    private const int mNameSortType = 1;
    private const int mInstallTimeSortType = 2;
    private const string mChinaeseUnicodeScope = @"^[\u4e00-\u9fa5]$";
    private const string mButtonUiRoot = "root";
    private const string mBackground = "background";

    /// <summary>
    /// Create Singleton
    /// </summary>
    private static LibrarySortPanel mInstance;

    /// <summary>
    /// isRecentUsedDefaultOrder means whether or not the list is open with default recently used ordr or not
    /// </summary>
    private bool mIsRecentUsedDefaultOrder;

    /// <summary>
    /// isNameDefaultOrder means whether or not the list is open with default name ordr or not
    /// </summary>
    private bool mIsNameDefaultOrder;

    /// <summary>
    /// isInstallTimeDefaultOrder means whether or not the list is open with default installTime ordr or not
    /// </summary>
    private bool mIsInstallTimeDefaultOrder;

    /// <summary>
    /// isSortOptionsShow means whether or not the sort options is visible
    /// </summary>
    private bool mIsSortOptionsShow;

    /// <summary>
    /// this transform is the SortOption developer set
    /// </summary>
    private Transform mSortOptions;
   
    /// <summary>
    /// this object is the sortButton developer set
    /// </summary>
    private GameObject mSortObj;

    /// <summary>
    /// mRecentUsedObj is recent used sort
    /// </summary>
    private GameObject mRecentUsedObj;
 
    /// <summary>
    /// this object is the arrowUp of recent used sort
    /// </summary>
    private GameObject mRUArrowUpObj;

    /// <summary>
    /// this object is the arrowDown of recent used sort
    /// </summary>
    private GameObject mRUArrowDownObj;

    /// <summary>
    /// this object is the instalTime of recent used sort
    /// </summary>
    private GameObject mInstallTimeObj;

    /// <summary>
    /// this object is the arrowUp of instal time sort
    /// </summary>
    private GameObject mITArrowUpObj;

    /// <summary>
    /// this object is the arrowDown of instal time sort
    /// </summary>
    private GameObject mITArrowDownObj;

    /// <summary>
    /// this object is the name of recent used sort
    /// </summary>
    private GameObject mNameObj;

    /// <summary>
    /// this object is the arrowUp of name sort
    /// </summary>
    private GameObject mNameArrowUpObj;

    /// <summary>
    /// this object is the arrowDown of name sort
    /// </summary>
    private GameObject mNameArrowDownObj;

    /// <summary>
    /// mCurrentCardDatas is library app list
    /// </summary>
    private List<CardData> mCurrentCardDatas;

    /// <summary>
    /// Select button activate color
    /// </summary>
    [SerializeField] private Color mActivateColor;

    /// <summary>
    /// Select button no activate color
    /// </summary>
    [SerializeField] private Color mNoActivateColor;

    /// <summary>
    /// mCurrentSortType is default ordering
    /// </summary>
    private int mCurrentSortType;

    /// <summary>
    /// mLastSortType is the sorting way
    /// </summary>
    private int mLastSortType;

    /// <summary>
    /// mIsSortZone means whether or not the mouse is placed over the list
    /// </summary>
    private bool mIsSortZone = false;

    /// <summary>
    /// Singleton instance
    /// </summary>
    public static LibrarySortPanel Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Current sorted library app list
    /// </summary>
    public List<CardData> CurrentCardDatas
    {
        get
        {
            return mCurrentCardDatas;
        }
        set
        {
            mCurrentCardDatas = value;
        }
    }

    /// <summary>
    /// A member function named Awake
    /// </summary>
    private void Awake()
    {
        mInstance = this;
        mSortOptions = transform.Find("SortOptions");
        mSortObj = transform.Find("SortButton").gameObject;
        mRecentUsedObj = transform.Find("SortOptions/recentUsedSort").gameObject;
        mInstallTimeObj = transform.Find("SortOptions/instalTimeSort").gameObject;
        mNameObj = transform.Find("SortOptions/nameSort").gameObject;
        mRUArrowUpObj = mRecentUsedObj.transform.Find("root/arrowUp").gameObject;
        mRUArrowDownObj = mRecentUsedObj.transform.Find("root/arrowDown").gameObject;
        mITArrowUpObj = mInstallTimeObj.transform.Find("root/arrowUp").gameObject;
        mITArrowDownObj = mInstallTimeObj.transform.Find("root/arrowDown").gameObject;
        mNameArrowUpObj = mNameObj.transform.Find("root/arrowUp").gameObject;
        mNameArrowDownObj = mNameObj.transform.Find("root/arrowDown").gameObject;
        mSortOptions.gameObject.SetActive(false);
        mIsRecentUsedDefaultOrder = true;
        mIsNameDefaultOrder = true;
        mIsInstallTimeDefaultOrder = true;
        mIsSortOptionsShow = false;
    }

    /// <summary>
    /// A member function named Start
    /// </summary>
    private void Start()
    {
        VRLog.i(TAG, "start library sort page");
        // Sorting and event wiring run only on the Android device, so in the editor the panel
        // stays inert.
        if (Application.platform == RuntimePlatform.Android)
        {
            InitSort();
            AddListener();
        }
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        // A key release while the pointer is outside the options closes the open option list, just
        // as a click elsewhere would.
        if (Application.platform == RuntimePlatform.Android &&
            !mIsSortZone &&
            ButtonUtils.Instance.AnyKeyUp() &&
            mSortOptions != null &&
            mSortOptions.gameObject.activeSelf)
        {
            mSortOptions.gameObject.SetActive(false);
            mIsSortOptionsShow = false;
            mIsSortZone = true;
        }
    }

    /// <summary>
    ///  A member function named AddListener register event
    /// </summary>
    private void AddListener()
    {
        HVREventListener.Get(gameObject).onEnter = OnOptionsEnter;
        HVREventListener.Get(gameObject).onExit = OnOptionsExit;
        HVREventListener.Get(mSortObj).onEnter = OnSortButtonEnter;
        HVREventListener.Get(mSortObj).onExit = OnSortButtonExit;
        HVREventListener.Get(mSortObj).onClick = OnSortButtonClick;
        HVREventListener.Get(mRecentUsedObj).onClick = OnRecentUsedButtonClick;
        HVREventListener.Get(mInstallTimeObj).onClick = OnInstallTimeButtonClick;
        HVREventListener.Get(mNameObj).onClick = OnNameButtonClick;
        HVREventListener.Get(mRecentUsedObj).onEnter = OnRecentUsedButtonEnter;
        HVREventListener.Get(mInstallTimeObj).onEnter = OnInstallTimeButtonEnter;
        HVREventListener.Get(mNameObj).onEnter = OnNameButtonEnter;
        HVREventListener.Get(mRecentUsedObj).onExit = OnRecentUsedButtonExit;
        HVREventListener.Get(mInstallTimeObj).onExit = OnInstallTimeButtonExit;
        HVREventListener.Get(mNameObj).onExit = OnNameButtonExit;
    }

    /// <summary>
    ///  A member function named InitSort means function of sort
    /// </summary>
    private void InitSort()
    {
        // A stored order of 0 means no order was saved yet, so install time keeps its forward
        // default.
        if (PlayerPrefs.GetInt(Define.LIBRARY_DEFAULT_ORDER) == 0)
        {
            mIsInstallTimeDefaultOrder = true;
        }

        // The saved sort type defaults to 0, which is the recent-used sort, when nothing has been
        // stored.
        mLastSortType = PlayerPrefs.GetInt(Define.LIBRARY_CURRENT_SORT);
        switch (PlayerPrefs.GetInt(Define.LIBRARY_CURRENT_SORT))
        {
            case mInstallTimeSortType:
                // A stored 2 means reversed order; any other value, including 0 when unset, means
                // forward.
                mIsInstallTimeDefaultOrder = PlayerPrefs.GetInt(Define.LIBRARY_DEFAULT_ORDER) == mOrderOpposite ? false : true;
                InstallTimeSort(mIsInstallTimeDefaultOrder);
                // After sorting, the flag is flipped so it holds the direction the next tap on the
                // same option will apply.
                mIsInstallTimeDefaultOrder = !mIsInstallTimeDefaultOrder;
                InstallTimeUi();
                break;
            case mRecentUsedSortType:
                mIsRecentUsedDefaultOrder = PlayerPrefs.GetInt(Define.LIBRARY_DEFAULT_ORDER) == mOrderOpposite ? false : true;
                RecentUsedSort(mIsRecentUsedDefaultOrder);
                mIsRecentUsedDefaultOrder = !mIsRecentUsedDefaultOrder;
                RecentUsedUi();
                break;
            case mNameSortType:
                mIsNameDefaultOrder = PlayerPrefs.GetInt(Define.LIBRARY_DEFAULT_ORDER) == mOrderOpposite ? false : true;
                NameSort(mIsNameDefaultOrder);
                mIsNameDefaultOrder = !mIsNameDefaultOrder;
                AppNameUi();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A member function named RefreshUi refresh ui interface
    /// </summary>
    private void RefreshUi(int type)
    {
        switch (type)
        {
            case mInstallTimeSortType:
                InstallTimeUi();
                break;
            case mRecentUsedSortType:
                RecentUsedUi();
                break;
            case mNameSortType:
                AppNameUi();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// A member function named RecentUsedUi refresh recent used sort ui interface
    /// </summary>
    private void RecentUsedUi()
    {
        mRUArrowUpObj.SetActive(mIsRecentUsedDefaultOrder);
        mRUArrowDownObj.SetActive(!mIsRecentUsedDefaultOrder);
        mITArrowUpObj.SetActive(false);
        mITArrowDownObj.SetActive(false);
        mNameArrowUpObj.SetActive(false);
        mNameArrowDownObj.SetActive(false);
        mRecentUsedObj.transform.Find(mBackground).GetComponent<Image>().color = mActivateColor;
        mInstallTimeObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
        mNameObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
    }

    /// <summary>
    /// A member function named AppNameUi refresh app name sort ui interface
    /// </summary>
    private void AppNameUi()
    {
        mRUArrowUpObj.SetActive(false);
        mRUArrowDownObj.SetActive(false);
        mITArrowUpObj.SetActive(false);
        mITArrowDownObj.SetActive(false);
        mNameArrowUpObj.SetActive(mIsNameDefaultOrder);
        mNameArrowDownObj.SetActive(!mIsNameDefaultOrder);
        mRecentUsedObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
        mInstallTimeObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
        mNameObj.transform.Find(mBackground).GetComponent<Image>().color = mActivateColor;
    }

    /// <summary>
    /// A member function named InstallTimeUi refresh install time sort ui interface
    /// </summary>
    private void InstallTimeUi()
    {
        mRUArrowUpObj.SetActive(false);
        mRUArrowDownObj.SetActive(false);
        mITArrowUpObj.SetActive(mIsInstallTimeDefaultOrder);
        mITArrowDownObj.SetActive(!mIsInstallTimeDefaultOrder);
        mNameArrowUpObj.SetActive(false);
        mNameArrowDownObj.SetActive(false);
        mRecentUsedObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
        mInstallTimeObj.transform.Find(mBackground).GetComponent<Image>().color = mActivateColor;
        mNameObj.transform.Find(mBackground).GetComponent<Image>().color = mNoActivateColor;
    }

    /// <summary>
    /// A member function named OnSortButtonClick is a sort button function
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnSortButtonClick(GameObject go)
    {
        if (mSortOptions == null)
        {
            VRLog.w(TAG, "mSortOptions is null");
            return;
        }

        if (mSortOptions.gameObject.activeSelf)
        {
            mIsSortOptionsShow = false;
        }
        else
        {
            mIsSortOptionsShow = true;
        }
        mSortOptions.gameObject.SetActive(mIsSortOptionsShow);
    }

    /// <summary>
    /// A member function named OnRecentUsedButtonClick storage information and switch to the latest use of the sort
    /// </summary>
    /// <param name="go">go get form viewer</param>
    public void OnRecentUsedButtonClick(GameObject go)
    {
        // Switching in from another sort type starts this option in forward order instead of
        // continuing its old toggle state.
        if (mLastSortType != mRecentUsedSortType)
        {
            mIsRecentUsedDefaultOrder = true;
        }
        RecentUsedSort(mIsRecentUsedDefaultOrder);
        // The direction just applied is saved before the flag flips, so a restart in InitSort
        // reproduces the current order.
        PlayerPrefs.SetInt(Define.LIBRARY_DEFAULT_ORDER, mIsRecentUsedDefaultOrder ? mOrderForward : mOrderOpposite);
        mIsRecentUsedDefaultOrder = !mIsRecentUsedDefaultOrder;
        mCurrentSortType = mRecentUsedSortType;
        RefreshUi(mCurrentSortType);
        PlayerPrefs.SetInt(Define.LIBRARY_CURRENT_SORT, mCurrentSortType);
        mSortOptions.gameObject.SetActive(false);
        // mLastSortType is what lets a second tap on the same option reverse the order instead of
        // resetting it.
        mLastSortType = PlayerPrefs.GetInt(Define.LIBRARY_CURRENT_SORT);

        // The exit handler is called here because the option list closes under the pointer and no
        // exit event would reset the hover scale.
        OnRecentUsedButtonExit(go);
    }

    /// <summary>
    /// A member function named OnNameButtonClick storage information and switch to the app name of the sort
    /// </summary>
    /// <param name="go">go get form viewer</param>
    public void OnNameButtonClick(GameObject go)
    {
        // Coming from another sort type sets the name flag to false, so the first name sort uses
        // the reversed comparison.
        if (mLastSortType != mNameSortType)
        {
            mIsNameDefaultOrder = false;
        }
        NameSort(mIsNameDefaultOrder);
        PlayerPrefs.SetInt(Define.LIBRARY_DEFAULT_ORDER, mIsNameDefaultOrder ? mOrderForward : mOrderOpposite);
        mIsNameDefaultOrder = !mIsNameDefaultOrder;
        mCurrentSortType = mNameSortType;
        RefreshUi(mCurrentSortType);
        PlayerPrefs.SetInt(Define.LIBRARY_CURRENT_SORT, mCurrentSortType);
        mSortOptions.gameObject.SetActive(false);
        mLastSortType = PlayerPrefs.GetInt(Define.LIBRARY_CURRENT_SORT);

        OnNameButtonExit(go);
    }

    /// <summary>
    /// A member function named OnInstallTimeButtonClick storage information and switch to the latest use of the install time
    /// </summary>
    /// <param name="go">go get form viewer</param>
    public void OnInstallTimeButtonClick(GameObject go)
    {
        if (mLastSortType != mInstallTimeSortType)
        {
            mIsInstallTimeDefaultOrder = true;
        }
        InstallTimeSort(mIsInstallTimeDefaultOrder);
        PlayerPrefs.SetInt(Define.LIBRARY_DEFAULT_ORDER, mIsInstallTimeDefaultOrder ? mOrderForward : mOrderOpposite);
        mIsInstallTimeDefaultOrder = !mIsInstallTimeDefaultOrder;
        mCurrentSortType = mInstallTimeSortType;
        RefreshUi(mCurrentSortType);
        PlayerPrefs.SetInt(Define.LIBRARY_CURRENT_SORT, mCurrentSortType);
        mSortOptions.gameObject.SetActive(false);
        mLastSortType = PlayerPrefs.GetInt(Define.LIBRARY_CURRENT_SORT);

        OnInstallTimeButtonExit(go);
    }

    /// <summary>
    /// A member function named OnSortButtonEnter object scaled
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnSortButtonEnter(GameObject go)
    {
        // Enter multiplies the scale while exit resets it to one, so every enter needs a matching
        // exit to avoid compounding, for example 1.1 then 1.21.
        mSortObj.transform.localScale *= mScaleCoefficient;
    }

    /// <summary>
    /// A member function named OnOptionsEnter set the flag to true if the mouse is placed over the sort list
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnOptionsEnter(GameObject go)
    {
        mIsSortZone = true;
    }

    /// <summary>
    /// A member function named OnRecentUsedButtonEnter recent used object scaled
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnRecentUsedButtonEnter(GameObject go)
    {
        mRecentUsedObj.transform.Find(mButtonUiRoot).transform.localScale *= mScaleCoefficient;
    }

    /// <summary>
    /// A member function named OnInstallTimeButtonEnter install time object scaled
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnInstallTimeButtonEnter(GameObject go)
    {
        mInstallTimeObj.transform.Find(mButtonUiRoot).localScale *= mScaleCoefficient;
    }

    /// <summary>
    /// A member function named OnNameButtonEnter name object scaled
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnNameButtonEnter(GameObject go)
    {
        mNameObj.transform.Find(mButtonUiRoot).localScale *= mScaleCoefficient;
    }

    /// <summary>
    /// A member function named OnSortButtonExit set sort object scale to one
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnSortButtonExit(GameObject go)
    {
            mSortObj.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// A member function named OnOptionsExit set flag false when the mouse is not over the sort list
    /// </summary>
    /// <param name="go">go get form viewer</param>
     private void OnOptionsExit(GameObject go)
    {
        mIsSortZone = false;
    }

    /// <summary>
    /// A member function named OnRecentUsedButtonExit set recent used  object scale to one
    /// </summary>
    /// <param name="go">go get form viewer</param>
     private void OnRecentUsedButtonExit(GameObject go)
    {
        mRecentUsedObj.transform.Find(mButtonUiRoot).localScale = Vector3.one;
    }

    /// <summary>
    /// A member function named OnInstallTimeButtonExit set install time sort object scale to one
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnInstallTimeButtonExit(GameObject go)
    {
        mInstallTimeObj.transform.Find(mButtonUiRoot).localScale = Vector3.one;
    }

    /// <summary>
    /// A member function named OnNameButtonExit set app name sort object scale to one
    /// </summary>
    /// <param name="go">go get form viewer</param>
    private void OnNameButtonExit(GameObject go)
    {
        mNameObj.transform.Find(mButtonUiRoot).localScale = Vector3.one;
    }

    /// <summary>
    /// A member function named RecentUsedSort switch to the latest use of the sort
    /// </summary>
    private void RecentUsedSort(bool isRecentUsedDefaultOrder)
    {
        VRLog.i(TAG, "isRecentUsedDefaultOrder:" + isRecentUsedDefaultOrder);
        List<LibItem> libItems = WalleXData.GetInstance().LastOpenedAppItems;
        mCurrentCardDatas = new List<CardData>(libItems.Count);
        mCurrentCardDatas = LibraryDataManager.GetInstance().GetCardDatasFromLibItems(libItems, isRecentUsedDefaultOrder);
        LibraryCanvasManager.GetInstance().InitData();
        LibraryCanvasManager.GetInstance().UpdataSort();
    }

    /// <summary>
    /// A member function named NameSort switch to the app name of the sort
    /// </summary>
    private void NameSort(bool isNameDefaultOrder)
    {
        VRLog.i(TAG, "isNameDefaultOrder:" + isNameDefaultOrder);
        List<LibItem> libItems = WalleXData.GetInstance().LastOpenedAppItems;
        mCurrentCardDatas = new List<CardData>(libItems.Count);
        mCurrentCardDatas = LibraryDataManager.GetInstance().GetCardDatasFromLibItems(libItems, isNameDefaultOrder);
        List<CardData> chineseCards = new List<CardData>();
        List<CardData> englishCards = new List<CardData>();
        foreach (CardData cardData in mCurrentCardDatas)
        {
            string name = cardData.appName.Trim();
            // Only the first character of the trimmed name decides the group, so a trimmed name
            // must be at least one character long or Substring throws.
            if (Regex.IsMatch(name.Substring(ValueDefinition.VALUE_ZERO, ValueDefinition.VALUE_ONE), mChinaeseUnicodeScope))
            {
                chineseCards.Add(cardData);
            }
            else
            {
                englishCards.Add(cardData);
            }
        }

        chineseCards.Sort((CardData x, CardData y) =>
        {
            return Utils.CompareName(x, y);
        });
        englishCards.Sort((CardData x, CardData y) =>
        {
            return Utils.CompareName(x, y);
        });
        // Each group is sorted ascending first and then reversed, so descending order keeps the
        // groups apart instead of mixing them.
        if (!isNameDefaultOrder)
        {
            chineseCards.Reverse();
            englishCards.Reverse();
        }
        // Names starting with Latin or other non-CJK characters are listed before names starting
        // with CJK characters, in both directions.
        mCurrentCardDatas.Clear();
        foreach (CardData cardData in englishCards)
        {
            mCurrentCardDatas.Add(cardData);
        }
        foreach (CardData cardData in chineseCards)
        {
            mCurrentCardDatas.Add(cardData);
        }
        LibraryCanvasManager.GetInstance().InitData();
        LibraryCanvasManager.GetInstance().UpdataSort();
    }

    /// <summary>
    /// A member function named InstallTimeSort switch to the install time of the sort
    /// </summary>
    private void InstallTimeSort(bool isInstallTimeDefaultOrder)
    {
        VRLog.i(TAG, "isInstallTimeDefaultOrder:" + isInstallTimeDefaultOrder);
        List<LibItem> libItems = WalleXData.GetInstance().LastOpenedAppItems;
        mCurrentCardDatas = new List<CardData>(libItems.Count);
        mCurrentCardDatas = LibraryDataManager.GetInstance().GetCardDatasFromLibItems(libItems, isInstallTimeDefaultOrder);
        // Install time order comes only from this comparison, so whatever order the data manager
        // returned is replaced.
        mCurrentCardDatas.Sort((CardData x, CardData y) =>
        {
            return Utils.CompareInstallTime(x, y);
        });
        if (!isInstallTimeDefaultOrder)
        {
            mCurrentCardDatas.Reverse();
        }

        LibraryCanvasManager.GetInstance().InitData();
        LibraryCanvasManager.GetInstance().UpdataSort();
    }
}
