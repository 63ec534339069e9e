/*
 * Covers recentring: the yaw reset on a long home press, the canvases turning to face the head,
 * and the scenes each path leads to. The ready canvas first shows a controller picture and a
 * prompt. A long press recentres it and moves on to the home scene. Under the nolo model it waits
 * for the init_posture value instead and then loads the nolo setup scene. Home taps made while the
 * trigger is held do nothing. The Relocate button is ignored until its startup cooldown has
 * passed.
 */
using System;
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsRecenterTests : SettingsKit
    {
        // Looking 20 degrees up, wherever the head turns: the view once its yaw is reset.
        private static readonly Vector3 UP_20 = new Vector3(0f, (float)Math.Sin(Math.PI / 9), (float)Math.Cos(Math.PI / 9));

        // The ready canvas with its text and the three controller pictures; it hides itself in Awake.
        private static GameObject ReadyCanvas()
        {
            TextAt("ReadyCanvas/Panel/Text");
            foreach (string picture in new[] { "Phone", "Image", "Nolo" })
            {
                Make("ReadyCanvas/Panel/" + picture);
            }
            return Make("ReadyCanvas", typeof(RecenterBase), typeof(ReadyCanvasController));
        }

        [Fact]
        public void ReadyCanvasRecentresOnLongHomeAndLeadsOnToHome()
        {
            // The permission answers and the needShowOOBE value steer startup straight to the
            // ready canvas rather than to any other first-run step.
            PlayerPrefs.SetInt("needShowOOBE", 0);
            AndroidSide.Answer("getPermissionConfirm", true);
            AndroidSide.Answer("getCarrierPermissionConfirm", true);
            AndroidSide.Answer("getStringByName", "first_launcher_recenter", "Recentre");
            Headset.Controller(1).Available = true;
            GameObject ready = ReadyCanvas();
            StartManager("", "jumpTypeRecover");
            // 0.7 seconds gives the start-up path time to reach the ready canvas before it is
            // checked.
            EngineHost.RunFor(0.7f);
            Assert.True(ready.activeSelf);
            Assert.Equal("Recentre", ready.transform.Find("Panel/Text").GetComponent<Text>().text);
            Assert.True(ready.transform.Find("Panel/Image").gameObject.activeSelf);

            // Head pitched up 20 degrees and turned 70 degrees; after a recentre the canvas faces
            // that pitch with the yaw removed, i.e. UP_20 ≈ (0, 0.342, 0.940).
            Headset.HeadRotation = Quaternion.Euler(-20f, 70f, 0f);
            LongPressHome();

            AssertNear(UP_20, ready.transform.forward);
            Assert.True(LoadedAfter(WalleXSceneManager.HOME_SCENE));
            // Unity's overloaded == is true for a destroyed object, so this checks that the canvas
            // was destroyed once home loaded.
            Assert.True(ready == null);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void NoloReadyCanvasKeepsYawAndLeadsOnOnceNoloIsRecentred()
        {
            AndroidSide.Answer("getPermissionConfirm", true);
            AndroidSide.Answer("getCarrierPermissionConfirm", true);
            AndroidSide.Answer("getNoloPermissionConfirm", true);
            AndroidSide.Answer("isNoloConnected", true);
            AndroidSide.Answer("isNoloAvailable", true);
            Headset.SetValue("prod_model", "nolo cv1 air");
            Headset.Controller(1).Available = true;
            Headset.HeadRotation = Quaternion.Euler(-20f, 70f, 0f);
            GameObject ready = ReadyCanvas();
            StartManager("", "jumpTypeRecover");
            EngineHost.RunFor(0.7f);
            Assert.True(ready.transform.Find("Panel/Nolo").gameObject.activeSelf);
            Assert.Equal(TextAnchor.MiddleLeft, ready.transform.Find("Panel/Text").GetComponent<Text>().alignment);
            // Under the nolo model the head's yaw is not reset while the canvas is shown.
            Assert.Equal(0, Headset.YawResets);
            EngineHost.Frames(30);
            // Even 30 frames later no scene is loaded until the headset reports its posture as
            // initialised.
            Assert.Empty(EngineHost.LoadedScenes);

            // Setting init_posture alone is enough; no button press is needed for the next scene
            // to load.
            Headset.SetValue("init_posture", "true");
            Assert.True(LoadedAfter("NoloOobeSimpleScene"));
            Assert.True(ready == null);
        }

        [Fact]
        public void NoloReadyCanvasRecentresOnEachLongHomeWhileNoloIsNotAvailable()
        {
            AndroidSide.Answer("getPermissionConfirm", true);
            AndroidSide.Answer("getCarrierPermissionConfirm", true);
            AndroidSide.Answer("getNoloPermissionConfirm", true);
            Headset.SetValue("prod_model", "nolo cv1 air");
            Headset.Controller(1).Available = true;
            GameObject ready = ReadyCanvas();
            StartManager("", "jumpTypeRecover");
            EngineHost.RunFor(0.7f);
            Assert.True(ready.transform.Find("Panel/Nolo").gameObject.activeSelf);

            Headset.HeadRotation = Quaternion.Euler(-20f, 70f, 0f);
            // While nolo is not available, each long press recentres the canvas to the current
            // head pose, and the canvas stays up.
            LongPressHome();
            AssertNear(UP_20, ready.transform.forward);
            Headset.HeadRotation = Quaternion.Euler(0f, 40f, 0f);
            LongPressHome();
            // A level head turned 40 degrees recentres to plain forward, because only pitch is
            // kept.
            AssertNear(new Vector3(0f, 0f, 1f), ready.transform.forward);
            Assert.True(ready.activeSelf);
        }

        [Fact]
        public void EulerAnglesOfTheHeadKeepYawApartFromPitch()
        {
            // In radians, as RecenterObject reads them.
            Vector3 angles = Utils.GetEularAngle(Quaternion.Euler(-20f, 30f, 0f));
            // 30 degrees of yaw is π/6 ≈ 0.524 rad and -20 degrees of pitch is -π/9 ≈ -0.349 rad;
            // yaw comes back unaffected by the pitch.
            Assert.Equal(Math.PI / 6, angles.y, 3);
            Assert.Equal(-Math.PI / 9, Utils.GetEularAngle(Quaternion.Euler(-20f, 0f, 0f)).x, 3);
        }

        [Fact]
        public void HomeTappedWhileTheTriggerIsHeldIsNoLongPress()
        {
            Add<ButtonUtils>("ButtonUtils");
            Headset.Controller(1).Available = true;
            RecenterCanvas home = Add<RecenterCanvas>("HomeCanvas");
            EngineHost.Frame();
            Headset.HeadRotation = Quaternion.Euler(-20f, 60f, 0f);
            // The trigger is held across a frame before the home tap, so the tap lands while it is
            // down.
            Headset.Controller(1).Press(ButtonType.TriggerButton);
            EngineHost.Frame();

            ShortPress(ButtonType.HomeButton);
            EngineHost.Frame();
            // No yaw reset happens, and the canvas keeps its start-up forward direction.
            Assert.Equal(0, Headset.YawResets);
            AssertNear(new Vector3(0f, 0f, 1f), home.transform.forward);
        }

        [Fact]
        public void RelocateResetsYawSendsRelocateAndGoesBack()
        {
            StartManager(" SettingsSceneQ HomeScene");
            GameObject relocate = Make("SettingsCanvas/Relocate", typeof(Animator), typeof(Image), typeof(RelocateUIController));
            Set(relocate.GetComponent<RelocateUIController>(), "settingsTextTr", TextAt("SettingsCanvas/HoverText/Text").transform.parent);
            EngineHost.Frame();
            // Starting the scene already resets yaw once.
            Assert.Equal(1, Headset.YawResets);
            EngineHost.PointerClick(relocate);
            // A click right after start falls inside the button's cooldown, so no evt_relocate is
            // sent.
            Assert.DoesNotContain(Sent("requestSettings"), c => "evt_relocate".Equals(c.Args[0]));

            // After 1.1 seconds a second click is accepted: yaw resets again and the camera
            // control object faces 20 degrees up.
            EngineHost.RunFor(1.1f);
            Headset.HeadRotation = Quaternion.Euler(-20f, 30f, 0f);
            EngineHost.PointerClick(relocate);

            Assert.Equal(2, Headset.YawResets);
            AssertNear(UP_20, HVRLayoutCore.m_CamCtrObj.forward);
            Assert.Single(Sent("requestSettings"), c => "evt_relocate".Equals(c.Args[0]));
            Assert.True(LoadedAfter(WalleXSceneManager.HOME_SCENE));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void CanvasesStartFacingTheLastRecentreAndRecentreOnResume()
        {
            Add<ButtonUtils>("ButtonUtils");
            Headset.Controller(1).Available = true;
            Headset.HeadRotation = Quaternion.Euler(-20f, 60f, 0f);
            RecenterCanvas home = Add<RecenterCanvas>("HomeCanvas");
            EngineHost.Frame();
            // A canvas created before any recentre faces plain forward whatever the head's
            // rotation.
            AssertNear(new Vector3(0f, 0f, 1f), home.transform.forward);

            LongPressHome();
            AssertNear(UP_20, home.transform.forward);
            RecenterCanvas library = Add<RecenterCanvas>("LibraryCanvas");
            EngineHost.Frame();
            // A canvas added after a recentre starts facing that recentre's direction rather than
            // the current head.
            AssertNear(UP_20, library.transform.forward);

            Headset.HeadRotation = Quaternion.Euler(0f, 45f, 0f);
            // A pause followed by a resume recentres every canvas to the head's pose at the time
            // of the resume.
            EngineHost.Pause(true);
            EngineHost.Pause(false);
            EngineHost.Frame();
            AssertNear(new Vector3(0f, 0f, 1f), library.transform.forward);
            AssertNear(new Vector3(0f, 0f, 1f), home.transform.forward);
        }
    }
}
