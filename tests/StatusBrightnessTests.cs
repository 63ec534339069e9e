/*
 * Builds the quick-settings brightness tile and the older brightness tile from scene objects,
 * wires their fields with the kit's Set helper, then drives them with pointer events, controller
 * swipes and canned Android answers. Each test checks one level three ways: the evt_set_brightness
 * values sent, the circle's fillAmount, and how many of the ten bar blocks carry the on color.
 * BrightnessQ and the older test set mPath before Bar and Block run, because both build their
 * paths from it. The Vr2 layout runs levels up to 9 and the Halliday layout up to 4.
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
    public class StatusBrightnessTests : StatusKit
    {
        /// <summary>
        /// Path of the tile under test, which BrightnessQ or the older test sets; Bar, Block and
        /// the assertions build child paths from it.
        /// </summary>
        private string mPath;
        private Image mCircle;

        private GameObject Block(int i)
        {
            // Reaches block i through Make by its path, the same way the tests reach the bar, icon
            // and version groups.
            return Make(mPath + "/Bar/Block" + i);
        }

        // Blocks up to the level are filled, the rest blank.
        private int Filled()
        {
            // Counts over all ten blocks, so level 3 gives 4 filled blocks (0 to 3) and level 9
            // gives all 10.
            return Enumerable.Range(0, 10).Count(i => Block(i).GetComponent<Image>().color.Equals(Define.SETTINGS_UI_ON_COLOR));
        }

        private static int[] Sets()
        {
            // Every brightness value sent so far, in order: the requestSettings calls whose first
            // argument is evt_set_brightness, reduced to their second argument.
            return Sent("requestSettings").Where(c => (string)c.Args[0] == "evt_set_brightness").Select(c => Arg(c, 1)).ToArray();
        }

        private static int LastSet()
        {
            // Throws when nothing has been sent yet, since Last needs at least one element.
            return Sets().Last();
        }

        private void Bar<TBar, TChange, TBlock>() where TBar : Component where TChange : Component
        {
            // Builds the bar that both tile kinds share: Reduce and Add buttons of type TChange
            // and ten blocks of type TBlock, each with an Image and an Animator, assigned to the
            // bar's reduce, add and blocks fields.
            TBar b = Add<TBar>(mPath + "/Bar");
            TChange reduce = Make(mPath + "/Bar/Reduce", typeof(Image), typeof(Animator), typeof(TChange)).GetComponent<TChange>();
            TChange add = Make(mPath + "/Bar/Add", typeof(Image), typeof(Animator), typeof(TChange)).GetComponent<TChange>();
            Set(b, "reduce", reduce.transform);
            Set(b, "add", add.transform);
            Set(b, "blocks", Enumerable.Range(0, 10)
                .Select(i => Make(mPath + "/Bar/Block" + i, typeof(Image), typeof(Animator), typeof(TBlock)).transform).ToArray());
            // Only the quick-settings change button gets a front image; the older one is built
            // without it.
            if (typeof(TChange) == typeof(BrightnessChangeControllerQ))
            {
                Set(reduce, "mFrontImage", Img(mPath + "/Bar/Reduce/Front"));
                Set(add, "mFrontImage", Img(mPath + "/Bar/Add/Front"));
            }
        }

        // The quick settings' brightness tile under the layout group that BrightnessVersionController shows.
        private GameObject BrightnessQ(bool halliday)
        {
            ControllerModels();
            GameObject root = Hidden("Settings");
            BrightnessVersionController version = Add<BrightnessVersionController>("Settings/Version");
            // The groups go in Vr2, Halliday order, and the tests expect the version controller to
            // deactivate the group that doesn't fit the helmet model.
            Set(version, "mTransformGroup", new[] { Make("Settings/Version/Vr2").transform, Make("Settings/Version/Halliday").transform });
            // The tile lives inside the chosen group, so it is visible only while that group stays
            // active.
            mPath = "Settings/Version/" + (halliday ? "Halliday" : "Vr2") + "/Brightness";
            BrightnessControllerQ b = Add<BrightnessControllerQ>(mPath);
            // Make on the tile's own path adds the Image and the Animator that btnScale is then
            // read from.
            Make(mPath, typeof(Image), typeof(Animator));
            Set(b, "settingsTextTr", Label("Settings/Label"));
            Set(b, "btnScale", b.GetComponent<Animator>());
            // The circle's controller class follows the layout, but both layouts use the same
            // Image, whose fillAmount the tests check.
            Type circle = halliday ? typeof(BrightnessCircleControllerHalliday) : typeof(BrightnessCircleControllerWallex);
            mCircle = Make(mPath + "/Circle", typeof(Image), circle).GetComponent<Image>();
            Set(b, "valueCircle", mCircle.transform);
            Set(b, "imageLayer", Make(mPath + "/Layer", typeof(Image), typeof(BrightnessLayerControllerQ)).transform);
            Set(b, "mBackgroundSprite", Img(mPath + "/Background"));
            Set(b, "brightnessIcon", Make(mPath + "/Icon").transform);
            Set(b, "brightnessDetails", Make(mPath + "/Details").transform);
            Bar<BrightnessBarControllerQ, BrightnessChangeControllerQ, BrightnessBlockControllerQ>();
            // valueBar points at the same Bar object that Bar() filled with buttons and blocks.
            Set(b, "valueBar", Make(mPath + "/Bar").transform);
            return root;
        }

        [Fact]
        public void BrightnessIsSentReadBackAndShownFromZeroToNine()
        {
            // This model keeps the Vr2 group, which the assert on the Halliday group confirms.
            Headset.HelmetModel = HelmetModel.Walle;
            AndroidSide.Answer("requestSettings", "evt_get_brightness", 3);
            BrightnessQ(false).SetActive(true);
            EngineHost.RunFor(0.1f);
            Assert.False(Make("Settings/Version/Halliday").activeSelf);
            GameObject tile = GameObject.Find(mPath);
            // Level 3 shows as 0.45, and the later asserts step by 0.1 per level: 6 gives 0.75 and
            // 9 gives 1.
            Assert.Equal(0.45f, mCircle.fillAmount, 3);
            Assert.Equal(4, Filled());
            Assert.False(Make(mPath + "/Bar").activeSelf);

            // Hovering shows the bar and the details and hides the icon.
            EngineHost.PointerEnter(tile);
            Assert.True(Make(mPath + "/Bar").activeSelf);
            Assert.True(Make(mPath + "/Details").activeSelf);
            Assert.False(Make(mPath + "/Icon").activeSelf);
            EngineHost.Frame();
            // Clicking block 6 sends level 6 at once, while the circle and blocks only catch up
            // after the next RunFor.
            EngineHost.PointerClick(Block(6));
            Assert.Equal(6, LastSet());
            EngineHost.RunFor(0.1f);
            Assert.Equal(0.75f, mCircle.fillAmount, 3);
            Assert.Equal(7, Filled());

            // Four right swipes from 6 send 7, 8, 9 and 9 again, because the level stops at 9 but
            // every swipe still sends.
            for (int i = 0; i < 4; i++)
            {
                Headset.Controller(1).Swipe(Headset.SwipeDirection.Right);
                EngineHost.Frame();
            }
            Assert.Equal(new[] { 6, 7, 8, 9, 9 }, Sets());
            EngineHost.RunFor(0.1f);
            Assert.Equal(1f, mCircle.fillAmount, 3);
            Assert.Equal(10, Filled());

            EngineHost.PointerExit(tile);
            Assert.False(Make(mPath + "/Bar").activeSelf);
            Assert.True(Make(mPath + "/Icon").activeSelf);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void HallidayBrightnessStopsAtFour()
        {
            // With this model the version controller hides the Vr2 group instead.
            Headset.HelmetModel = (HelmetModel)2;
            AndroidSide.Answer("requestSettings", "evt_get_brightness", 3);
            BrightnessQ(true).SetActive(true);
            EngineHost.RunFor(0.1f);
            Assert.False(Make("Settings/Version/Vr2").activeSelf);
            // The same level 3 fills 0.75 here, and level 4 fills 0.95, a step of 0.2.
            Assert.Equal(0.75f, mCircle.fillAmount, 3);

            EngineHost.PointerEnter(GameObject.Find(mPath));
            EngineHost.Frame();
            // Both Add clicks from 3 send 4, the top of this layout.
            EngineHost.PointerClick(GameObject.Find(mPath + "/Bar/Add"));
            EngineHost.PointerClick(GameObject.Find(mPath + "/Bar/Add"));
            Assert.Equal(new[] { 4, 4 }, Sets());
            EngineHost.RunFor(0.1f);
            Assert.Equal(0.95f, mCircle.fillAmount, 3);
            Assert.Equal(5, Filled());

            // Leaving the bar reports how the level was changed.
            EngineHost.PointerEnter(Block(0));
            // Reduce takes the level from 4 to 3, which is the last value in the report.
            EngineHost.PointerClick(GameObject.Find(mPath + "/Bar/Reduce"));
            EngineHost.PointerExit(Block(0));
            // Exactly one report call is expected, and the asserts compare only its arguments
            // after the first.
            JavaCall report = Sent("requestReportBrightnessData").Single();
            Assert.Equal(new object[] { true, false, 3 }, report.Args.Skip(1));
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void OlderBrightnessShowsWhatAndroidReadsBack()
        {
            ControllerModels();
            GameObject root = Hidden("Settings");
            // The older tile sits straight under Settings with no version group, and its bar has
            // no front images.
            mPath = "Settings/Brightness";
            BrightnessController b = Add<BrightnessController>(mPath);
            Make(mPath, typeof(Image), typeof(Animator));
            Set(b, "settingsTextTr", Label("Settings/Label"));
            mCircle = Make(mPath + "/Circle", typeof(Image), typeof(BrightnessCircleController)).GetComponent<Image>();
            Set(b, "valueCircle", mCircle.transform);
            Set(b, "imageLayer", Make(mPath + "/Layer", typeof(Image), typeof(BrightnessLayerController)).transform);
            Bar<BrightnessBarController, BrightnessChangeController, BrightnessBlockController>();
            Set(b, "valueBar", Make(mPath + "/Bar").transform);
            AndroidSide.Answer("requestSettings", "evt_get_brightness", 4);
            root.SetActive(true);
            EngineHost.Frame();
            // Level 4 fills 0.5, and level 5 further down fills 0.58.
            Assert.Equal(0.5f, mCircle.fillAmount, 3);

            GameObject tile = GameObject.Find(mPath);
            // Unlike the quick-settings tile, hovering keeps the circle shown and opens no bar;
            // the bar only opens on a click.
            EngineHost.PointerEnter(tile);
            Assert.True(mCircle.gameObject.activeSelf);
            Assert.False(Make(mPath + "/Bar").activeSelf);
            EngineHost.PointerClick(tile);
            Assert.True(Make(mPath + "/Bar").activeSelf);
            EngineHost.Frame();
            // Add from 4 sends 5, and the display updates without waiting for a RunFor.
            EngineHost.PointerClick(GameObject.Find(mPath + "/Bar/Add"));
            Assert.Equal(5, LastSet());
            Assert.Equal(0.58f, mCircle.fillAmount, 3);
            Assert.Equal(6, Filled());

            // A refused set reads the old value back.
            AndroidSide.Answer("requestSettings", "evt_set_brightness", 0);
            // The left swipe still sends 4, but with the set answered 0 the blocks and circle stay
            // at level 5.
            Headset.Controller(1).Swipe(Headset.SwipeDirection.Left);
            EngineHost.Frame();
            Assert.Equal(4, LastSet());
            Assert.Equal(6, Filled());
            Assert.Equal(0.58f, mCircle.fillAmount, 3);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
