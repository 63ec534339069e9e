/*
 * Tests of the Nolo controller tutorial and the Nolo USB dialog. NoloScene reports a Nolo product
 * model, builds the tutorial panel's image, description, video and exit inactive, wires their
 * fields, and then activates the root. The tests change headset values and keys to step through
 * the tutorial, checking the "n/4" description, the sprite, the video clip and the panel position.
 * When the tutorial ends they check the launch request or the return home, plus the stored flags.
 */
using System.Linq;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Launcher.Tests
{
    public class GuideNoloTutorialTests : GuideKit
    {
        /// <summary>
        /// Part reaches these children through transform.Find from the Nolo object. GameObject.Find
        /// would miss any child that is inactive.
        /// </summary>
        private const string ROOT = "Nolo/Oobe/";
        private const string NOLO_HOME = "com.nolovr.nolohome.galvorio";

        /// <summary>
        /// Three one-pixel sprites, one per image step: 0 for the welcome, 1 from step 1/4, 2 at
        /// step 4/4.
        /// </summary>
        private readonly Sprite[] mSprites = Enumerable.Range(0, 3)
            .Select(i => Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0f, 0f), 100f)).ToArray();
        /// <summary>
        /// Two separate clips let Assert.Same tell the direction video from the recentre video.
        /// </summary>
        private readonly VideoClip mDirectionClip = new VideoClip();
        private readonly VideoClip mRecenterClip = new VideoClip();

        private static GameObject Part(string path)
        {
            return GameObject.Find("Nolo").transform.Find("Oobe/" + path).gameObject;
        }

        /// <summary>NoloOobeSimpleScene with a Nolo controller: the panel's image, description and video, and the exit.</summary>
        private NoloOobeManager NoloScene()
        {
            // The product model is set before the scene loads, so a Nolo controller is reported
            // from the start.
            Headset.SetValue("prod_model", "nolo cv1 air");
            ManagerScene(" NoloOobeSimpleScene");
            GameObject root = Make("Nolo/Oobe");
            // The root stays inactive while fields are set, so the scripts only run once
            // everything they use is wired.
            root.SetActive(false);
            PreviousPageOobe exit = ExitButton(ROOT);
            NoloOobeImage image = Add<NoloOobeImage>(ROOT + "Panel/Image");
            Set(image, "oobeSprites", mSprites);
            Set(image, "currentImage", image.gameObject.AddComponent<Image>());
            NoloDescription description = Add<NoloDescription>(ROOT + "Panel/Description");
            Set(description, "descriptionText", description.gameObject.AddComponent<Text>());
            Make(ROOT + "Panel/Video", typeof(VideoPlayer), typeof(RawImage));
            NoloVideo video = Add<NoloVideo>(ROOT + "Panel/Video");
            Set(video, "directionVideo", mDirectionClip);
            Set(video, "recenterVideo", mRecenterClip);
            NoloOobeManager manager = Add<NoloOobeManager>("Nolo/Oobe");
            Set(manager, "previousOobe", exit);
            root.SetActive(true);
            EngineHost.Frame();
            return manager;
        }

        private static string Description()
        {
            return Part("Panel/Description").GetComponent<Text>().text;
        }

        [Fact]
        public void StepsAdvanceOnTurningRoundHeightRecentreAndAKeyThenTheNoloAppComesBack()
        {
            AndroidSide.Answer("getStringByName", "text_oobe_nolo_step0", "Welcome");
            AndroidSide.Answer("getStringByName", "text_oobe_nolo_step3", "Stand back");
            AndroidSide.Answer("getNoloPermissionConfirm", true);
            AndroidSide.Answer("getPrePakcageName", NOLO_HOME);
            AndroidSide.Answer("request", "LAUNCH_APP", true);
            NoloScene();
            Image image = Part("Panel/Image").GetComponent<Image>();
            VideoPlayer video = Part("Panel/Video").GetComponent<VideoPlayer>();
            Assert.Equal("Welcome", Description());
            Assert.Same(mSprites[0], image.sprite);
            Assert.False(Part("PanelExit").activeSelf);

            // After 3.2 s the welcome gives way to step 1/4, and the sprite changes to the second
            // one.
            EngineHost.RunFor(3.2f);
            Assert.EndsWith(" 1/4", Description());
            Assert.Same(mSprites[1], image.sprite);

            // Turning round moves the panel behind the user; turning back to it is the next step.
            Headset.SetValue("turn_around", "true");
            EngineHost.Frames(3);
            // The first turn moves the panel to z -2286. A second of turn_around false leaves it
            // there, and turning again brings it back to 0. That return is step 2/4, with the
            // direction video playing and the image hidden.
            Assert.Equal(-2286f, Part("Panel").transform.localPosition.z);
            Headset.SetValue("turn_around", "false");
            EngineHost.RunFor(1f);
            Assert.Equal(-2286f, Part("Panel").transform.localPosition.z);
            Headset.SetValue("turn_around", "true");
            EngineHost.Frames(2);
            Assert.Equal(0f, Part("Panel").transform.localPosition.z);
            Assert.Equal("Stand back 2/4", Description());
            Assert.True(video.gameObject.activeSelf);
            Assert.Same(mDirectionClip, video.clip);
            Assert.True(video.isPlaying);
            Assert.False(image.enabled);

            // init_position moves on to 3/4 with the recentre clip. init_posture then moves to
            // 4/4, hides the video and shows the third sprite.
            Headset.SetValue("init_position", "true");
            EngineHost.Frames(2);
            Assert.EndsWith(" 3/4", Description());
            Assert.Same(mRecenterClip, video.clip);
            Headset.SetValue("init_posture", "true");
            EngineHost.Frames(2);
            Assert.EndsWith(" 4/4", Description());
            Assert.False(video.gameObject.activeSelf);
            Assert.Same(mSprites[2], image.sprite);

            // The Red key ends the tutorial. Within 0.6 s a LAUNCH_APP request is sent whose JSON
            // names the package from getPrePakcageName. The flag and the stored step both go back
            // to 0.
            Tap(ButtonType.RedButton);
            EngineHost.RunFor(0.6f);
            Assert.Equal(new object[] { "LAUNCH_APP", "{\"appType\":\"Native\",\"param\":[\"" + NOLO_HOME + "\"]}" },
                Sent("request").Last().Args);
            Assert.Equal(0, PlayerPrefs.GetInt("needShowNoloOOBE", 1));
            Assert.Equal(0, WalleXData.GetInstance().NoloOobeStep);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void AfterTheNoloServiceStartsTheRecentreStepStillWaitsForTheUserThenTheTutorialEndsAtHome()
        {
            // A stored step of 4 resumes at the screen shown as 3/4.
            WalleXData.GetInstance().NoloOobeStep = 4;
            NoloScene();
            Assert.EndsWith(" 3/4", Description());

            // The service-start message must not move the tutorial on, even after 30 frames,
            // though it does set active_6dof_ctrl to true.
            Assert.True(EngineHost.SendMessage("WalleXSceneManager", "OnNoloServiceStart", ""));
            EngineHost.Frames(30);
            Assert.EndsWith(" 3/4", Description());
            Assert.Equal("true", Headset.GetValue("active_6dof_ctrl"));
            Headset.SetValue("init_posture", "true");
            EngineHost.Frames(2);
            Assert.EndsWith(" 4/4", Description());

            // With no previous package answered, the Red key here ends at home.
            Tap(ButtonType.RedButton);
            AssertWentHome();
            Assert.Equal(0, PlayerPrefs.GetInt("needShowNoloOOBE", 1));
        }

        [Fact]
        public void UsbDialogNamesTheNoloAppFromTheLibrary()
        {
            AndroidSide.Answer("getStringByName", "toast_access_usb_allow", "Allow");
            ManagerScene(" TitleScene");
            // The library response maps the Nolo package to "Nolo Home". The dialog passes that
            // name into its toast_access_usb string lookup.
            EngineHost.SendMessage("WalleXSceneManager", "OnLibraryResponse",
                "{\"LibraryContents\":[{\"packageName\":\"" + NOLO_HOME + "\",\"appName\":\"Nolo Home\",\"lastOpenedTime\":\"0\",\"installedTime\":\"0\"}]}");
            GameObject dialog = Make("Title/NoloDialog");
            dialog.SetActive(false);
            NoloDialog script = dialog.AddComponent<NoloDialog>();
            Set(script, "content", Add<Text>("Title/NoloDialog/Content"));
            Set(script, "agreeText", Add<Text>("Title/NoloDialog/Agree"));
            Set(script, "disagreeText", Add<Text>("Title/NoloDialog/Disagree"));
            dialog.SetActive(true);
            EngineHost.Frame();

            Assert.Contains(Sent("getStringByName"), c => c.Args.SequenceEqual(new object[] { "toast_access_usb", "Nolo Home" }));
            Assert.Equal("Allow", dialog.transform.Find("Agree").GetComponent<Text>().text);
        }
    }
}
