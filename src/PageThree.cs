/*
 * Runs the poster-swipe guide page. ShowStep first passes the step to PageThreeDescription and
 * then does that step's work. That work may be playing a handle clip at a fixed canvas height,
 * fading in the texts, resetting the posters container, or, on steps 1, 3, 5 and 10, showing the
 * done mark. Every frame, Update lets a Back-button press hide the flash spot. It also turns
 * touchpad swipes on Android, or the N and M keys elsewhere, into posters.Swipe calls. Step 6
 * shifts the page sideways and shows the recenter panel, step 7 moves it back, and step 8 hides
 * the posters and shows the flash spot after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PageThree : MonoBehaviour, IPageController
{
    /// <summary>
    /// The page's x offset while step 6 asks for a recenter. Step 7 sets it back to 0.
    /// </summary>
    private const float CONTAINER_WRONG_POSITION_X = -860.0f;
    public const float MAX_STEP = 10.0f;
    public const int FIFTH_UP_HANDLE = 6;
    public const int ROTATE_DOWN_HANDLE_REPEAT = 7;
    public const int FIFTH_UP_HANDLE_REPEAT = 8;
    public const int SLIDE_LEFT = 9;
    public const int SLIDE_RIGHT = 10;
    public const int SINGLE_CLICK = 11;
    /// <summary>
    /// The y position of the handle animation in steps 0, 2 and 4. Step 6 uses -30 instead.
    /// </summary>
    public const int HANDLE_CANVAS_POSITION = -113;
    public const float FLASHPOINT_DELAY_TIME = 0.8f;

    [SerializeField]
    private DoneMark doneMark;
    [SerializeField]
    private Posters posters;
    [SerializeField]
    private PageThreeDescription description;
    [SerializeField]
    private Transform postersContainer;
    [SerializeField]
    private GameObject recenterPanel;
    [SerializeField]
	private Text textDescription;
	[SerializeField]
	private Text textPageNumber;
    [SerializeField]
    private GameObject descriptionFather;
    [SerializeField]
    private GameObject flashSpot;
    [SerializeField]
    private GameObject staticSpot;
    [SerializeField]
    private GameObject animationContainer;
    private IAnimation videoPlayerController;

    private const float ALPHA_DURATION = 0.5f;

    private bool isVideoLoop;

    private void Awake()
    {
        descriptionFather.SetActive(false);
        flashSpot.SetActive(false);
        videoPlayerController = animationContainer.GetComponent<IAnimation>();
    }

    private void Start()
    {
        Init();
    }

    private void ControlFlashSpot()
    {
        // A held Back button, a fresh Back press, or the O key each hide the flash spot on the
        // frame they occur.
        if (BothController.IsButtonPressed(HVRCORE.ButtonType.Back))
        {
            flashSpot.SetActive(false);
        }
        if (BothController.IsButtonDown(HVRCORE.ButtonType.Back) || Input.GetKeyDown(KeyCode.O))
        {
            flashSpot.SetActive(false);
        }
    }

    void Update()
    {
        ControlFlashSpot();

        // On Android, only the first controller's touchpad is read. Swipe left maps to Swipe(true)
        // and swipe right to Swipe(false), matching N and M off-device.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeLeft())
            {
                posters.Swipe(true);
            }
            else if (HVRControllerWrapper.GetFirstController().IsTouchpadSwipeRight())
            {
                posters.Swipe(false);
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.N))
            {
                posters.Swipe(true);
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                posters.Swipe(false);
            }
        }
    }

    private void Init()
    {
        doneMark.HideMark();
        recenterPanel.SetActive(false);
    }

    private void TextFade()
    {
        textDescription.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		StartCoroutine(Utils.CycleColor(textDescription, new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), ALPHA_DURATION));

        textPageNumber.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        StartCoroutine(Utils.CycleColor(textPageNumber, new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), ALPHA_DURATION));
    }

    private void ThirdSlideLeft()
    {
        videoPlayerController.SetPosition(new Vector3(0.0f, HANDLE_CANVAS_POSITION, 0.0f));
        videoPlayerController.Play(SLIDE_LEFT, true);
        descriptionFather.SetActive(true);
        TextFade();
        // Only the swipe-left step also calls ResetOnEnd and shows descriptionFather. Later steps
        // rely on it having been activated here.
        posters.UpdateSelectedCard(-1);
        posters.ResetOnEnd();
        postersContainer.localPosition = Vector3.zero;
        doneMark.HideMark();
    }

    private void ThirdSlideRight()
    {
        videoPlayerController.SetPosition(new Vector3(0.0f, HANDLE_CANVAS_POSITION, 0.0f));
        videoPlayerController.Play(SLIDE_RIGHT, true);
        TextFade();
        postersContainer.localPosition = Vector3.zero;
        doneMark.HideMark();
    }

    private void StepFourth()
    {
        videoPlayerController.SetPosition(new Vector3(0.0f, HANDLE_CANVAS_POSITION, 0.0f));
        videoPlayerController.Play(SINGLE_CLICK, true);
        TextFade();
        posters.UpdateSelectedCard(-1);
        postersContainer.localPosition = Vector3.zero;
        doneMark.HideMark(); 
    }

    private void StepFifth()
    {
        TextFade();
        //FlashSpot UI moves High
        flashSpot.transform.SetParent(transform.parent);

        videoPlayerController.SetPosition(new Vector3(0.0f, -30, 0.0f));
        videoPlayerController.Play(FIFTH_UP_HANDLE, false);
        // Moves the whole page sideways by CONTAINER_WRONG_POSITION_X, together with every child
        // still under it.
        transform.localPosition = new Vector3(CONTAINER_WRONG_POSITION_X, 0.0f, 0.0f);
        recenterPanel.SetActive(true);
        doneMark.HideMark();
    }

    private void StepFifthInteraction()
    {
        staticSpot.SetActive(false);
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        recenterPanel.SetActive(false);
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void ShowStep(int step)
    {
        // Every step goes to the description first. PageThreeDescription ignores steps of 9 and
        // above, so steps 9, 10 and 16 leave the text as it is.
        description.SetText(step);
        switch (step)
        {
            case 0:
                ThirdSlideLeft();
                break;
            case 1:
                doneMark.ShowMark();
                break;
            case 2:
                ThirdSlideRight();
                break;
            case 3:
                doneMark.ShowMark();
                break;
            case 4:
                StepFourth();
                break;
            case 5:
                doneMark.ShowMark();
                break;
            case 6:
                StepFifth();
                break;
            // Case order in a switch does not matter, so step 16 sitting before 7 changes nothing.
            case 16:
                staticSpot.SetActive(true);
                break;
            case 7:
                StepFifthInteraction();
                break;
            case 8:
                videoPlayerController.Play(FIFTH_UP_HANDLE_REPEAT, false);
                TextFade();
                postersContainer.gameObject.SetActive(false);
                // The flash spot appears 0.8 s later. A Back press during that wait does not
                // prevent this, because ControlFlashSpot only hides the spot at the moment of the
                // press.
                StartCoroutine(DelayFlash(FLASHPOINT_DELAY_TIME));
                doneMark.HideMark();
                break;
            case 9:
                videoPlayerController.Play(ROTATE_DOWN_HANDLE_REPEAT, false);
                break;
            case 10:
                doneMark.ShowMark();
                break;
            default:
                break;
        }
    }

    private System.Collections.IEnumerator DelayFlash(float time)
    {
        yield return new WaitForSeconds(time);
        flashSpot.SetActive(true);
    }

    /// <summary>
    /// Passes straight through to Posters, so its answer depends entirely on that component's
    /// selection state.
    /// </summary>
    public bool IsCardSelected()
    {
        return posters.IsCardSelected();
    }

}
