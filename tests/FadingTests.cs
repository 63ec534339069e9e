/*
 * Tests of the fading overlay: each builds an Image with a FadingController under the scene
 * manager's Fading path, drives a fade through the controller's shared Instance, and advances the
 * engine host by frames or seconds before checking IsFading and the image's alpha. The second test
 * starts a fade-out halfway through a fade-in and expects it to run to full opacity on its own
 * timing.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class FadingTests : SceneKit
    {
        [Fact]
        public void FadeOutDarkensOverItsTimeThenFadeInClears()
        {
            GameObject fading = Make("WalleXSceneManager/Fading", typeof(Image), typeof(FadingController));
            Image image = fading.GetComponent<Image>();
            image.color = new Color(0f, 0f, 0f, 0f);

            FadingController.Instance.FadeOut(0.5f);
            // One frame is run so the fade has started before IsFading is checked.
            EngineHost.Frame();
            Assert.True(FadingController.Instance.IsFading());
            EngineHost.RunFor(0.6f);
            Assert.False(FadingController.Instance.IsFading());
            Assert.Equal(1f, image.color.a);

            FadingController.Instance.FadeIn();
            EngineHost.RunFor(0.6f);
            Assert.True(image.color.a <= 0f);
        }

        [Fact]
        public void FadeOutStartedDuringAFadeInTakesOverUntilItEnds()
        {
            GameObject fading = Make("WalleXSceneManager/Fading", typeof(Image), typeof(FadingController));
            Image image = fading.GetComponent<Image>();
            image.color = new Color(0f, 0f, 0f, 1f);

            FadingController.Instance.FadeIn(0.5f);
            EngineHost.RunFor(0.2f);
            FadingController.Instance.FadeOut(1f);
            // After 0.2 s of the fade-in, the one-second fade-out has had 0.6 s, so it is still
            // fading and not yet opaque. The next 0.5 s takes it to 1.1 s, past its end.
            EngineHost.RunFor(0.6f);
            Assert.True(FadingController.Instance.IsFading());
            Assert.True(image.color.a < 1f);
            EngineHost.RunFor(0.5f);
            Assert.False(FadingController.Instance.IsFading());
            Assert.Equal(1f, image.color.a);
        }
    }
}
