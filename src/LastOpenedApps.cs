using System.Collections.Generic;

using UnityEngine;

public class LastOpenedApps : MonoBehaviour
{
    /// <summary>
    /// Maximum App count.
    /// </summary>
    private const int MAX_APP_COUNT = 4;

    [SerializeField] private LastOpenedAppPanel[] lastOpenedAppPanels;

    public void Start()
    {
        RefreshView();
    }

    private void RefreshView()
    {
        // When there is no list, all panels keep their serialized state.
        List<LibItem> lastOpenedItems = WalleXData.GetInstance().LastOpenedAppItems;
        if (lastOpenedItems == null)
        {
            return;
        }

        // With fewer items than MAX_APP_COUNT, the extra panels are left as they are. The array
        // must hold at least as many panels as there are items shown, up to 4.
        for (int i = 0; i < MAX_APP_COUNT; i++)
        {
            // not fill all of the panel with data. At most fill with MAX_APP_COUNT items.
            if (i < lastOpenedItems.Count)
            {
                lastOpenedAppPanels[i].SetPanelData(lastOpenedItems[i]);
            }
        }
    }
}
