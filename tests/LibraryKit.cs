using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Launcher.Tests
{
    /// <summary>
    /// The objects the library scripts reach: ManagerScene's managers and the library canvases of HomeScene.
    /// </summary>
    public abstract class LibraryKit : SceneKit
    {
        /// <summary>The library json Android sends: apps named by the caller, app i opened at 1000 + i, installed at 500 - i.</summary>
        protected static string LibraryJson(params string[] names)
        {
            return "{\"LibraryContents\":[" + string.Join(",", names.Select((n, i) =>
                "{\"packageName\":\"com.app" + i + "\",\"appName\":\"" + n + "\",\"lastOpenedTime\":\"" + (1000 + i)
                + "\",\"installedTime\":\"" + (500 - i) + "\"}")) + "]}";
        }

        protected static string[] Apps(int count)
        {
            return Enumerable.Range(0, count).Select(i => "App" + i).ToArray();
        }

        /// <summary>
        /// ManagerScene as the library reaches it (started on a resume whose jump type is used up), the library json
        /// from Android delivered to it, and the library page the one showing.
        /// </summary>
        protected static void BuildManager(string libraryJson)
        {
            AndroidSide.Answer("getJumpTypeWithUseState", "jumpTypeUsed");
            AndroidSide.Answer("getStringByName", "local_video_name", "Video");
            AndroidSide.Answer("getStringByName", "operation_guidance_tutorial", "Guide");
            BuildManagerObjects();
            EngineHost.SendMessage("WalleXSceneManager", "OnLibraryResponse", libraryJson);
            // The home page state the library reads, as HomeScene's switch to the library page leaves it.
            WalleXData.GetInstance().mCurrentState.HomeType = WalleXData.CURRENT_STATE_LIBRARY;
        }

        /// <summary>
        /// The new library canvas of HomeScene: three pages of 16 cards, navigation, sort panel. The sort panel starts
        /// first: LibraryCanvasManager.Start reads the list the panel's Start sorts.
        /// </summary>
        protected static void BuildLibrary()
        {
            foreach (string option in new[] { "recentUsedSort", "instalTimeSort", "nameSort" })
            {
                Make("Library/SortPanel/SortOptions/" + option + "/root/arrowUp");
                Make("Library/SortPanel/SortOptions/" + option + "/root/arrowDown");
                Make("Library/SortPanel/SortOptions/" + option + "/background", typeof(Image));
            }
            Make("Library/SortPanel/SortButton");
            LibrarySortPanel sort = Add<LibrarySortPanel>("Library/SortPanel");
            Set(sort, "mActivateColor", Color.white);
            Set(sort, "mNoActivateColor", Color.black);

            Make("Library/Operation/NaviPanel/PageNaviPanel/PrePageButton", typeof(Button));
            Make("Library/Operation/NaviPanel/PageNaviPanel/NextPageButton", typeof(Button));
            Make("Library/Operation/NaviPanel/PageNaviPanel/PageDetail", typeof(Text));
            Make("Library/Operation/NaviPanel/BackNaviPanel");
            Make("Library/Operation/EditPanel/Text", typeof(Text));
            Make("Library/RuntimeInfo/RuntimeInfoText", typeof(Text));

            LibraryCanvasManager manager = Add<LibraryCanvasManager>("Library");
            LibraryOperationManager operation = Add<LibraryOperationManager>("Library/Operation");
            Button("Library/Operation/NaviPanel/PageNaviPanel/PrePageButton").onClick.AddListener(operation.OnPreviousPageClicked);
            Button("Library/Operation/NaviPanel/PageNaviPanel/NextPageButton").onClick.AddListener(operation.OnNextPageClicked);
            Set(manager, "mLibOperationManager", operation);
            Set(manager, "mRuntimeInfoManager", Add<RuntimeInfoManager>("Library/RuntimeInfo"));
            Set(manager, "mCurrentPageManager", BuildPage("CurrentPage", 1f));
            Set(manager, "mLeftCachePageManager", BuildPage("LeftPage", 0f));
            Set(manager, "mRightCachePageManager", BuildPage("RightPage", 0f));
        }

        private static Button Button(string path)
        {
            return GameObject.Find(path).GetComponent<Button>();
        }

        private static LibraryPageManager BuildPage(string name, float alpha)
        {
            string page = "Library/" + name;
            Make(page, typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = alpha;
            LibraryCardManager[] cards = new LibraryCardManager[LibraryConstants.LIBRARY_CARD_PER_PAGE];
            for (int i = 0; i < cards.Length; i++)
            {
                string card = page + "/LibCard" + (i + 1);
                Make(card + "/CardImagePanel/CardForegroundImage", typeof(Image));
                Make(card + "/CardImagePanel/CardBackgroundImage", typeof(Image));
                Make(card + "/CardOperatePanel/IconPanel/FunctionPanel/PlaceTop");
                Make(card + "/CardOperatePanel/IconPanel/FunctionPanel/Delete");
                Make(card + "/CardOperatePanel/IconPanel/DeleteOptionPanel/Yes");
                Make(card + "/CardOperatePanel/IconPanel/DeleteOptionPanel/No");
                Make(card + "/CardDescriptionPanel/CardDescription", typeof(Text));
                cards[i] = Make(card, typeof(Animator), typeof(LibraryCardManager)).GetComponent<LibraryCardManager>();
            }
            LibraryPageManager manager = Add<LibraryPageManager>(page);
            Set(manager, "mLibCards", cards);
            return manager;
        }

        /// <summary>Swipes on the first controller's touchpad, waiting for each page turn to end.</summary>
        protected static void Swipe(Headset.SwipeDirection direction, int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                Headset.Controller(1).Swipe(direction);
                EngineHost.RunFor(1.5f);
            }
        }

        /// <summary>The app names the shown cards of the current page read, in slot order.</summary>
        protected static string[] ShownCards()
        {
            return Enumerable.Range(1, LibraryConstants.LIBRARY_CARD_PER_PAGE)
                .Select(i => GameObject.Find("Library/CurrentPage/LibCard" + i))
                .Where(card => card != null)
                .Select(card => card.transform.Find("CardDescriptionPanel/CardDescription").GetComponent<Text>().text)
                .ToArray();
        }
    }
}
