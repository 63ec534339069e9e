/*
 * Shows a wifi status icon. It polls the Android side for the signal level at Define.UPDATE_TIME
 * intervals, sets the base state to OFF for a level of -1 and ON otherwise, and chooses the sprite
 * by level.
 */
using UnityEngine;
using UnityEngine.UI;

public class WifiController : UIBaseController
{
    [SerializeField]
    private Sprite[] wifiOnSprites;
    [SerializeField]
    private Sprite wifiOffSprite;

    private int mWifiStrength = -1;

    public override void Start()
    {
        base.Start();
        // At this point mWifiStrength is still -1 and mState is HIDDEN, so the first paint uses
        // the off sprite and the transparent color.
        RefreshUI();
        InvokeRepeating("UpdateWifiSignalLevel", 0.0f, Define.UPDATE_TIME);
    }

    public void OnDestroy()
    {
        Debug.Log("WifiController OnDestroy.");
        CancelInvoke();
    }

    private void UpdateWifiSignalLevel()
    {
        int wifiSignalLevel = ConnectAndroid.RequestSettingsScene(ConnectAndroid.EVT_GET_WIFI, 0);
        SetWifiSignal(wifiSignalLevel);
    }

    public void SetWifiSignal(int strength)
    {
        Debug.Log("wifi signal level: " + strength);
        // -1 is the only value treated as wifi off; every other value counts as on.
        mState = (strength == -1) ? UIElementState.OFF : UIElementState.ON;
        mWifiStrength = strength;
        RefreshUI();
    }

    public override void RefreshUI()
    {
        // The base call sets the color from mState, and the sprite is then chosen by strength.
        base.RefreshUI();
        if (mWifiStrength == -1)
        {
            mImage.sprite = wifiOffSprite;
        }
        else
        {
            // Levels other than -1 index wifiOnSprites directly, so they must lie between 0 and
            // its length minus 1. A level of 2, for example, picks the third sprite.
            mImage.sprite = wifiOnSprites[mWifiStrength];
        }
    }
}
