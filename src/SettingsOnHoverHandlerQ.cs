/*
 * Base hover behaviour for settings buttons. Entering sets the scale Animator's "isHovered" bool
 * and plays the hover sound, exiting clears it, and the down, up and click hooks are empty
 * virtuals for subclasses. The label is only written when a child named "Text" was found at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 设置界面组件悬浮响应。
/// </summary>
public class SettingsOnHoverHandlerQ : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

    private static int IS_HOVERED = Animator.StringToHash("isHovered");

    private const string TAG = "SettingsOnHoverHandlerQ";

    // 设置界面按钮悬浮时，文字内容。
    [SerializeField]
    protected Transform settingsTextTr;

    [SerializeField]
    private Animator btnScale;

    //设置悬浮到上面显示的文字内容
    public string mContent;

    private Text mSettingsText;

    public virtual void Start() {
        //nolo中有一些按钮没有文字，会出现空指针的错误
        if(settingsTextTr.Find("Text")) {
            // When the child is absent mSettingsText stays null, and the null checks below skip
            // every text write.
            mSettingsText = settingsTextTr.Find("Text").GetComponent<Text>();
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData) {
        btnScale.SetBool(IS_HOVERED, true);
        //手柄放大镜上面内容由按钮控制
        if(Application.platform == RuntimePlatform.WindowsEditor) {
            if(mSettingsText) {
                mSettingsText.text = mContent;
            }
        }
        Controller3Dof.Instance.PlayHoverSound();
    }

    public virtual void OnPointerExit(PointerEventData eventData) {
        btnScale.SetBool(IS_HOVERED, false);
    }

    public virtual void OnPointerDown(PointerEventData eventData) {
        
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
        
    }

    public virtual void OnPointerClick(PointerEventData eventData) {
        
    }

    public void SetStringContent(string content) {
        // mContent is stored even without a label, so a later editor hover still shows it.
        mContent = content;
        if(mSettingsText) {
            mSettingsText.text = content;
        }
    }
}
