/*
 * Writes the "current/max" page label and records the current 0-based page in WalleXData's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pager : MonoBehaviour
{
    private const string DIVIDER = @"/";
    private const int MAX_PAGE = 6;
	private const int PAGE_THREE_MAX_STEP = 14;

    private Text pagerText;

	/// <summary>
	/// Maps a step on the later pages to the page number shown. Example: step 8 shows 6/6 and
	/// stores 5. Any step of 14 or more is clamped to index 13 and shows 5.
	/// </summary>
	private int[] pageThreeStepMap = { 3, 3, 3, 3, 4, 4, 5, 5, 6, 5, 5, 6, 6, 5 };

    private void Awake()
    {
        pagerText = GetComponent<Text>();
    }

    private void Update()
    {
    }

    /// <summary>
    /// 设置页码显示 
    /// </summary>
    public void SetPager(int current, int max)
    {
        pagerText.text = current + DIVIDER + max;
    }

    public void ShowStep(int page, int step)
    {
        // Pages 0 and 1 appear as 1 and 2 of 6. Whatever step is passed is ignored for them.
        if (page < 2)
        {
            SetPager(page + 1, MAX_PAGE);
            WalleXData.GetInstance().mCurrentState.OobePage = page;
        }
        else
        {
			int stepIndex = Mathf.Clamp(step, 0, PAGE_THREE_MAX_STEP - 1);
            SetPager(pageThreeStepMap[stepIndex], MAX_PAGE);
            WalleXData.GetInstance().mCurrentState.OobePage = pageThreeStepMap[stepIndex] - 1;
        }
    }
}
