/*
 * Plays the second guide page's rotate-handle clips by step. Step 0 shows the description, fades
 * both texts in and schedules the side text to appear after DELAY_TIME. Step 1 shows the done
 * mark. Step 2 plays clip 4 and step 3 plays clip 5, on the IAnimation found on
 * animationContainer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class PageTwo : MonoBehaviour, IPageController
{
    /// <summary>
    /// Clip indices that continue after PageOne's 0–3 and come before PageThree's 6–11.
    /// </summary>
    public const int LEFT_ROTATE_HANDLE = 4;
    public const int ROTATE_DOWN_HANDLE = 5;

    [SerializeField]
    private DoneMark doneMark;
    [SerializeField]
    private GameObject sideText;
    [SerializeField]
    private GameObject description;
    [SerializeField]
    private Text textDescription;
    [SerializeField]
    private Text textPageNumber;
    private const float ALPHA_DURATION = 0.5f;
    [SerializeField]
    private GameObject animationContainer;
    private IAnimation videoPlayerController;
    private const float DELAY_TIME = 1.167f;

    void Awake()
    {
        // Both objects start inactive. Step 0 activates the description, and the DelayShow
        // coroutine activates the side text.
        description.SetActive(false);
        sideText.SetActive(false);
        videoPlayerController = animationContainer.GetComponent<IAnimation>();
    }

    private void Init()
    {
        doneMark.HideMark();
    }

    private void ShowStepTwo()
    {
        doneMark.ShowMark();
    }

    private System.Collections.IEnumerator DelayShow(float time)
    {
        yield return new WaitForSeconds(time);

        sideText.gameObject.SetActive(true);
    }

    public void ShowStep(int step)
    {
        switch (step)
        {
            case 0:
                Init();
                description.SetActive(true);
                doneMark.HideMark();
                textDescription.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                // The colour is set to transparent just before the fade starts, so the first frame
                // does not flash the old colour.
                StartCoroutine(Utils.CycleColor(textDescription, new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), ALPHA_DURATION));

                textPageNumber.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                StartCoroutine(Utils.CycleColor(textPageNumber, new Color(1.0f, 1.0f, 1.0f, 0.0f), new Color(1.0f, 1.0f, 1.0f, 1.0f), ALPHA_DURATION));
                // Started by name so that step 2's StopCoroutine("DelayShow") can cancel it. The
                // string form passes DELAY_TIME as the single argument. If step 2 arrives within
                // 1.167 s, the side text never appears.
                StartCoroutine("DelayShow", DELAY_TIME);
                break;
            case 1:
                ShowStepTwo();
                break;
            case 2:
                doneMark.HideMark();
                StartCoroutine(Utils.CycleColor(textDescription, Color.white, Define.WHITE_TRANSPARENT, ALPHA_DURATION));
                StartCoroutine(Utils.CycleColor(textPageNumber, Color.white, Define.WHITE_TRANSPARENT, ALPHA_DURATION));
                StopCoroutine("DelayShow");
                sideText.SetActive(false);
                // The text fades out and the side hint is hidden (a pending show is stopped) before
                // the left-rotate animation plays.
                videoPlayerController.Play(LEFT_ROTATE_HANDLE, false);
                break;
            case 3:
                videoPlayerController.Play(ROTATE_DOWN_HANDLE, false);
                break;
            default:
                break;
        }
    }
}
