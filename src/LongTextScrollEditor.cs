using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 单行滚动显示超出画面长度的文本。非换行文本
/// </summary>
public class LongTextScrollEditor : MonoBehaviour, IPointerEnterHandler
{

    /// <summary>
    /// 文本移动的持续时间，单位-秒s
    /// </summary>
    private const float PAGE_MOVE_TIME = 1.1f;

    /// <summary>
    /// 回退时间，单位-秒
    /// </summary>
    private const float RETRACT_TIME = 0.05f;
    /// <summary>
    /// Cached in Start; the scroll coroutine itself moves the text through mTextManager, not
    /// through this rect.
    /// </summary>
    private RectTransform mTextRect;

    /// <summary>
    /// 对文本进行管理
    /// </summary>
    [SerializeField]
    private LongTextManager mTextManager;

    /// <summary>
    /// 滚动速度
    /// </summary>
    [SerializeField]
    private float MoveSpeed;

    void Start()
    {
        mTextRect = this.transform.gameObject.GetComponent<RectTransform>();
    }

    /// <summary>
    /// 单行滚动显示超出画面长度的文本 
    /// </summary>
    IEnumerator ScrollTextCoroutine()
    {
        float currentTime = 0;
        Vector3 originTextPosition = mTextManager.GetTextInitPosition();
        float textWidth = mTextManager.GetTextWidth();

        // currentTime is reset to 0 before it can pass PAGE_MOVE_TIME, so this loop never ends on
        // its own; a pointer enter stops it before starting it again.
        while (currentTime <= PAGE_MOVE_TIME)
        {
            currentTime += MoveSpeed * Time.deltaTime;
            // Offset is a fraction of the text width: with MoveSpeed 1 and currentTime 0.5, the
            // text sits half its width left of its start.
            float newPositionX = -currentTime * textWidth;

            Vector3 distance = new Vector3(newPositionX, 0, 0);
            mTextManager.SetTextPosition(originTextPosition + distance);
            // Once past 1.05 the text jumps back to its start and the scroll repeats.
            if (currentTime > (PAGE_MOVE_TIME - RETRACT_TIME))
            {
                currentTime = 0;
            }

            yield return null;
        }
    }

    /// <summary>
    /// 鼠标滑过 启动滚动
    /// </summary>
    /// <param name="eventData"> 唤起事件的数据</param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        StopAllCoroutines();
        StartCoroutine(ScrollTextCoroutine());
    }
}
