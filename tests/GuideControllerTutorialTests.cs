/*
 * Tests of the phone-controller tutorial. OobeScene builds the tutorial scene through
 * ManagerScene: ten inactive pages with their text children, Page6's theme parts, tuned detectors,
 * the exit button, and the manager holding the page transforms. AssertPage lets five frames pass
 * and then checks that the manager's step is the one page that is active. The tests drive each
 * page with taps, holds, controller and head rotations, swipes and pointer events. They then check
 * the stored tutorial flags and the return home.
 */
using System;
using HVRCORE;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class GuideControllerTutorialTests : GuideKit
    {
        /// <summary>
        /// Entry i of PAGE_SCRIPTS is the script for Page i, and entry i of PAGE_TEXTS lists the
        /// child paths under Page i that get a Text and an OOBETextFadeInEffect. Both arrays must
        /// keep ten entries that line up with mPages.
        /// </summary>
        private static readonly Type[] PAGE_SCRIPTS =
        {
            typeof(OOBEPage1), typeof(OOBEPage2), typeof(OOBEPage_phone_placing), typeof(OOBEPage3), typeof(OOBEPage4),
            typeof(OOBEPage5), typeof(OOBEPage6), typeof(OOBEPage7), typeof(OOBEPage8), typeof(OOBEPage9)
        };

        private static readonly string[][] PAGE_TEXTS =
        {
            new[] { "Hello", "Text", "Continue" }, new[] { "Text", "Text1" }, new[] { "Title", "Text", "Text1" },
            new string[0], new string[0], new[] { "Text", "Text1" },
            new[] { "Title", "TextBelow/LineFirst/Text", "TextBelow/LineSecond/Text", "TextBelow/LineThird/Text", "Theme/Text", "Theme/ThemeName" },
            new[] { "Text" }, new[] { "Text" }, new[] { "Title", "Text" }
        };

        /// <summary>
        /// Filled by OobeScene. AssertPage reads activeSelf from it, so its index must equal the
        /// PageStep value.
        /// </summary>
        private GameObject[] mPages = new GameObject[10];

        /// <summary>OOBESimpleScene: the manager, its ten pages (inactive until shown), the exit button and the detectors.</summary>
        private OOBEManager OobeScene()
        {
            ManagerScene(" OOBESimpleScene");
            for (int i = 0; i < mPages.Length; i++)
            {
                // Page i is made at "OOBE/Page"+i, so the array index, the object path and the
                // PageStep number all agree.
                mPages[i] = Make("OOBE/Page" + i);
                mPages[i].SetActive(false);
                foreach (string text in PAGE_TEXTS[i])
                {
                    Make("OOBE/Page" + i + "/" + text, typeof(Text), typeof(OOBETextFadeInEffect));
                }
                mPages[i].AddComponent<Animator>();
            }
            // Page6 also needs a LineTwo animator, five theme images and a theme label. The label
            // starts at "1", and the slide check later expects "2".
            Make("OOBE/Page6/LineTwo", typeof(Animator));
            foreach (string image in new[] { "LeftBeyond", "Left", "Middle", "Right", "RightBeyond" })
            {
                Make("OOBE/Page6/Theme/ThemeImage" + image, typeof(Image));
            }
            Make("OOBE/Page6/Theme/Text").GetComponent<Text>().text = "1";
            // Scripts are attached in a second pass, after every page and Page6's extra parts
            // exist.
            for (int i = 0; i < mPages.Length; i++)
            {
                mPages[i].AddComponent(PAGE_SCRIPTS[i]);
            }
            // Small full sums on Page5 and Page7 let a dozen controller swings or eight head turns
            // finish those pages.
            Set(mPages[5].GetComponent<OOBEPage5>(), "mShakeAngleSumInit", 0.1f);
            Set(mPages[5].GetComponent<OOBEPage5>(), "mShakeAngleSumFull", 1f);
            Set(mPages[7].GetComponent<OOBEPage7>(), "mSwayAngleFull", 1f);

            // A turn past 60 degrees between two samples counts 0.5, a small one nothing.
            HVRJoystickShakeDetector shake = Add<HVRJoystickShakeDetector>("OOBE/Shake");
            Set(shake, "mShakeAngleWideMargin", 60f);
            Set(shake, "mShakeAngleWideMarginModification", 0.5f);
            Set(shake, "mShakeAngleSliceMargin", 10f);
            Set(shake, "mShakeAngleMiddleMarginModification", 0.2f);
            Add<HVRHeadSwayDetector>("OOBE/Sway");

            Make("OOBE/Exit/Text", typeof(Text));
            Make("OOBE/Exit", typeof(Animator), typeof(OOBEExitButton));
            OOBEManager manager = Add<OOBEManager>("OOBE");
            // The transforms are passed in index order, so transform i is the page for PageStep i.
            Set(manager, "mPageTransform", Array.ConvertAll(mPages, p => p.transform));
            return manager;
        }

        private void AssertPage(OOBEManager manager, OOBEManager.PageStep step)
        {
            EngineHost.Frames(5);
            Assert.Equal(step, manager.GetPageNumber());
            for (int i = 0; i < mPages.Length; i++)
            {
                // Exactly one page may be active: the one whose index equals the step.
                Assert.Equal(i == (int)step, mPages[i].activeSelf);
            }
        }

        [Fact]
        public void PagesAdvanceOnTheirInputsAndTheLastOneSavesTheTutorialDoneAndGoesHome()
        {
            OOBEManager manager = OobeScene();
            Image fade = GameObject.Find("WalleXSceneManager/Fading").GetComponent<Image>();
            AssertPage(manager, OOBEManager.PageStep.WelcomePage);
            // The welcome page starts with the veil at 0.9 alpha.
            Assert.Equal(0.9f, fade.color.a, 3);

            // The pages' continue text asks for the touchpad.
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.AdjustPupilDistanceTutorial);
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.PhonePlacingTutorial);
            // The phone-placing page moves on with the App key, not the touchpad.
            Tap(ButtonType.HVR_BUTTON_APP);
            AssertPage(manager, OOBEManager.PageStep.JoystickKeyIntroFrontview);
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.JoystickKeyIntroSideview);
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.JoystickRotateControlTutorial);

            // Turning the controller to and fro lifts the dark veil until the page moves on by itself.
            for (int i = 0; i < 12; i++)
            {
                // Even frames face forward and odd frames face 90 degrees about y, so every sample
                // is a swing wider than the 60-degree margin set above.
                Pad.Rotation = i % 2 == 0 ? Quaternion.identity : Quaternion.Euler(0f, 90f, 0f);
                EngineHost.Frame();
            }
            AssertPage(manager, OOBEManager.PageStep.JoystickTouchpadSlideTutorial);
            Assert.Equal(0f, fade.color.a, 3);

            // A press counts only once a swipe has brought the starry-night theme to the middle.
            Pad.Swipe(Headset.SwipeDirection.Right);
            EngineHost.Frame();
            Animator slide = mPages[6].GetComponent<Animator>();
            // The swipe only sets the animator's trigger bool. The tap right after it still leaves
            // the page in place.
            Assert.True(slide.GetBool("ClickToNextPageTriggerRight"));
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.JoystickTouchpadSlideTutorial);
            // The right-slide exit is called directly to finish the slide. It moves the theme
            // label from "1" to "2", after which a tap is accepted.
            new OOBEPage6_RightSlide { mLeftOrRightSwipe = "right" }.OnStateExit(slide, default(AnimatorStateInfo), 0);
            Assert.Equal("2", mPages[6].transform.Find("Theme/Text").GetComponent<Text>().text);
            EngineHost.Frame();
            Tap(ButtonType.HVR_BUTTON_TOUCHPAD);
            AssertPage(manager, OOBEManager.PageStep.HelmetRotateControlTutorial);

            for (int i = 0; i < 8; i++)
            {
                // Eight alternating 90-degree head turns feed the sway detector against Page7's
                // full sway of 1.
                Headset.HeadRotation = i % 2 == 0 ? Quaternion.identity : Quaternion.Euler(0f, 90f, 0f);
                EngineHost.Frame();
            }
            AssertPage(manager, OOBEManager.PageStep.CentralViewTutorial);

            // The recentre page wants the Home key held; a short press does nothing there.
            Tap(ButtonType.HomeButton);
            AssertPage(manager, OOBEManager.PageStep.CentralViewTutorial);
            Hold(ButtonType.HomeButton);
            AssertPage(manager, OOBEManager.PageStep.HomepageTutorial);

            // On the last page a Home tap ends the tutorial. needShowOOBE is read with a default
            // of 1, so only a stored 0 passes. WalleXData's copy of the flag must be cleared too.
            Tap(ButtonType.HomeButton);
            EngineHost.Frames(3);
            Assert.Equal(0, PlayerPrefs.GetInt("needShowOOBE", 1));
            Assert.False(WalleXData.GetInstance().NeedShowOOBE);
            AssertWentHome();
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void ATutorialLeftMidwayResumesAtItsPageAndTheExitButtonEndsItFromThere()
        {
            // The Android side supplies the quit label that the exit button shows on hover.
            AndroidSide.Answer("getStringByName", "operation_guidance_quit", "Quit");
            // The saved page is set before the scene is built, so the manager opens there. On that
            // page the veil is already clear.
            WalleXData.GetInstance().mCurrentState.OobePage = (int)OOBEManager.PageStep.HelmetRotateControlTutorial;
            OOBEManager manager = OobeScene();
            AssertPage(manager, OOBEManager.PageStep.HelmetRotateControlTutorial);
            Assert.Equal(0f, GameObject.Find("WalleXSceneManager/Fading").GetComponent<Image>().color.a, 3);

            GameObject exit = GameObject.Find("OOBE/Exit");
            Text label = exit.transform.Find("Text").GetComponent<Text>();
            // Hovering shows the exit label with the looked-up text, and leaving hides it again.
            EngineHost.PointerEnter(exit);
            Assert.True(label.gameObject.activeSelf);
            Assert.Equal("Quit", label.text);
            EngineHost.PointerExit(exit);
            Assert.False(label.gameObject.activeSelf);

            // Clicking exit resets the saved page to 0, clears the tutorial flag and goes home.
            EngineHost.PointerClick(exit);
            Assert.Equal(0, WalleXData.GetInstance().mCurrentState.OobePage);
            Assert.Equal(0, PlayerPrefs.GetInt("needShowOOBE", 1));
            AssertWentHome();
        }

        [Fact]
        public void ATouchpadDragBeforeAnyPageListensForSwipesRaisesNoError()
        {
            OOBEManager manager = OobeScene();
            // The swipe detector is added after the scene is built. A 40-unit drag on x while the
            // welcome page shows must neither change the page nor log an error.
            Add<HVRSwipeDetector>("OOBE/Swipe");
            AssertPage(manager, OOBEManager.PageStep.WelcomePage);

            Pad.TouchDown(new Vector2(0f, 0f));
            EngineHost.Frame();
            Pad.TouchMove(new Vector2(40f, 0f));
            EngineHost.Frame();
            Pad.TouchUp();
            EngineHost.Frames(2);
            AssertPage(manager, OOBEManager.PageStep.WelcomePage);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
