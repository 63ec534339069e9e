using HVRCORE;
using UnityEngine;
using UnityEngine.UI;

public class GlobalTextLoader : MonoBehaviour
{
    // TAG for Log print
    private const string TAG = "GlobalTextLoader";
    // Text Content saved in the string
    [SerializeField]
    private string textKey;

    void Start()
    {
        // In the Windows editor the text keeps its text from the scene.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            // The first argument is a label for the log; the string is looked up by textKey.
            transform.GetComponent<Text>().text = ConnectAndroid.GetStringByName("GlobalTextLoader Start() " + textKey, textKey, true);
        }
    }
}
