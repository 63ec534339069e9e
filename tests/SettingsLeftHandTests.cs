/*
 * Exercises the left-hand mode button in its two forms. The newer controller swaps its icon sprite
 * and mode label and moves the controller camera. The older one labels the action a click will
 * take. Every click is expected to send evt_set_left_hand through requestSettings. Android's
 * answer to that request decides whether the mode actually flips. A nolo headset model blocks the
 * click entirely. The shared hover text is the label both controllers write into.
 */
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsLeftHandTests : SettingsKit
    {
        /// <summary>
        /// Distinct sprites, so the tests can tell with Assert.Same which of the two the icon ends
        /// up showing.
        /// </summary>
        private readonly Sprite mLeftNormal = NewSprite();
        private readonly Sprite mRightNormal = NewSprite();

        // The left-hand button of SettingsSceneQ: its icon "LeftHand", its label "LeftHandText/Text", and the shared
        // hover text the label goes to.
        private LeftHandUIControllerQ LeftHandQ(string name)
        {
            // The Animator is needed because the controller's btnScale field is wired to it.
            GameObject button = Make("SettingsCanvas/" + name, typeof(Animator));
            Image icon = Add<Image>("SettingsCanvas/" + name + "/LeftHand");
            TextAt("SettingsCanvas/" + name + "/LeftHandText/Text");
            LeftHandUIControllerQ hand = button.AddComponent<LeftHandUIControllerQ>();
            // The hover text's parent transform is what the controller receives; the label text
            // itself sits one level below it.
            Set(hand, "settingsTextTr", TextAt("SettingsCanvas/HoverText/Text").transform.parent);
            Set(hand, "btnScale", button.GetComponent<Animator>());
            Set(hand, "mBgmImage", icon);
            Set(hand, "mBackgroundSprite", Add<Image>("SettingsCanvas/" + name + "/Background"));
            Set(hand, "leftHandOnSpritesNormal", mLeftNormal);
            Set(hand, "leftHandOffSpritesNormal", mRightNormal);
            return hand;
        }

        private static Text HoverText
        {
            get { return GameObject.Find("SettingsCanvas/HoverText/Text").GetComponent<Text>(); }
        }

        private static JavaCall[] LeftHandSets()
        {
            // Keeps only the requestSettings calls whose first argument is the set-left-hand
            // event; Args[1] carries the requested mode.
            return Sent("requestSettings").Where(c => "evt_set_left_hand".Equals(c.Args[0])).ToArray();
        }

        [Fact]
        public void ClickSendsSetAndFlipsModeLabelAndControllerCamera()
        {
            AndroidSide.Answer("getStringByName", "settings_halliday_button_lefthanded", "Left hand");
            AndroidSide.Answer("getStringByName", "settings_halliday_button_righthanded", "Right hand");
            // The camera sits in a rig that is not at the origin: the hand offset is taken in the rig's space.
            Transform handCamera = Make("Rig/HandCamera", typeof(Camera), typeof(CameraPosition)).transform;
            // Raising the rig to y = 1.6 makes the local and world positions of the camera differ,
            // which the later world-space check depends on.
            handCamera.parent.position = new Vector3(0f, 1.6f, 0f);
            LeftHandUIControllerQ hand = LeftHandQ("LeftHand");
            EngineHost.Frame();
            Assert.Equal("Right hand", HoverText.text);
            // In right-hand mode the camera's local offset is (0.25, -0.8, 0.3).
            AssertNear(new Vector3(0.25f, -0.8f, 0.3f), handCamera.localPosition);

            EngineHost.PointerClick(hand.gameObject);
            EngineHost.Frame();

            // The click asks for mode 1, and the label, icon and HVRControllerManager flag all
            // switch to left hand.
            Assert.Equal(1, Assert.Single(LeftHandSets()).Args[1]);
            Assert.Equal("Left hand", HoverText.text);
            Assert.Same(mLeftNormal, hand.transform.Find("LeftHand").GetComponent<Image>().sprite);
            Assert.True(HVRControllerManager.m_IsLeftHandMode);
            // In left-hand mode the local offset mirrors to (-0.25, -0.8, 0.3); adding the rig's
            // 1.6 height gives the world position (-0.25, 0.8, 0.3).
            AssertNear(new Vector3(-0.25f, 0.8f, 0.3f), handCamera.position);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void RefusedSetKeepsTheModeAndNoloDimsTheButton()
        {
            // Android answering 0 to the set request means the change is refused, so the data, the
            // controller flag and the icon all stay right-handed.
            AndroidSide.Answer("requestSettings", "evt_set_left_hand", 0);
            LeftHandUIControllerQ hand = LeftHandQ("LeftHand");
            EngineHost.Frame();
            EngineHost.PointerClick(hand.gameObject);
            Assert.Single(LeftHandSets());
            Assert.False(WalleXData.GetInstance().IsLeftHandOn);
            Assert.False(HVRControllerManager.m_IsLeftHandMode);
            Assert.Same(mRightNormal, hand.transform.Find("LeftHand").GetComponent<Image>().sprite);

            // With the nolo model a second button's click sends nothing more, and its label is
            // dimmed to alpha 0.38.
            Headset.SetValue("prod_model", "nolo cv1 air");
            LeftHandUIControllerQ nolo = LeftHandQ("NoloLeftHand");
            EngineHost.Frame();
            EngineHost.PointerClick(nolo.gameObject);
            Assert.Single(LeftHandSets());
            Assert.Equal(0.38f, nolo.transform.Find("LeftHandText/Text").GetComponent<Text>().color.a, 3);
        }

        [Fact]
        public void OlderButtonLabelNamesWhatTheClickDoes()
        {
            // Android reports left-hand mode as current, so the label offers the switch to right
            // hand.
            AndroidSide.Answer("requestSettings", "evt_get_left_hand", 1);
            AndroidSide.Answer("getStringByName", "settings_switch_to_lefthand", "ToLeft");
            AndroidSide.Answer("getStringByName", "settings_switch_to_righthand", "ToRight");
            GameObject button = Make("SettingsCanvas/LeftHand", typeof(Animator), typeof(Image), typeof(LeftHandUIController));
            Set(button.GetComponent<LeftHandUIController>(), "settingsTextTr", TextAt("SettingsCanvas/HoverText/Text").transform.parent);
            EngineHost.Frame();
            Assert.Equal("ToRight", HoverText.text);

            EngineHost.PointerClick(button);

            // The older button sends 0 here, and IsLeftHandOn ends up false after the click.
            Assert.Equal(0, Assert.Single(LeftHandSets()).Args[1]);
            Assert.Equal("ToLeft", HoverText.text);
            Assert.False(WalleXData.GetInstance().IsLeftHandOn);
        }
    }
}
