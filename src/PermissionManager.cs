/*
 * Chooses between the permission request panel and the review panel using the request type
 * reported by ConnectAndroid. Both panels are hidden while the confirmable toast is showing. Awake
 * reads the type once and picks a panel, and Update re-picks every frame, so a panel appears as
 * soon as the toast closes. Start shows the controller, fades in and sets a black background.
 */
using UnityEngine;
using UnityEngine.UI;

public class PermissionManager : MonoBehaviour {
    [SerializeField]
    private Transform PermissionPanel;

    [SerializeField]
    private Transform ReviewPanel;

    private string TAG = "PermissionManager";
    private const int PERMISSION_TYPE_REQUEST = 0;
    private const int PERMISSION_TYPE_REVIEW = 1;

    private int mPermissionRequestType;

    private void Awake() {
        // Read only once. A type other than 0 or 1 leaves both panels hidden permanently.
        mPermissionRequestType = ConnectAndroid.GetPermissionRequestType();
        PickAndDisplayPanel();
    }

    private void PickAndDisplayPanel() {
        //do not display the permission prompt when the confirmable-toast is displaying.
        bool isToastDisplaying = ConfirmableToast.Instance.IsShowing();
        PermissionPanel.gameObject.SetActive(mPermissionRequestType == PERMISSION_TYPE_REQUEST && !isToastDisplaying);
        ReviewPanel.gameObject.SetActive(mPermissionRequestType == PERMISSION_TYPE_REVIEW && !isToastDisplaying);
    }

    // Start is called before the first frame update
    void Start() {
        Controller3Dof.Instance.ShowController(true);
        VRLog.i("FadingController", "PermissionManager Start");
        FadingController.Instance.FadeIn(0.5f);
        EnviromentController.Instance.SetBlackBg();
    }

    public void Update() {
        PickAndDisplayPanel();
    }
}
