using UnityEngine;

/// <summary>
/// Polls the Bluetooth state and shows it as enabled or disabled.
/// </summary>
public class BlueToothController : UIBaseController {

    // Use this for initialization
    public override void Start() {
        base.Start();

        // update every 5s
        InvokeRepeating("UpdateBluetoothState", 0, Define.UPDATE_TIME);
    }

    public void OnDestroy() {
        CancelInvoke();
    }

    #region Backend method
    private void UpdateBluetoothState() {
        int state = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_BLUETOOTH, 0);
        Debug.Log("Bluetooth state update: " + state);

        SetBluetoothState(state);
    }
    #endregion

    #region Publi method
    /// <summary>
    /// Sets the bluetooth state. 1 in on and 0 is off
    /// </summary>
    /// <param name="state">State.</param>
    public void SetBluetoothState(int state) {
        // Any value other than 1, including error codes, shows as disabled.
        mState = (state == 1) ? UIElementState.ON : UIElementState.OFF;
        RefreshUI();
    }
    #endregion
}
