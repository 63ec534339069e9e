/*
 * Shows the do-not-disturb icon. Awake sets it from the cached WalleXData flag, and then Start, on
 * Android only, replaces that with the live settings query.
 */
using UnityEngine;
using UnityEngine.UI;

public class DontDisturbControllerQ : MonoBehaviour
    {
        private const string TAG = "DontDisturbControllerQ";

        private Image mDontDisturbImage;

        private void Awake()
        {
            mDontDisturbImage = GetComponent<Image>();
            VRLog.i(TAG, TAG + WalleXData.GetInstance().DontDisturbMode);
            mDontDisturbImage.enabled = WalleXData.GetInstance().DontDisturbMode;
        }

        private void Start()
        {
            GetDisturbMode();
        }

        private void GetDisturbMode()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                int isDndEnable = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_NO_DISTURB, 0);
                if (isDndEnable == -1)
                {
                    VRLog.w(TAG, "request disturb mode failed, get " + isDndEnable);
                }
                // Only a reply of 1 shows the icon, so both the failure value -1 and 0 hide it.
                mDontDisturbImage.enabled = isDndEnable == 1;
            }
        }
    }
