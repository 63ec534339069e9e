/*
 * Tests the do-not-disturb and background music toggles in their older and newer forms. Every
 * toggle sends the state it wants through a requestSettings set call, and its icon flips only when
 * Android accepts. For do-not-disturb, the set call's own answer decides; for music, a later
 * callback message does. The Q do-not-disturb button and the signal bar sign share WalleXData's
 * DontDisturbMode, so the sign can start from the kept mode before it polls.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class StatusToggleTests : StatusKit
    {
        private readonly Sprite mOn = NewSprite();
        private readonly Sprite mOnHover = NewSprite();
        private readonly Sprite mOff = NewSprite();
        private readonly Sprite mOffHover = NewSprite();

        /// <summary>
        /// One helper serves both the dontDisturb and the bgm toggles, and its four distinct
        /// sprites let Assert.Same tell normal, hover, on and off apart.
        /// </summary>
        private void Sprites(Component toggle, string prefix)
        {
            Set(toggle, prefix + "OnSpritesNormal", mOn);
            Set(toggle, prefix + "OnSpritesHover", mOnHover);
            Set(toggle, prefix + "OffSpritesNormal", mOff);
            Set(toggle, prefix + "OffSpritesHover", mOffHover);
        }

        private static int[] Sets(string key)
        {
            // Values sent for one setting key, in order, taken from each call's second argument.
            return Sent("requestSettings").FindAll(c => (string)c.Args[0] == key).ConvertAll(c => Arg(c, 1)).ToArray();
        }

        // The quick settings' do-not-disturb button, and the status bar's sign that shows the mode.
        private GameObject DontDisturbQ()
        {
            GameObject root = Hidden("Settings");
            // The sign is an Image whose enabled flag shows the mode.
            Make("Settings/SignalCanvas/DontDisturbSignManager", typeof(Image), typeof(DontDisturbControllerQ));
            DontDisturbUIControllerQ dnd = Add<DontDisturbUIControllerQ>("Settings/DontDisturb");
            Sprites(dnd, "dontDisturb");
            Set(dnd, "settingsTextTr", Label("Settings/Label"));
            Set(dnd, "btnScale", Make("Settings/DontDisturb", typeof(Animator)).GetComponent<Animator>());
            Set(dnd, "backgroundSprite", Img("Settings/DontDisturb/Background"));
            Set(dnd, "disturbImage", Img("Settings/DontDisturb/Icon"));
            return root;
        }

        [Fact]
        public void DoNotDisturbTogglesOnlyWhenAndroidAcceptsAndTheSignFollows()
        {
            AndroidSide.Answer("requestSettings", "evt_get_no_disturb", 0);
            DontDisturbQ().SetActive(true);
            EngineHost.Frame();
            Image sign = GameObject.Find("DontDisturbSignManager").GetComponent<Image>();
            Image icon = GameObject.Find("Settings/DontDisturb/Icon").GetComponent<Image>();
            Assert.False(sign.enabled);
            Assert.Same(mOff, icon.sprite);

            // The click sends 1 and, once accepted, turns on the icon and the sign and stores the
            // mode in WalleXData.
            EngineHost.PointerClick(GameObject.Find("Settings/DontDisturb"));
            Assert.Equal(new[] { 1 }, Sets("evt_set_no_disturb"));
            Assert.True(sign.enabled);
            Assert.Same(mOn, icon.sprite);
            Assert.True(WalleXData.GetInstance().DontDisturbMode);

            // From here set calls answer 0, so the next click still sends 0 but nothing changes.
            AndroidSide.Answer("requestSettings", "evt_set_no_disturb", 0);
            EngineHost.PointerClick(GameObject.Find("Settings/DontDisturb"));
            Assert.Equal(new[] { 1, 0 }, Sets("evt_set_no_disturb"));
            Assert.True(sign.enabled);
            Assert.Same(mOn, icon.sprite);
            Assert.True(WalleXData.GetInstance().DontDisturbMode);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void SignShowsTheKeptModeThenWhatAndroidSays()
        {
            WalleXData.GetInstance().DontDisturbMode = true;
            AndroidSide.Answer("requestSettings", "evt_get_no_disturb", -1);
            Image sign = Make("SignalCanvas/DontDisturbSignManager", typeof(Image), typeof(DontDisturbControllerQ)).GetComponent<Image>();
            // Right after creation and before any frame, the sign already shows the kept mode.
            Assert.True(sign.enabled);
            EngineHost.Frame();
            // With the poll answering -1, the first frame disables the sign.
            Assert.False(sign.enabled);

            // The settings button reads the mode on Awake and keeps it for the next sign.
            AndroidSide.Answer("requestSettings", "evt_get_no_disturb", 1);
            // No frame runs here, yet the mode and the icon already reflect the answer 1 once the
            // button is activated.
            DontDisturbQ().SetActive(true);
            Assert.True(WalleXData.GetInstance().DontDisturbMode);
            Assert.Same(mOn, GameObject.Find("Settings/DontDisturb/Icon").GetComponent<Image>().sprite);
        }

        [Fact]
        public void OlderDoNotDisturbFlipsOnlyWhenAcceptedAndOffersTheOtherMode()
        {
            ControllerModels();
            AndroidSide.Answer("getStringByName", "settings_enable_do_not_disturb", "Enable");
            AndroidSide.Answer("getStringByName", "settings_disable_do_not_disturb", "Disable");
            // The set call answers 0 from the start, so the first click is refused.
            AndroidSide.Answer("requestSettings", "evt_set_no_disturb", 0);
            DontDisturbUIController dnd = Add<DontDisturbUIController>("Settings/DontDisturb");
            Make("Settings/DontDisturb", typeof(Image), typeof(Animator));
            Sprites(dnd, "dontDisturb");
            Transform label = Label("Settings/Label");
            Set(dnd, "settingsTextTr", label);
            EngineHost.Frame();
            Image icon = dnd.GetComponent<Image>();
            Text text = label.Find("Text").GetComponent<Text>();
            Assert.Same(mOff, icon.sprite);
            // The label offers the opposite of the current mode: while off it shows the enable
            // text, and once on it shows the disable text.
            Assert.Equal("Enable", text.text);

            EngineHost.PointerEnter(dnd.gameObject);
            EngineHost.PointerClick(dnd.gameObject);
            // The refused click leaves the icon off, showing the hover sprite because the pointer
            // is still over it.
            Assert.Same(mOffHover, icon.sprite);
            Assert.True(label.gameObject.activeSelf);

            AndroidSide.Answer("requestSettings", "evt_set_no_disturb", 1);
            EngineHost.PointerClick(dnd.gameObject);
            Assert.Same(mOnHover, icon.sprite);
            Assert.Equal("Disable", text.text);
            EngineHost.PointerExit(dnd.gameObject);
            Assert.Same(mOn, icon.sprite);
            Assert.False(label.gameObject.activeSelf);
            // Both clicks sent 1, because the refused first click left the mode off.
            Assert.Equal(new[] { 1, 1 }, Sets("evt_set_no_disturb"));
            Assert.Empty(EngineHost.Errors);
        }

        // The settings dock's background music button, "BGM".
        private BGMUIController Music()
        {
            BGMUIController bgm = Add<BGMUIController>("Settings/BGM");
            Make("Settings/BGM", typeof(Image), typeof(Animator));
            Sprites(bgm, "bgm");
            Set(bgm, "settingsTextTr", Label("Settings/Label"));
            return bgm;
        }

        [Fact]
        public void MusicButtonSendsTheOtherStateAndItsIconFollowsAndroidsCallbacks()
        {
            // The environment controller at this path is reached at the end of the test through
            // EnviromentController.Instance.
            Make("WalleXSceneManager/Enviroment", typeof(EnviromentController));
            AndroidSide.Answer("getStringByName", "settings_enable_background_audio", "Music on");
            AndroidSide.Answer("getStringByName", "settings_disable_background_audio", "Music off");
            AndroidSide.Answer("requestSettings", "evt_get_bgm", 1);
            BGMUIController bgm = Music();
            Image icon = bgm.GetComponent<Image>();
            Text text = GameObject.Find("Settings/Label/Text").GetComponent<Text>();
            EngineHost.Frame();
            Assert.Same(mOn, icon.sprite);
            // While music is on, the label offers to turn it off.
            Assert.Equal("Music\u00a0off", text.text);

            EngineHost.PointerClick(bgm.gameObject);
            // The click sends 0, the opposite of on, but the icon waits for Android's callback.
            Assert.Equal(new[] { 0 }, Sets("evt_set_bgm"));
            Assert.Same(mOn, icon.sprite);
            // SetBgmStateCallback with "0" turns the icon off and switches the label to the on
            // action, so the next click sends 1.
            Assert.True(EngineHost.SendMessage("BGM", "SetBgmStateCallback", "0"));
            Assert.Same(mOff, icon.sprite);
            Assert.Equal("Music\u00a0on", text.text);
            EngineHost.PointerClick(bgm.gameObject);
            Assert.Equal(new[] { 0, 1 }, Sets("evt_set_bgm"));

            // BgmStateChanged with "true" turns the icon back on.
            Assert.True(EngineHost.SendMessage("BGM", "BgmStateChanged", "true"));
            Assert.Same(mOn, icon.sprite);
            // Starting and stopping the star music each send exactly one Android call.
            EnviromentController.Instance.StartStarBgm();
            Assert.Single(Sent("playBgmByUnity"));
            EnviromentController.Instance.StopStarBgm();
            Assert.Single(Sent("pauseBgm"));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void MusicStaysOnWhenTheReadFailsAndOnlyExactOnTextsTurnItOn()
        {
            ControllerModels();
            // When the read answers -1, music is still shown as on.
            AndroidSide.Answer("requestSettings", "evt_get_bgm", -1);
            BGMUIController bgm = Music();
            Image icon = bgm.GetComponent<Image>();
            EngineHost.Frame();
            Assert.Same(mOn, icon.sprite);
            EngineHost.PointerEnter(bgm.gameObject);
            Assert.Same(mOnHover, icon.sprite);

            // Only the exact text "true" means on for this message, so "True" turns it off.
            EngineHost.SendMessage("BGM", "BgmStateChanged", "True");
            Assert.Same(mOffHover, icon.sprite);
            // SetBgmStateCallback takes "1" as on, so "true" sent to it means off.
            EngineHost.SendMessage("BGM", "SetBgmStateCallback", "1");
            Assert.Same(mOnHover, icon.sprite);
            EngineHost.SendMessage("BGM", "SetBgmStateCallback", "true");
            Assert.Same(mOffHover, icon.sprite);
            // Leaving drops the hover sprite but keeps the off state.
            EngineHost.PointerExit(bgm.gameObject);
            Assert.Same(mOff, icon.sprite);
        }
    }
}
