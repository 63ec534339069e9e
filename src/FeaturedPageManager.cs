/*
 * Holds the carousel page number, which cycles through 0, 1 and 2 and starts at 1, and forwards
 * each swipe to the carousel pieces. A left swipe steps the number up and a right swipe steps it
 * down, both wrapping, before each CarouselController is triggered.
 */
using UnityEngine;

public class FeaturedPageManager : MonoBehaviour
{
    private const string TAG = "FeaturedPageManager";

    private const int PAGE_NUMBER_INITIALISE = 1;

    private static FeaturedPageManager sInstance;

    private int mPageNumber = PAGE_NUMBER_INITIALISE;

    private CarouselController[] mFeaturedPanelsClasses = { };

    public static FeaturedPageManager GetInstance()
    {
        // Created lazily on the first call and shared from then on.
        return sInstance ?? (sInstance = new FeaturedPageManager());
    }

    public void SetPageNumberDirectly(int pageNumber)
    {
        mPageNumber = pageNumber;
    }

    public void SetPageNumberBySwipe(bool isSwipeRight, Transform[] carouselPanels)
    {
        if (!isSwipeRight)
        {
            // Left swipe: 0 goes to 1, 1 goes to 2, and 2 wraps to 0.
            mPageNumber = (mPageNumber + 1) >= 3 ? 0 : mPageNumber + 1;
        }
        else
        {
            // Right swipe: 2 goes to 1, 1 goes to 0, and 0 wraps to 2.
            mPageNumber = (mPageNumber - 1) <= -1 ? 2 : mPageNumber - 1;
        }
        VRLog.i(TAG, "New page number after swiped : " + mPageNumber);
        TriggerCarouselByPageNumber(isSwipeRight, carouselPanels);
    }

    public int GetPageNumber()
    {
        return mPageNumber;
    }

    public void ResetPageNumber()
    {
        SetPageNumberDirectly(PAGE_NUMBER_INITIALISE);
    }

    private void TriggerCarouselByPageNumber(bool isSwipeRight, Transform[] carouselPanels)
    {
        for (int i = 0; i < HomeConstants.FEATURED_CARD_MAX_HALLIDAY; ++i)
        {
            Transform trigger = carouselPanels[i];
            CarouselController triggerController = trigger == null ? null : trigger.GetComponent<CarouselController>();
            // Stops at the first missing transform or controller; pieces before it have already
            // been triggered, and later ones are not.
            if (trigger == null || triggerController == null)
            {
                VRLog.w(TAG, "Can not find component, returns");
                return;
            }
            triggerController.TriggerCarouselByPageNumber(isSwipeRight);
        }
    }
}
