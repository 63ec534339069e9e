/*
 * Runs a debug text panel. Each Show method appends one line to a shared StringBuilder and then
 * pushes the whole buffer into a UI Text. Passing needClear resets the buffer to its header line
 * before appending. Awake must run before any Show call, because it creates the buffer and finds
 * the Text component.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runtime info manager which is only used for UI debug
/// </summary>
public class RuntimeInfoManager : MonoBehaviour
{
    private const string TAG = "Lib_RuntimeInfoManager";

    private const string NEW_LINE = "\n";

    private const string RUNTIME_INFO_DEFAULT = "Runtime info :";

    private Text mRuntimeInfoText;

    private StringBuilder mRuntimeInfoContent;

    private void Awake()
    {
        // Awake hides the panel at startup but keeps running, so the Text reference and buffer
        // exist even while hidden.
        transform.gameObject.SetActive(false);
        mRuntimeInfoText = transform.Find("RuntimeInfoText").GetComponent<Text>();
        // This creates the buffer. A Show call made before Awake would find it null.
        ClearRuntimeInfo();
    }

    /// <summary>
    /// Show simple info
    /// </summary>
    public void ShowSimpleInfo(string info, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        // A null info adds nothing, but a requested clear has already happened by this point.
        if (info != null)
        {
            mRuntimeInfoContent.Append(info).Append(NEW_LINE);
            ShowInfo();
        }
    }

    /// <summary>
    /// Show turn page info
    /// </summary>
    public void ShowTurnPageInfo(int currentPage, int pageToTurn, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        // For example, ShowTurnPageInfo(2, 3) appends "Turn page from 2 to 3".
        mRuntimeInfoContent.Append("Turn page from ").Append(currentPage).Append(" to ").Append(pageToTurn).Append(NEW_LINE);
        ShowInfo();
    }

    /// <summary>
    /// Show page to show info
    /// </summary>
    public void ShowPageToLoadInfo(int totalCardNum, int pageIdToLoad, int cardNumToLoad, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        mRuntimeInfoContent.Append("Total card num : ").Append(totalCardNum).Append(", show ").Append(cardNumToLoad).Append(" cards of page ").Append(pageIdToLoad).Append(NEW_LINE);
        ShowInfo();
    }

    /// <summary>
    /// Show load page info
    /// </summary>
    public void ShowLoadPageInfo(int pageIdToLoad, int startLoadIndex, int endLoadIndex, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        // For example, page 2 gives "Show page 2, cards index : 16 ~ 31" when the caller passes
        // those indices.
        mRuntimeInfoContent.Append("Show page ").Append(pageIdToLoad).Append(", cards index : ").Append(startLoadIndex).Append(" ~ ").Append(endLoadIndex).Append(NEW_LINE);
        ShowInfo();
    }

    /// <summary>
    /// Show release page info
    /// </summary>
    public void ShowReleasePageInfo(int pageIdToRelease, int startReleaseIndex, int endReleaseIndex, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        mRuntimeInfoContent.Append("Release cards of page ").Append(pageIdToRelease).Append(", cards index : ").Append(startReleaseIndex).Append(" ~ ").Append(endReleaseIndex).Append(NEW_LINE);
        ShowInfo();
    }

    /// <summary>
    /// Show precache page info
    /// </summary>
    public void ShowPrecachePageInfo(int pageIdToPrecache, int startPrecacheIndex, int endPrecacheIndex, bool needClear = false)
    {
        if (needClear)
        {
            ClearRuntimeInfo();
        }

        mRuntimeInfoContent.Append("Precache page ").Append(pageIdToPrecache).Append(", cards index : ").Append(startPrecacheIndex).Append(" ~ ").Append(endPrecacheIndex).Append(NEW_LINE);
        ShowInfo();
    }

    private void ClearRuntimeInfo()
    {
        // This replaces the builder instead of emptying it, so the content restarts as "Runtime
        // info :" followed by a newline.
        mRuntimeInfoContent = new StringBuilder(RUNTIME_INFO_DEFAULT).Append(NEW_LINE);
        ShowInfo();
    }

    private void ShowInfo()
    {
        string tipToShow = mRuntimeInfoContent.ToString();
        // The Text shows every line appended since the last clear, rewritten in full on each call.
        mRuntimeInfoText.text = tipToShow;
    }
}
