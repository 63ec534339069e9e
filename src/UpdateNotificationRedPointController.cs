/*
 * Works out at start which packages have updates and lights a red dot. If the service supports a
 * dynamic list, entries are read line by line from the WalleXData setting DB and each one goes to
 * PackagesCheckedOneByOne. Otherwise stored update properties are cleared and ConnectAndroid is
 * asked to check every updated package with the server. PackagesCheckedOneByOne stores the entry,
 * saves an alpha of 1 in PlayerPrefs and, when WalleXData allows, copies that alpha onto the dot
 * image. Nothing here sets the alpha back to zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpdateNotificationRedPointController : MonoBehaviour
{
    private const string TAG = "UpdateNotificationRedPointController";
    //float : 0 -> transparent; 1 -> red
    private const float RED_POINT_COLOR = 1.0f;
    private bool mNotificationSwitch = true;

    private Image mUpdateNotificationRedPoint;
    public float mRedPointDisplayDelay;
    /// <summary>
    /// Set in Awake, so Instance returns the last component awakened.
    /// </summary>
    private static UpdateNotificationRedPointController instance;

    public static UpdateNotificationRedPointController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        mUpdateNotificationRedPoint = this.transform.Find("UpdateNotificationRedPoint").GetComponent<Image>();

        bool isSupportDynamicList = WalleXData.GetInstance().CheckServiceSupportDynamicList();
        VRLog.i(TAG, "if current VRService support dynamic list : " + isSupportDynamicList);
        if (isSupportDynamicList)
        {
            SupportDynamicListProcess();
        }
        else
        {
            NotSupportDynamicListProcess();
        }
    }
	
	private void NotSupportDynamicListProcess()
	{
		WalleXData.GetInstance().ClearUpdateNotificationDBProperties();
        // Returns a count; the items are then fetched by index from 0 to count minus 1, and a
        // count of zero skips the loop.
        int updateCount = ConnectAndroid.GetUpdatePackageList();
        if (updateCount != 0)
        {
            for (int i = 0; i < updateCount; ++i)
            {
                String packageName = ConnectAndroid.GetUpdatePackageListItem(i);
                ConnectAndroid.CheckPackageInfoFromServer(packageName);
            }
        }
	}
	
	private void SupportDynamicListProcess()
	{
		// One entry per line; empty lines, including the one after a trailing newline, are skipped
		// in PackagesCheckedOneByOne.
		String[] updatePackageInfoArrays = WalleXData.GetInstance().GetDynamicListSettingDB().Split('\n');
        if (updatePackageInfoArrays == null) {
		    VRLog.w(TAG,"dynamic list Setting DB is null");
            return;
        }
        foreach (var packageInfo in updatePackageInfoArrays)
        {
           PackagesCheckedOneByOne(packageInfo);
        }		
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void PackagesCheckedOneByOne(string data)
    {
        Debug.Log("PackagesCheckedOneByOne:" + data);
        if (string.Empty.Equals(data) || data == null)
        {
            return;
        }
        // Each entry is stored with two trailing spaces added.
        WalleXData.GetInstance().AddUpdatePackageInfo(data + "  ");

        // The alpha is saved even when the dot is not allowed to show.
        PlayerPrefs.SetFloat("UpdateNotificationRedPointDisplay",RED_POINT_COLOR);
        if (WalleXData.GetInstance().GetShouldUpdateNotificationRedPointDisplayOrNot()) {
            SetUpdateNotificationRedPointDisplay();
        }
    }

    private void SetUpdateNotificationRedPointDisplay()
    {
        Color color = mUpdateNotificationRedPoint.color;
        // Reads the saved alpha; PlayerPrefs returns 0 for a missing key, which would leave the
        // dot transparent.
        color.a = PlayerPrefs.GetFloat("UpdateNotificationRedPointDisplay");
        mUpdateNotificationRedPoint.color = color;
    }
}
