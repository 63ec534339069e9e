// Stands in for the headset's VR SDK (HVRCORE): the head's cameras. The SDK's camera rig is a GameObject
// "HVRCamera" (the centre camera) with the children "Left Camera" and "Right Camera", each with a Camera.
// It is made the first time the SDK is used and made again once destroyed (as by a scene reset); the
// centre's rotation is the head's (StandIn.Headset.HeadRotation).
using StandIn;
using UnityEngine;

namespace HVRCORE
{
    public static class HVRLayoutCore
    {
        private const string RIG_NAME = "HVRCamera";
        private const string LEFT_NAME = "Left Camera";
        private const string RIGHT_NAME = "Right Camera";

        private static GameObject sRig;
        private static Transform sLeft;
        private static Transform sRight;

        /// <summary>The centre camera, whose rotation is the head's.</summary>
        public static Transform m_CamCtrObj
        {
            get
            {
                EnsureCameras();
                return sRig.transform;
            }
        }

        public static Transform m_LeftCamObj
        {
            get
            {
                EnsureCameras();
                return sLeft;
            }
        }

        public static Transform m_RightCamObj
        {
            get
            {
                EnsureCameras();
                return sRight;
            }
        }

        /// <summary>Keeps the offsets in Headset.ControllerOffset, Headset.CameraOffset and Headset.OffsetFlag.</summary>
        public static void SetControllerAndCameraOffset(Vector3 controllerOffset, Vector3 cameraOffset, bool flag)
        {
            EnsureCameras();
            Headset.ControllerOffset = controllerOffset;
            Headset.CameraOffset = cameraOffset;
            Headset.OffsetFlag = flag;
        }

        /// <summary>Makes the camera rig if it does not exist (or no longer does), turned to the head's rotation.</summary>
        internal static void EnsureCameras()
        {
            if (sRig != null && sLeft != null && sRight != null)
            {
                return;
            }
            if (sRig != null)
            {
                // An eye was destroyed on its own: the whole rig is made again.
                Object.Destroy(sRig);
            }
            sRig = new GameObject(RIG_NAME);
            sRig.AddComponent<Camera>();
            sLeft = MakeEye(LEFT_NAME);
            sRight = MakeEye(RIGHT_NAME);
            sRig.transform.rotation = Headset.HeadRotation;
        }

        /// <summary>Turns the rig, if it exists, to the head's rotation.</summary>
        internal static void ApplyHeadRotation()
        {
            if (sRig != null)
            {
                sRig.transform.rotation = Headset.HeadRotation;
            }
        }

        private static Transform MakeEye(string name)
        {
            GameObject eye = new GameObject(name);
            eye.AddComponent<Camera>();
            eye.transform.SetParent(sRig.transform);
            return eye.transform;
        }
    }
}
