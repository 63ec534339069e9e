using UnityEngine;
using HVRCORE;

public class CameraPosition : MonoBehaviour {

	[SerializeField]
	private Transform mHandTr = null;

	private Vector3 mLeftHandPos = new Vector3(-0.25f, -0.8f, 0.3f);
	private Vector3 mRightHandPos = new Vector3(0.25f, -0.8f, 0.3f);

	private Posture mPosture = new Posture ();


	void Awake () {
	}
	// Use this for initialization
	void Start () {
		Camera camera = transform.GetComponent<Camera>();
		// -1 sets every bit, so all layers are drawn before the two UI layers are removed.
		camera.cullingMask = -1;
		// NameToLayer returns -1 for an unknown name, and shifting by -1 clears bit 31 instead of
		// the intended layer.
		camera.cullingMask &= ~(1 << LayerMask.NameToLayer("HVRUILayer"));
		camera.cullingMask &= ~(1 << LayerMask.NameToLayer ("HVRVolumeUILayer"));
	}
	
	// Update is called once per frame
	void Update () {
		// Position is fixed in the parent's space by the hand setting and is re-read every frame,
		// so switching hands applies at once.
		transform.localPosition = WalleXData.GetInstance ().IsLeftHandOn ? mLeftHandPos : mRightHandPos;

		// Only the rotation of the first controller is applied; its position is ignored. With no
		// controller handle the rotation is left as it is.
		IController controller = HVRControllerWrapper.GetFirstController ();
		if (controller != null) {
			controller.GetPosture (ref mPosture);
			transform.rotation = mPosture.rotation;
		}

	}
}
