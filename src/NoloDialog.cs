/*
 * Fills a two-button dialog's message and button labels from Android string resources, passing the
 * app name from WalleXData as the message's format argument.
 */
using UnityEngine;
using UnityEngine.UI;

//安全模式弹出框
public class NoloDialog : MonoBehaviour {

    [SerializeField]
    private Text content;

    [SerializeField]
    private Text agreeText;

    [SerializeField]
    private Text disagreeText;

    [SerializeField]
    private RectTransform rectTransform;

    private const string TAG = "NoloDialog";
    private const float LAYOUT_SPACE_HEIGHT = 110f;

    // Use this for initialization
    void Start () {
        content.text = ConnectAndroid.GetStringByName(TAG, "toast_access_usb", WalleXData.GetInstance().GetNoloAppName(), true);
        agreeText.text = ConnectAndroid.GetStringByName(TAG, "toast_access_usb_allow", true);
        disagreeText.text = ConnectAndroid.GetStringByName(TAG, "toast_access_usb_cancel", true);
    }

    // Update is called once per frame
    void Update () {
    }

    private void ResetSize() {
        float width = GetComponent<RectTransform>().sizeDelta.x;
        // Height grows with the wrapped message plus fixed spacing for the rest of the layout; for
        // example, a preferred height of 200 gives 310, while width is taken from this object's
        // own RectTransform.
        float height = content.preferredHeight + LAYOUT_SPACE_HEIGHT;
        rectTransform.sizeDelta = new Vector2(width, height);
    }
}
