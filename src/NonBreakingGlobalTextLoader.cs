/*
 * At start, replaces the attached Text with the localized string that ConnectAndroid returns for
 * textKey. In the Windows editor the text keeps its authored content.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 启动读取不继续分割
/// </summary>
public class NonBreakingGlobalTextLoader : MonoBehaviour
{
    /// <summary>
    /// TAG
    /// </summary>
    private const string TAG = "NonBreakingGlobalTextLoader";

    /// <summary>
    /// 需要加载的文本的 Key
    /// </summary>
    [SerializeField]
    private string textKey;

    void Start()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            this.transform.GetComponent<Text>().text = ConnectAndroid.GetStringByName(
                "NonBreakingGlobalTextLoader Start() " + textKey, textKey, false);
        }
    }
}
