/*
 * Checks that the network retry bar follows the value Android sends through
 * OnRetryBarDataReceived: "1" shows it and "0" hides it. A click on the bar asks once more for
 * featured app data and hides the bar. Clicks are ignored for three seconds after an accepted one.
 */
using StandIn;
using UnityEngine;
using Xunit;

namespace Launcher.Tests
{
    public class SettingsRetryBarTests : SettingsKit
    {
        [Fact]
        public void BarShowsOnOneHidesOnZeroAndClickAsksForDataAgain()
        {
            StartManager();
            Headset.Controller(1).Available = true;
            FeaturedCanvasControllerV3 featured = Add<FeaturedCanvasControllerV3>("FeaturedCanvas");
            // Empty panel arrays give the featured controller nothing to lay out, so only its data
            // requests matter here.
            Set(featured, "mFeaturedPanels", new Transform[0]);
            Set(featured, "mSiblingPanels", new Transform[0]);
            TextAt("NetworkRetry/NetworkRetryBar/Text");
            GameObject bar = Make("NetworkRetry/NetworkRetryBar", typeof(Animator));
            Make("NetworkRetry", typeof(NetworkRetryBar));
            EngineHost.Frame();
            // The baseline count covers requests made during start-up, so later checks count only
            // the ones the bar triggers.
            int asked = Sent("getFeaturedAppData").Count;

            EngineHost.SendMessage("NetworkRetry", "OnRetryBarDataReceived", "0");
            Assert.False(bar.activeSelf);
            EngineHost.SendMessage("NetworkRetry", "OnRetryBarDataReceived", "1");
            Assert.True(bar.activeSelf);
            EngineHost.PointerClick(bar);
            // One click adds exactly one request and hides the bar.
            Assert.Equal(asked + 1, Sent("getFeaturedAppData").Count);
            Assert.False(bar.activeSelf);

            // Still no network: the bar is back, and a click within three seconds asks nothing.
            EngineHost.SendMessage("NetworkRetry", "OnRetryBarDataReceived", "1");
            EngineHost.PointerClick(bar);
            Assert.Equal(asked + 1, Sent("getFeaturedAppData").Count);
            Assert.True(bar.activeSelf);
            // After 3.1 seconds the cooldown is over and a click asks again.
            EngineHost.RunFor(3.1f);
            EngineHost.PointerClick(bar);
            Assert.Equal(asked + 2, Sent("getFeaturedAppData").Count);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
