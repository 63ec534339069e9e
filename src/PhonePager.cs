/*
 * Shows the "current/total" text of the setup guide pager and records the shown page in the shared
 * WalleX state. Pages 0 and 1 map directly to positions; later pages derive the position from the
 * step.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhonePager : MonoBehaviour
{
    private Text pagerText;
    private const string DIVIDER = "/";
    private const int MAX_PAGE = 6;
    private const int PAGE_THREE_MAX_STEP = 7;

    /// <summary>
    /// Maps a clamped step to its displayed position; the clamp in ShowStep keeps the index within
    /// these seven entries.
    /// </summary>
    private int[] pageThreeStepMap = { 1, 2, 3, 4, 5, 6, 7 };

    private void Awake()
    {
        pagerText = GetComponent<Text>();
    }

    public void SetPager(int current, int max)
    {
        pagerText.text = current + DIVIDER + max;
    }

    public void ShowStep(int page, int step)
    {
        // Pages 0 and 1 show as "1/6" and "2/6", and the page index itself is stored.
        if (page < 2)
        {
            SetPager(page + 1, MAX_PAGE);
            WalleXData.GetInstance().mCurrentState.OobePage = page;
        }
        else
        {
            // For later pages the step picks the position, for example step 3 gives entry 4, text
            // "4/6" and stored OobePage 3; steps above 6 use the last entry.
            int stepIndex = Mathf.Clamp(step, 0, MAX_PAGE);
            SetPager(pageThreeStepMap[stepIndex], MAX_PAGE);
            WalleXData.GetInstance().mCurrentState.OobePage = pageThreeStepMap[stepIndex] - 1;
        }
    }
}
