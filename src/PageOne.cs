/*
 * Plays the first guide page's handle animations and hint text by step number. ShowStep maps step
 * values, including the negative values -2, -1 and -3, to several actions: playing a clip index on
 * the IAnimation found on animationContainer, fading the description and page number in or out,
 * and showing or hiding the info panel and done mark. The lifting steps show the info panel again
 * after DELAY_TIME seconds through a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PageOne : MonoBehaviour, IPageController
{
    private const string TAG = "SimpleOobeManager PageOne";

    /// <summary>
    /// These are clip indices passed to IAnimation.Play. PageTwo uses 4 and 5, and PageThree uses 6
    /// through 11.
    /// </summary>
    public const int WELCOME_HANDLE = 0;
    public const int DOWN_HANDLE = 1;
    public const int UP_HANDLE = 2;
    public const int RIGHT_ROTATE_HANDLE = 3;

    [SerializeField]
    private Transform infoTransform;
    [SerializeField]
    private DoneMark doneMark;
    [SerializeField]
    private GameObject videoPlayer;
    [SerializeField]
    private GameObject description;
	[SerializeField]
	private Text textDescription;
    [SerializeField]
    private Text textPageNumber;
    [SerializeField]
    private Animator oobeAnimator;
    [SerializeField]
    private GameObject animationContainer;
    private IAnimation videoPlayerController;

    private const float ALPHA_DURATION = 0.5f;
    private const string HVR_RIGHT_CONTROLLER_STRING = "HVRController/HVRRightController";

    // Private Properties
    private const int PAGEONE_WELCOMEHANDLE = -2;
    /// <summary>
    /// These are the step values ShowStep accepts. The three negative ones share the same int space
    /// as steps 0–3.
    /// </summary>
    private const int PAGEONE_DOWNHANDLE = -1;
    private const int PAGEONE_DISPLAYTEXT = -3;
    private const int PAGEONE_HANDLELIFTING0 = 0;
    private const int PAGEONE_HANDLELIFTING1 = 1;
    private const int PAGEONE_SHOWSTEPTWOMETHOD = 2;
    private const int PAGEONE_RIGHTROTATEHANDLE = 3;
    private const float DELAY_TIME = 1.167f;

    void Awake()
    {
        description.SetActive(false);
        // Unity's GetComponent accepts an interface type. Here it returns whichever component on
        // animationContainer implements IAnimation.
        videoPlayerController = animationContainer.GetComponent<IAnimation>();
    }

    private void Init()
    {
        infoTransform.gameObject.SetActive(false);
        doneMark.HideMark();
    }

    void ShowStepTwo()
    {
        doneMark.ShowMark();
    }

    private System.Collections.IEnumerator DelayShow(float time)
    {
        yield return new WaitForSeconds(time);

        infoTransform.gameObject.SetActive(true);
    }

    public void ShowStep(int step)
    {
        switch (step)
        {
            case PAGEONE_WELCOMEHANDLE:
                animationContainer.SetActive(true);
                // Disables the static Image on videoPlayer while the animation container is
                // active.
                videoPlayer.GetComponent<Image>().enabled = false;
                videoPlayerController.Play(WELCOME_HANDLE, false);
                break;
            case PAGEONE_DOWNHANDLE:
                videoPlayerController.Play(DOWN_HANDLE, false);
                break;
            case PAGEONE_DISPLAYTEXT:
                Init();
                // Both texts are made transparent before the description is activated, so it
                // becomes active unseen until step 0 fades it in.
                textDescription.color = Define.WHITE_TRANSPARENT;
                textPageNumber.color = Define.WHITE_TRANSPARENT;
                description.SetActive(true);
                break;
            case PAGEONE_HANDLELIFTING0:
                infoTransform.gameObject.SetActive(false);
                videoPlayerController.Play(UP_HANDLE, false);
                // Both lifting steps hide the info panel and show it again after 1.167 s. Only
                // step 0 also fades the texts from transparent to white.
                StartCoroutine(DelayShow(DELAY_TIME));
                StartCoroutine(Utils.CycleColor(textDescription, Define.WHITE_TRANSPARENT, Color.white, ALPHA_DURATION));
                StartCoroutine(Utils.CycleColor(textPageNumber, Define.WHITE_TRANSPARENT, Color.white, ALPHA_DURATION));
                break;
            case PAGEONE_HANDLELIFTING1:
                infoTransform.gameObject.SetActive(false);
                videoPlayerController.Play(UP_HANDLE, false);
                StartCoroutine(DelayShow(DELAY_TIME));
                break;
            case PAGEONE_SHOWSTEPTWOMETHOD: 
                ShowStepTwo();
                break;
            case PAGEONE_RIGHTROTATEHANDLE:
                doneMark.HideMark();
                // Reverses the fade done in step 0, taking both texts from white back to
                // transparent over ALPHA_DURATION.
                StartCoroutine(Utils.CycleColor(textDescription, Color.white, Define.WHITE_TRANSPARENT, ALPHA_DURATION));
                StartCoroutine(Utils.CycleColor(textPageNumber, Color.white, Define.WHITE_TRANSPARENT, ALPHA_DURATION));
                infoTransform.gameObject.SetActive(false);
                videoPlayerController.Play(RIGHT_ROTATE_HANDLE, false);
                break;
            default:
                break;
        }
    }
}
