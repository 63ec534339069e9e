/*
 * Drives one footer dock button's Animator and label. Init runs from Awake and again on each
 * OnEnable: it sends the serialized selected flag to the animator and fills the label from library
 * card data for the virtual screen dock, or from an Android string for every other dock. Pointer
 * enter and exit toggle the hover flag. FooterController moves the selection highlight by calling
 * UpdateSelectedDockType on each dock.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FooterDockController : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler
{
    private const string TAG = "FooterDockController";
    /// <summary>
    /// Initial selection from the inspector. Only Init reads it and UpdateSelectedDockType does not
    /// change it, so re-enabling a dock applies this value again rather than the latest selection.
    /// </summary>
    [SerializeField]
    private bool mIsSelected;

    [SerializeField]
    private DockType mDockType;

    [SerializeField]
    private string mDockName;

    private Animator mDockAnimator;
    private Text mDockText;
    private bool mIsIn;

    private int mIsSelectedHash = Animator.StringToHash("isSelected");
    private int mIsInHash = Animator.StringToHash("isIn");
    private int mStartHash = Animator.StringToHash("start");
    private int mSelectHash = Animator.StringToHash("selectTrigger");
	
    void Awake()
    {
        mDockAnimator = transform.GetComponent<Animator>();
        // A child named "Text" with a Text component must exist, or Awake throws a
        // NullReferenceException.
        mDockText = transform.Find("Text").GetComponent<Text>();
		
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// The start trigger fires only for a dock that begins selected, while the select trigger fires
    /// for every dock.
    /// </summary>
    private void Init()
    {
        mDockAnimator.SetBool(mIsSelectedHash, mIsSelected);
        if (mIsSelected)
        {
            mDockAnimator.SetTrigger(mStartHash);
        }
        mDockAnimator.SetTrigger(mSelectHash);
        if (mDockType == DockType.VIRTUAL_SCREEN)
        {
            SetTextJustForVirtualScreen();
        }
        else
        {
            SetOtherDockText();
        }
    }

    /// <summary>
    /// The label is taken from the library card with the matching package name; if several match,
    /// the last one wins, and if none match, the label keeps its current text.
    /// </summary>
    private void SetTextJustForVirtualScreen()
    {

        var data = LibraryDataManager.GetInstance().GetCardDatas();
        foreach (var card in data)
        {
            if (card.packageName.Equals("com.galvorio.vrvirtualscreen"))
            {

                mDockText.text = card.appName;
            }
        }
    }

    private void SetOtherDockText()
    {
        // mDockName is the key passed to ConnectAndroid.GetStringByName for the localized label.
        mDockText.text = ConnectAndroid.GetStringByName("FooterDockController SetOtherDockText()",mDockName);
    }
	
    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsIn = true;
        mDockAnimator.SetBool(mIsInHash, mIsIn);
        Controller3Dof.Instance.PlayHoverSound();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mIsIn = false;
        mDockAnimator.SetBool(mIsInHash, mIsIn);
    }

    /// <summary>
    /// The selected bool is true only when dtype matches this dock, and only that dock gets the
    /// select trigger; the other docks just drop the flag.
    /// </summary>
    public void UpdateSelectedDockType(DockType dtype) {
        
        mDockAnimator.SetBool(mIsSelectedHash, dtype == mDockType);
        if (dtype == mDockType) {
            mDockAnimator.SetTrigger(mSelectHash);
        }
    }
}
