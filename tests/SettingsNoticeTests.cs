/*
 * Covers the two places that show pending app updates: the red dot on the home footer's settings
 * button and the update notice in the settings scene. The vrservice version name decides the
 * source of the update list. At 905201 the list is read whole from data storage. At 905200 each
 * package is checked with the server and the result comes back through PackagesCheckedOneByOne.
 * Once the settings notice has been built, a later result leaves the dot unlit.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsNoticeTests : SettingsKit
    {
        // The settings button of the home footer with its red dot, transparent until an update lights it.
        private static Image RedPoint()
        {
            Image dot = Add<Image>("SettingsDock/UpdateNotificationRedPoint");
            // Alpha 0 is the unlit state; the test reads alpha alone to tell whether an update lit
            // the dot.
            dot.color = new Color(1f, 0f, 0f, 0f);
            Add<UpdateNotificationRedPointController>("SettingsDock");
            return dot;
        }

        // The update notice of the settings scene: the bar that opens the board, the board's texts and its confirm bar.
        private static GameObject UpdateNotice()
        {
            TextAt("UpdateNotice/NoticePanel/NoticeBar/Notice");
            Make("UpdateNotice/NoticePanel/NoticeBar", typeof(Image), typeof(Animator), typeof(NoticeBar));
            foreach (string text in new[] { "NoticeBoardTheme", "NoticeBoardText", "NoticeBoardList", "NoticeConfirmBar/Notice" })
            {
                TextAt("UpdateNotice/NoticePanel/NoticeBoard/" + text);
            }
            Make("UpdateNotice/NoticePanel/NoticeBoard/NoticeBoard");
            Make("UpdateNotice/NoticePanel/NoticeBoard/NoticeConfirmBar", typeof(NoticeConfirmBar));
            Make("UpdateNotice/NoticePanel", typeof(NoticePanel));
            return Make("UpdateNotice", typeof(Animator), typeof(NoticeManager));
        }

        [Fact]
        public void RedPointLightsAndSettingsListsTheAppsWithUpdates()
        {
            // With this version name the update list is read from the stored
            // VRApkList_Update_Available value, one app name per line.
            AndroidSide.Answer("getAppVersionName", "com.galvorio.vrservice", "905201");
            AndroidSide.Answer("requestDataStorage", "VRApkList_Update_Available", "VR Store\nVR Video\n");
            Image dot = RedPoint();
            EngineHost.Frame();
            Assert.Equal(1f, dot.color.a);

            GameObject notice = UpdateNotice();
            EngineHost.Frame();
            Transform panel = notice.transform.Find("NoticePanel");
            Assert.True(panel.gameObject.activeSelf);
            // Each line of the stored list is shown as a bullet, two spaces and a newline; the
            // trailing newline adds no empty entry.
            Assert.Equal("• VR Store  \n• VR Video  \n", panel.Find("NoticeBoard/NoticeBoardList").GetComponent<Text>().text);

            EngineHost.PointerClick(panel.Find("NoticeBar").gameObject);
            // Clicking the bar sets the animator's SetBoolToShowPanel flag, and the confirm bar
            // clears it again.
            Assert.True(notice.GetComponent<Animator>().GetBool("SetBoolToShowPanel"));
            EngineHost.PointerClick(panel.Find("NoticeBoard/NoticeConfirmBar").gameObject);
            Assert.False(notice.GetComponent<Animator>().GetBool("SetBoolToShowPanel"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderServiceAsksPerPackageAndDotWaitsOnceSettingsWereSeenToday()
        {
            // With this older version name the package count and each package name are fetched one
            // index at a time.
            AndroidSide.Answer("getAppVersionName", "com.galvorio.vrservice", "905200");
            AndroidSide.Answer("getUpdatePackageList", 2);
            AndroidSide.Answer("getUpdatePackageListItem", "0", "com.galvorio.appmarket.vr");
            AndroidSide.Answer("getUpdatePackageListItem", "1", "com.galvorio.himovie.vr");
            Image dot = RedPoint();
            EngineHost.Frame();
            // Each fetched package is checked with the server once, in index order.
            Assert.Equal(new object[] { "com.galvorio.appmarket.vr", "com.galvorio.himovie.vr" },
                Sent("checkPackageInfoFromServer").Select(c => c.Args[0]));
            // An empty result means no app has an update, so the dot stays transparent.
            EngineHost.SendMessage("SettingsDock", "PackagesCheckedOneByOne", "");
            Assert.Equal(0f, dot.color.a);

            GameObject notice = UpdateNotice();
            EngineHost.Frame();
            // With no update found, the notice panel stays hidden.
            Assert.False(notice.transform.Find("NoticePanel").gameObject.activeSelf);
            // A non-empty result that arrives after the settings notice was built still leaves the
            // dot unlit.
            EngineHost.SendMessage("SettingsDock", "PackagesCheckedOneByOne", "VR Store");
            Assert.Equal(0f, dot.color.a);
        }
    }
}
