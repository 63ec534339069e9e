/*
 * Shows the open source license text by loading a TextAsset from Resources into the Text on this
 * object once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开源协议页面。
/// </summary>
public class OpenSourceTextManager : MonoBehaviour {

    private Text TextView;

    private void Awake() {
        TextView = transform.GetComponent<Text>();
    }

    private void Start() {
        TextView.text = LoadAndReadFile("Text/OpenSource");
    }

    private string LoadAndReadFile(string path) {
        TextAsset ta = Resources.Load<TextAsset>(path);
        // A missing asset yields an empty string instead of an exception.
        return ta != null ? ta.text : string.Empty;
    }
}
