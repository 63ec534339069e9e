using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 统一进行文字的 font 配置, 贴文字组件
/// </summary>
public class OverallTextFontToolkit : MonoBehaviour
{
    private Text mText;

    void Start()
    {
        mText = transform.GetComponent<Text>();
        // Every Text carrying this component takes the one shared font from WalleXData.
        mText.font = WalleXData.GetInstance().GetFontResources();
    }
}
