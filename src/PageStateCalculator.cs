using UnityEngine;

/// <summary>
/// Load page state calculator
/// </summary>
public class PageStateCalculator
{
    private const string TAG = "Lib_PageStateCalculator";

    private const int CARD_NUM_PER_PAGE = 16;
   
    private PageStateCalculator()
    {        
    }

    /// <summary>
    /// Get the total page number of all card list, range >= 0
    /// </summary>
    /// <param name="totalCardNum">
    /// Total card num, range >= 0
    /// </param>
    public static int GetTotalPageNumOfCards(int totalCardNum)
    {
        if (totalCardNum <= 0)
        {
            return 0;
        }

        // Ceiling division gives the page count. For example, 33 cards give (33 - 1) / 16 + 1 = 3
        // pages, and 32 cards give 2.
        return (totalCardNum - 1) / CARD_NUM_PER_PAGE + 1;
    }

    /// <summary>
    /// Get the card numbers of current page
    /// </summary>
    /// <param name="currentPageId">
    /// Local pageid
    /// </param>
    /// <param name="totalCardNum">
    /// Total card number
    /// </param>
    public static int GetCardNumOfPage(int currentPageId, int totalCardNum)
    {
        int totalPage = GetTotalPageNumOfCards(totalCardNum);
        if (!CheckCurrentPage(currentPageId, totalPage))
        {
            return 0;
        }

        // Page ids are 1-based, so the last page's id equals the total page count.
        if (currentPageId == totalPage)
        {
            // Only the last page can be partial. For example, page 3 of 33 cards holds 33 - 2 * 16
            // = 1 card.
            return totalCardNum - (currentPageId - ValueDefinition.VALUE_ONE) * CARD_NUM_PER_PAGE;
        }

        return CARD_NUM_PER_PAGE;
    }

    /// <summary>
    /// Get the start card index of current page
    /// </summary>
    /// <param name="currentPageId">
    /// Local pageid
    /// </param>
    public static int GetCardGlobalStartIndex(int currentPageId)
    {
        if (currentPageId <= 0)
        {
            return 0;
        }

        // Page 1 starts at global index 0 and page 2 at index 16; zero or negative ids also map to
        // 0.
        return (currentPageId - ValueDefinition.VALUE_ONE) * CARD_NUM_PER_PAGE;
    }

    /// <summary>
    /// Has previous page or not
    /// </summary>
    /// <param name="currentPageId">
    /// Local pageid
    /// </param>
    public static bool HasPreviousPage(int currentPageId)
    {
        return currentPageId > 1;
    }

    /// <summary>
    /// Has next page or not
    /// </summary>
    /// <param name="currentPageId">
    /// Local pageid
    /// </param>
    /// <param name="totalPageNum">
    /// Total page number
    /// </param>
    public static bool HasNextPage(int currentPageId, int totalPageNum)
    {
        if (!CheckCurrentPage(currentPageId, totalPageNum))
        {
            return false;
        }

        return currentPageId < totalPageNum;
    }

    /// <summary>
    /// Check current page
    /// </summary>
    /// <param name="currentPageId">current page to load</param>
    /// <param name="totalPageNum"> total page number </param>
    private static bool CheckCurrentPage(int currentPageId, int totalPageNum)
    {
        // Page ids outside 1 to totalPageNum, or an empty list, give no cards and no next page.
        if (currentPageId <= 0 || totalPageNum <= 0 || currentPageId > totalPageNum)
        {
            return false;
        }

        return true;
    }
}
