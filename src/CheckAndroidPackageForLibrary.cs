using UnityEngine;

public class CheckAndroidPackageForLibrary : MonoBehaviour {
	private const string TAG = "HwVrLauncherX_CheckPackageFromAndroid";
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Rebuilds library panels on resume so installs and uninstalls made elsewhere show up.
    /// </summary>
    void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            return;
        }
        // Unity's bool conversion also skips a destroyed controller.
        if (LibraryCanvasController.Instance) {
            LibraryCanvasController.Instance.InitLibraryPanels();
        }        
    }
}
