/*
 * Shows one page dot per page as children of this transform and highlights the current page's dot.
 * All dots are rebuilt only when the page count changes; otherwise the existing children are
 * recoloured. With a single page no dots are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryDockBarController : MonoBehaviour
{
    private static LibraryDockBarController instance;
    [SerializeField]
    private GameObject dot;

    private int totalNumber;
    public static LibraryDockBarController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Starting at 1 matches the no-dots state, so a first SetBar call with one page triggers
        // no rebuild.
        totalNumber = 1;
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetBar(int totalNumber, int currentPage)
    {
        // Clamping to the last dot keeps one dot highlighted even for an index past the last page.
        currentPage = Mathf.Clamp(currentPage, 0, totalNumber - 1);
        bool needReset = this.totalNumber == totalNumber ? false : true;
        this.totalNumber = totalNumber;
        RefreshUI(needReset, currentPage);
    }

    private void RefreshUI(bool needReset, int currentPage)
    {
        if (needReset)
        {
            // childCount is read once, and child 0 is destroyed each time, because
            // DestroyImmediate removes it at once and shifts the later indices.
            int oldChildCount = transform.childCount;
            for (int i = 0; i < oldChildCount; i++)
            {
                DestroyImmediate(transform.GetChild(0).gameObject);
            }
            if (totalNumber == 1)
            {
                return;
            }
            for (int i = 0; i < totalNumber; i++)
            {
                GameObject newPanel = Instantiate(dot);
                newPanel.transform.SetParent(transform);
                Vector3 panelPosition = newPanel.transform.GetComponent<RectTransform>().anchoredPosition3D;
                // After reparenting, depth and scale are reset so the dot lies flat in the bar at
                // unit size.
                panelPosition.z = 0f; 
                newPanel.transform.GetComponent<RectTransform>().anchoredPosition3D = panelPosition;
                newPanel.transform.GetComponent<RectTransform>().localScale = Vector3.one;
                if (i == currentPage)
                {
                    newPanel.GetComponent<LibraryDockController>().SetHighlightColor();
                }
                else
                {
                    newPanel.GetComponent<LibraryDockController>().SetNormal();
                }
            }
        }
        else
        {
            // With fewer than two pages there are no dots, so there is nothing to recolour and
            // GetChild is never reached.
            if (totalNumber < 2)
            {
                return;
            }
            for (int i = 0; i < totalNumber; i++)
            {
                LibraryDockController controller = transform.GetChild(i).GetComponent<LibraryDockController>();
                if (i == currentPage)
                {
                    controller.SetHighlightColor();
                }
                else
                {
                    controller.SetNormal();
                }
            }
        }
    }
}
