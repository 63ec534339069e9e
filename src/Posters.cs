/*
 * Slides a row of poster cards left or right one card at a time and tracks which card is selected.
 * Swipe starts a named coroutine that animates the row's local x over CARD_MOVE_TIME along a
 * standard curve. Poster children write the selection back, and Update moves a highlight frame
 * over the selected card or hides it when nothing is selected.
 */
using System.Collections;
using UnityEngine;

public class Posters : MonoBehaviour
{
    [SerializeField]
    private Poster[] posters;

    private const float CARD_DISTANCE = 264;
    private const float CARD_MOVE_TIME = 0.6f;
    private const int MAX_CARD_COUNT = 5;

    private bool isMoving;
    /// <summary>
    /// Position of the row, kept between 1 and 3 by TurnCoroutine; starts at 2.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Index of the selected card, or -1 for none; the frame is shown only when it is 0 or above.
    /// </summary>
    private int selectedIndex;

    public int SelectedIndex { get => selectedIndex; set => selectedIndex = value; }

    private Transform frameTransform;
    private Vector3 framePosition;
    /// <summary>
    /// The coroutine is started by name so StopCoroutine can stop it by the same name in
    /// ResetOnEnd.
    /// </summary>
    private const string TURN_COROUTINE_NAME = "TurnCoroutine";

    void Start()
    {
        currentIndex = 2;
        selectedIndex = -1;
        this.frameTransform = transform.Find("PosterFrame").transform;
        this.framePosition = frameTransform.localPosition;
        frameTransform.gameObject.SetActive(false);
    }

    private void Update()
    {
        UpdateFramePosition();
    }

    public void ResetOnEnd()
    {
        // Only acts when the row has been moved off the start position; at position 2 nothing,
        // including the selection, is reset.
        if (currentIndex == 3 || currentIndex == 1)
        {
            StopCoroutine(TURN_COROUTINE_NAME);
            isMoving = false;
            currentIndex = 2;
            selectedIndex = -1;
            transform.localPosition = Vector3.zero;
            // Recolours at once so the alphas match the restored row position without waiting for
            // each card's Update.
            foreach (Poster poster in posters)
                poster.UpdateColor();
        }
    }

    private void UpdateFramePosition()
    {
        frameTransform.gameObject.SetActive(selectedIndex >= 0);
        // The frame offset is CARD_DISTANCE times (selectedIndex − 3) from its start position,
        // e.g. index 3 gives 0 and index 1 gives −528.
        frameTransform.localPosition = framePosition + new Vector3(CARD_DISTANCE * (selectedIndex - 2 - 1), 0, 0);
    }

    public void Swipe(bool isLeft)
    {
        if (!isMoving)
        {
            // Any swipe attempt clears the selection, even one that then stops at the edge of the
            // range.
            selectedIndex = -1;
            StartCoroutine(TURN_COROUTINE_NAME, isLeft);
        }
    }

    private IEnumerator TurnCoroutine(bool isLeft)
    {
        // Stops at the row ends, position 1 going left or 3 going right, before isMoving is set,
        // so a blocked swipe leaves the row free to move again.
        if ((isLeft && currentIndex <= 1) || (!isLeft && currentIndex >= 3)) yield break;
        currentIndex += isLeft ? -1 : 1;
        isMoving = true;
        float currentTime = 0;
        Vector3 originPosition = transform.localPosition;
        while (currentTime < CARD_MOVE_TIME)
        {
            currentTime += Time.deltaTime;
            // The curve value scaled by CARD_DISTANCE is the distance travelled so far, measured
            // from the position captured when the swipe started.
            float newX = InterpolatorUtils.getValueOfStandardCurve(currentTime / CARD_MOVE_TIME) * CARD_DISTANCE;
            // Left swipes move the row toward negative x, right swipes toward positive x.
            transform.localPosition = originPosition + new Vector3(newX, 0, 0) * (isLeft ? -1 : 1);
            yield return null;
        }
        isMoving = false;
    }

    public void UpdateSelectedCard(int index)
    {
        selectedIndex = index;
    }

    public int ReturnSelectedCard(int index)
    {
        // Stores the index and returns the assigned value.
        return selectedIndex = index;
    }

    public bool IsCardSelected()
    {
        return selectedIndex >= 0;
    }
}
