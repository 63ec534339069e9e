/*
 * Checks the library's sort menu: each option reorders the shown cards, a second tap on the same
 * option reverses it, and the choice and its direction are saved in PlayerPrefs under
 * libraryCurrentSort and libraryDefaultOrder. StartLibrary answers Android's pinyin lookups before
 * the library is built, so name sorting has a Latin key for every name. Choose opens the menu,
 * taps an option and lets half a second pass before the cards are read.
 */
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class LibrarySortTests : LibraryKit
    {
        private static void StartLibrary()
        {
            // Four apps and the two built-in cards, with the pinyin Android gives for each name.
            string[] names = { "Maps", "北京", "Chess", "中国", "Video", "Guide" };
            // Index-matched with names: the pinyin for names[i] is pinyin[i].
            string[] pinyin = { "maps", "beijing", "chess", "zhongguo", "video", "guide" };
            for (int i = 0; i < names.Length; i++)
            {
                // Video and Guide are answered too, since they are shown as cards although they
                // are not in the JSON.
                AndroidSide.Answer("getPinyin", names[i], pinyin[i]);
            }
            // Only the four apps go into the JSON; Video and Guide appear as the built-in cards.
            BuildManager(LibraryJson(names[..4]));
            BuildLibrary();
            EngineHost.RunFor(0.5f);
        }

        private static void Choose(string option)
        {
            EngineHost.PointerClick(GameObject.Find("Library/SortPanel/SortButton"));
            // GameObject.Find with a relative path matches the options panel wherever it hangs,
            // here under Library/SortPanel.
            EngineHost.PointerClick(GameObject.Find("SortOptions/" + option));
            EngineHost.RunFor(0.5f);
        }

        [Fact]
        public void SortOptionsOrderTheCardsAndAreKeptInPlayerPrefs()
        {
            StartLibrary();
            // Starting order is the JSON order reversed, with Video and Guide at the end.
            Assert.Equal(new[] { "中国", "Chess", "北京", "Maps", "Video", "Guide" }, ShownCards());

            // By name: pinyin order, names starting with a Chinese character after the others; a second tap reverses.
            Choose("nameSort");
            // Latin names sort as Chess, Guide, Maps, Video; then 北京 (beijing) comes before 中国
            // (zhongguo).
            Assert.Equal(new[] { "Chess", "Guide", "Maps", "Video", "北京", "中国" }, ShownCards());
            // Name sort is saved as 1 and its first direction as 2, and the menu closes after a
            // choice.
            Assert.Equal(1, PlayerPrefs.GetInt("libraryCurrentSort"));
            Assert.Equal(2, PlayerPrefs.GetInt("libraryDefaultOrder"));
            Assert.Null(GameObject.Find("Library/SortPanel/SortOptions"));
            Choose("nameSort");
            // Both groups reverse but the Chinese names still stay after the others, and the saved
            // direction flips to 1.
            Assert.Equal(new[] { "Video", "Maps", "Guide", "Chess", "中国", "北京" }, ShownCards());
            Assert.Equal(1, PlayerPrefs.GetInt("libraryDefaultOrder"));

            Choose("instalTimeSort");
            // Install time sort shows the apps in JSON order and saves sort 2; only the first four
            // cards are checked.
            Assert.Equal(new[] { "Maps", "北京", "Chess", "中国" }, ShownCards()[..4]);
            Assert.Equal(2, PlayerPrefs.GetInt("libraryCurrentSort"));
            Transform options = GameObject.Find("Library/SortPanel").transform.Find("SortOptions");
            // The selected option's background turns white and the others black.
            Assert.Equal(Color.white, options.Find("instalTimeSort/background").GetComponent<Image>().color);
            Assert.Equal(Color.black, options.Find("nameSort/background").GetComponent<Image>().color);

            Choose("recentUsedSort");
            // Recent use is sort 0; choosing it from another sort gives back the starting order
            // with direction 1.
            Assert.Equal(new[] { "中国", "Chess", "北京", "Maps", "Video", "Guide" }, ShownCards());
            Assert.Equal(0, PlayerPrefs.GetInt("libraryCurrentSort"));
            Assert.Equal(1, PlayerPrefs.GetInt("libraryDefaultOrder"));
            Choose("recentUsedSort");
            // The second tap reverses the whole list, built-in cards included, and saves direction
            // 2.
            Assert.Equal(new[] { "Guide", "Video", "Maps", "北京", "Chess", "中国" }, ShownCards());
            Assert.Equal(2, PlayerPrefs.GetInt("libraryDefaultOrder"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OpenOptionsCloseOnAKeyReleasedAwayFromThem()
        {
            StartLibrary();
            // Controller 1 is marked available so that its trigger presses reach the launcher.
            Headset.Controller(1).Available = true;
            GameObject panel = GameObject.Find("Library/SortPanel");
            EngineHost.PointerClick(GameObject.Find("Library/SortPanel/SortButton"));
            // While the pointer is over the panel, a trigger press and release leaves the open
            // options alone.
            EngineHost.PointerEnter(panel);
            Headset.Controller(1).Press(ButtonType.TriggerButton);
            Headset.Controller(1).Release(ButtonType.TriggerButton);
            EngineHost.Frames(3);
            Assert.NotNull(GameObject.Find("Library/SortPanel/SortOptions"));

            EngineHost.PointerExit(panel);
            Headset.Controller(1).Press(ButtonType.TriggerButton);
            Headset.Controller(1).Release(ButtonType.TriggerButton);
            // Three frames pass after the release before the options are looked up.
            EngineHost.Frames(3);
            // After the pointer has left, the same press and release closes them.
            Assert.Null(GameObject.Find("Library/SortPanel/SortOptions"));
        }

        [Fact]
        public void SavedSortIsRestoredWhenTheLibraryStarts()
        {
            // Name sort with direction 1 is the state a second tap on the name option leaves, as
            // the first test shows.
            PlayerPrefs.SetInt("libraryCurrentSort", 1);
            PlayerPrefs.SetInt("libraryDefaultOrder", 1);
            StartLibrary();
            Assert.Equal(new[] { "Video", "Maps", "Guide", "Chess", "中国", "北京" }, ShownCards());

            // The next tap on the saved option goes the other way.
            Choose("nameSort");
            Assert.Equal(new[] { "Chess", "Guide", "Maps", "Video", "北京", "中国" }, ShownCards());
            Assert.Empty(EngineHost.Errors);
        }
    }
}
