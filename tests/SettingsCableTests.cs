/*
 * Checks when the cable upgrade dialog appears, how it fades in, and what its two buttons send to
 * Android. CableNotice registers Android's cable type and the current time, then adds the
 * controller. Notify then delivers server JSON through the NoticeCableUpgrade message. PlayerPrefs
 * keys named after each versionID, set before the dialog is built, decide whether a notice for
 * that version is still due.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsCableTests : SettingsKit
    {
        /// <summary>
        /// Day number used as the current date. getMilliseconds reports it in milliseconds (20000 ×
        /// 86,400,000 ms per day), and the notice-time prefs hold plain day numbers in the same
        /// units.
        /// </summary>
        private const int TODAY = 20000;

        private static string ServerInfo(string versionId)
        {
            // Only versionID varies between tests, and it is the suffix the notice-time prefs keys
            // carry, so "7" pairs with FirstNoticeTime7 and LastNoticeTime7.
            return "{\"name\":\"cable\",\"version\":\"3\",\"versionID\":\"" + versionId + "\"}";
        }

        // The cable upgrade dialog: its title, the subtitle and content in a layout, and the two buttons' texts.
        // Android reports an old cable (2) unless the test says otherwise; the day is TODAY.
        private static Transform CableNotice(int cableType = 2)
        {
            // The answers are registered before the controller is added so they are already in
            // place on the frame that starts it.
            AndroidSide.Answer("checkCableInfo", cableType);
            AndroidSide.Answer("getMilliseconds", TODAY * 86400000L);
            foreach (string text in new[] { "Title", "Layout/SubTitle", "Layout/Content", "ButtonGroup/ButtonNo/TextNo",
                "ButtonGroup/ButtonYes/TextYes" })
            {
                TextAt("CableNotice/Panel/" + text);
            }
            CableNoticeController cable = Add<CableNoticeController>("CableNotice");
            // One frame lets the controller start; the tests expect the panel to be inactive after
            // it until a notice arrives.
            EngineHost.Frame();
            return cable.transform.Find("Panel");
        }

        private static void Notify(string versionId)
        {
            // Asserting the return value fails the test if no NoticeCableUpgrade receiver was
            // found on CableNotice.
            Assert.True(EngineHost.SendMessage("CableNotice", "NoticeCableUpgrade", ServerInfo(versionId)));
        }

        [Fact]
        public void DialogShowsTheNewVersionAndUpdateStartsTheUpgrade()
        {
            AndroidSide.Answer("getStringByName", "cable_push_title", "Upgrade");
            AndroidSide.Answer("getStringByName", "cable_prompt_disconnected_description", "Unplug");
            Transform panel = CableNotice();
            CanvasGroup group = panel.parent.GetComponent<CanvasGroup>();
            Assert.False(panel.gameObject.activeSelf);

            Notify("7");
            Assert.True(panel.gameObject.activeSelf);
            // The panel turns active while still fully transparent, and its canvas group reaches
            // full opacity within 21 frames.
            Assert.Equal(0f, group.alpha);
            EngineHost.Frames(21);
            Assert.Equal(1f, group.alpha);
            Assert.Equal("Upgrade", panel.Find("Title").GetComponent<Text>().text);
            Assert.Equal("Unplug", panel.Find("Layout/Content").GetComponent<Text>().text);
            // The description string is requested with the wifi key and a fixed version text as
            // its argument.
            Assert.Contains(Sent("getStringByName"), c => "cable_push_description_wifi".Equals(c.Args[0]) && "c.9.3.6 ".Equals(c.Args[1]));

            panel.parent.GetComponent<CableNoticeController>().OnAgreeButtonClicked();
            // Agreeing sends startUpgradeCable exactly once and closes the dialog.
            Assert.Single(Sent("startUpgradeCable"));
            Assert.False(panel.gameObject.activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void LaterCancelsTheUpgradeAndTheDialogShowsOncePerSession()
        {
            Transform panel = CableNotice();
            Notify("7");
            panel.parent.GetComponent<CableNoticeController>().OnDisagreeButtonClicked();
            Assert.Single(Sent("cancelUpgradeCable"));
            Assert.False(panel.gameObject.activeSelf);

            // After Later, a second notice for the same version in the same session leaves the
            // dialog hidden.
            Notify("7");
            Assert.False(panel.gameObject.activeSelf);
        }

        [Fact]
        public void DialogStopsMoreThanThirtyDaysAfterItFirstShowed()
        {
            // Version 7, first shown 31 days ago, is no longer shown. Version 8, first shown
            // exactly 30 days ago, still is, so the cut-off is strictly more than 30 days.
            PlayerPrefs.SetInt("FirstNoticeTime7", TODAY - 31);
            PlayerPrefs.SetInt("LastNoticeTime7", TODAY - 1);
            PlayerPrefs.SetInt("FirstNoticeTime8", TODAY - 30);
            PlayerPrefs.SetInt("LastNoticeTime8", TODAY - 1);
            Transform panel = CableNotice();
            Notify("7");
            Assert.False(panel.gameObject.activeSelf);
            Notify("8");
            Assert.True(panel.gameObject.activeSelf);
        }

        [Fact]
        public void CableThatCannotUpgradeGetsNoDialog()
        {
            // A cable type of 0 from Android gets no dialog.
            Transform panel = CableNotice(0);
            Notify("7");
            Assert.False(panel.gameObject.activeSelf);
        }
    }
}
