/*
 * Tests the signal bar clock in two forms: the newer one either shows Android's twelve-hour text
 * or formats local time itself, and the older one picks its format by object name. Around samples
 * the expected string before and after one engine step and returns null if the minute turned over
 * in between. The tests then compare the label with itself, so a minute boundary can't fail them.
 * ClockQ keeps the time and date labels in fields for the assertions.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Launcher.Tests
{
    public class StatusClockTests : StatusKit
    {
        private Text mTime;
        private Text mDate;

        // The signal bar's clock, "Time", with the date line under it.
        private GameObject ClockQ()
        {
            GameObject root = Hidden("SignalCanvas");
            TimeControllerQ clock = Add<TimeControllerQ>("SignalCanvas/Time");
            mTime = Make("SignalCanvas/Time", typeof(Text)).GetComponent<Text>();
            mDate = Txt("SignalCanvas/Time/Date");
            Set(clock, "dateAndDayInWeek", mDate);
            return root;
        }

        /// <summary>
        /// Returns the formatted clock when it reads the same before and after act, so whatever act
        /// wrote must equal it; if the minute changed in between, it returns null.
        /// </summary>
        private static string Around(Func<DateTime, string> format, Action act)
        {
            string before = format(DateTime.Now);
            act();
            string after = format(DateTime.Now);
            return before == after ? before : null;
        }

        [Fact]
        public void ClockShowsAndroidsTwelveHourTimeAndDateOnHover()
        {
            // false picks the twelve-hour path, whose text comes verbatim from the
            // evt_get_twelve_hour_clock answer.
            AndroidSide.Answer("requestSettingsBooleanHalliday", "evt_get_twelve_or_twenty_four_hour_clock", false);
            AndroidSide.Answer("requestSettingsString", "evt_get_twelve_hour_clock", "AM 09:56");
            AndroidSide.Answer("requestSettingsString", "evt_get_date_with_format_language", "Mon, Jan 1");
            ClockQ().SetActive(true);
            EngineHost.Frame();
            Assert.Equal("AM 09:56", mTime.text);
            Assert.Equal("Mon, Jan 1", mDate.text);
            // The date line stays hidden until the time is hovered.
            Assert.False(mDate.gameObject.activeSelf);

            EngineHost.PointerEnter(mTime.gameObject);
            Assert.True(mDate.gameObject.activeSelf);
            Assert.Equal(1, Reported("event_signal_bar_time"));
            EngineHost.PointerExit(mTime.gameObject);
            Assert.False(mDate.gameObject.activeSelf);

            // A changed answer shows up within three seconds of polling.
            AndroidSide.Answer("requestSettingsString", "evt_get_twelve_hour_clock", "AM 09:57");
            EngineHost.RunFor(3f);
            Assert.Equal("AM 09:57", mTime.text);
            Assert.Empty(EngineHost.Errors);
        }

        [Fact]
        public void TwentyFourHourClockShowsTheLocalTime()
        {
            // true picks the twenty-four-hour path, which formats DateTime locally and, as
            // asserted below, makes no evt_get_twelve_hour_clock request.
            AndroidSide.Answer("requestSettingsBooleanHalliday", "evt_get_twelve_or_twenty_four_hour_clock", true);
            ClockQ().SetActive(true);
            string expected = Around(now => now.ToString("HH:mm"), EngineHost.Frame);
            Assert.Equal(expected ?? mTime.text, mTime.text);
            Assert.Empty(Sent("requestSettingsString").FindAll(c => (string)c.Args[0] == "evt_get_twelve_hour_clock"));
            EngineHost.PointerEnter(mTime.gameObject);
            Assert.Equal(2, Reported("event_signal_bar_time"));
        }

        [Fact]
        public void OlderClockFormatsByItsObjectsName()
        {
            // Both objects get the same TimeController, and only the name Time24 sets them apart.
            Text twelve = Make("Home/Time", typeof(Text), typeof(TimeController)).GetComponent<Text>();
            Text twentyFour = Make("Home/Time24", typeof(Text), typeof(TimeController)).GetComponent<Text>();
            // The twenty-four-hour check runs inside the twelve-hour Around, so both expectations
            // span the same single frame.
            string expected12 = Around(now => string.Format("{0:hh:mm tt}", now), () =>
            {
                string expected24 = Around(now => now.ToString("HH:mm"), EngineHost.Frame);
                Assert.Equal(expected24 ?? twentyFour.text, twentyFour.text);
            });
            Assert.Equal(expected12 ?? twelve.text, twelve.text);
            // Unlike the equality checks, this shape check still holds when the minute changed.
            Assert.Matches(@"^\d\d:\d\d$", twentyFour.text);
            Assert.Empty(EngineHost.Errors);
        }
    }
}
