/*
 * Checks the rules the app's jobs depend on, one unit at a time: half-step rounding of levels, the
 * bounded first-in-first-out buffer, the service registry, the stored chart mode and first-run
 * record, level grades, and sound priority. These tests share the class, its console capture and
 * its settings provider with the job tests, so the same per-test setup and disposal apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Marketplace;
using Microsoft.Xna.Framework;
using QuakeDetector.Converters;
using QuakeDetector.Model;
using QuakeDetector.Providers;
using Xunit;

namespace QuakeDetector.Tests {
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public partial class QuakeDetectorTests {
        [Theory]
        [InlineData(6.4, 6.0f)]
        [InlineData(6.5, 6.5f)]
        [InlineData(6.9, 6.5f)]
        [InlineData(-0.2, -0.5f)]
        public void LevelsRoundDownToTheHalf(double value, float expected) {
            // Values round toward negative infinity, so -0.2 becomes -0.5 rather than 0.
            Assert.Equal(expected, new FloatToHalfStringConverter().Convert(value, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TheFifoDropsTheOldestOnceFullAndRefusesAnIndexPastCount() {
            var fifo = new LimitedFifo<int>(2);
            fifo.Add(1);
            fifo.Add(2);
            // A third item in a capacity-2 buffer drops 1, the oldest, and index 0 is then the
            // oldest item kept.
            fifo.Add(3);
            Assert.Equal(2, fifo.Count);
            Assert.Equal(2, fifo[0]);
            Assert.Equal(3, fifo[1]);
            Assert.Throws<IndexOutOfRangeException>(() => fifo[2]);
        }

        [Fact]
        public void TheServiceProviderRefusesBadServices() {
            var services = new AppServiceProvider();
            Assert.Throws<ArgumentNullException>(() => services.AddService(null, "text"));
            Assert.Throws<ArgumentNullException>(() => services.AddService(typeof(string), null));
            // A service that is not an instance of the given type is refused.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(string), 1));
            services.AddService(typeof(string), "text");
            // Registering a type twice is refused, and the first service is kept.
            Assert.Throws<ArgumentException>(() => services.AddService(typeof(string), "again"));
            Assert.Equal("text", services.GetService(typeof(string)));
            // A type that was never registered throws rather than returning null.
            Assert.Throws<KeyNotFoundException>(() => services.GetService(typeof(int)));
        }

        [Fact]
        public void AnUnknownStoredChartModeIsReadAsFilled() {
            // 7 names no mode, so the provider falls back to Filled.
            IsolatedStorageSettings.ApplicationSettings["ChartMode"] = 7;
            Assert.Equal(ChartMode.Filled, this.settings.ChartMode);
        }

        [Fact]
        public void TheFirstRunIsRecordedOnceAndTheTrialNeedsBuyingAfterThreeDays() {
            IsolatedStorageSettings.ApplicationSettings.Remove("FirstRun");
            // Reading FirstRun records the run, so only the first read after removal is true, and
            // that read stores today's date.
            Assert.True(this.settings.FirstRun);
            Assert.False(this.settings.FirstRun);
            Assert.Equal(DateTime.Today, this.settings.FirstRunDate);
            Assert.False(this.settings.NeedToBuy);

            // Four days ago is past the three-day trial.
            this.settings.FirstRunDate = DateTime.Today.AddDays(-4);
            Assert.True(this.settings.NeedToBuy);
            // Buying clears the need however old the first run is.
            LicenseInformation.Purchased = true;
            Assert.False(this.settings.NeedToBuy);
        }

        [Fact]
        public void ALevelMissingFromTheGradesNeverFires() {
            LicenseInformation.Purchased = true;
            this.settings.InfoLevelEnabled = true;
            this.settings.WarningLevelEnabled = this.settings.AlarmLevelEnabled = false;
            this.settings.InfoLevel = 4.2f;
            // Each check uses a fresh logic and one reading, and 4.2 is not one of the grades, so
            // it cannot fire while 4 can.
            new QuakeDetectorLogic().Analyse(new Vector3(1, 1, 1));
            Assert.Empty(this.Played());

            this.settings.InfoLevel = 4;
            new QuakeDetectorLogic().Analyse(new Vector3(1, 1, 1));
            Assert.Equal(new[] { "sounds/info" }, this.Played());
        }

        [Fact]
        public void AHigherSoundIsNeverCutByALowerOne() {
            // The first provider's alarm is still playing, so its warning and info are not heard.
            // In the second provider, info is dropped under the warning, but the alarm cuts in.
            var sounds = new AlertsSoundsProvider();
            sounds.PlaySound(SoundType.Alarm);
            sounds.PlaySound(SoundType.Warning);
            sounds.PlaySound(SoundType.Info);
            sounds = new AlertsSoundsProvider();
            sounds.PlaySound(SoundType.Warning);
            sounds.PlaySound(SoundType.Info);
            sounds.PlaySound(SoundType.Alarm);
            Assert.Equal(new[] { "sounds/alarm", "sounds/warning", "sounds/alarm" }, this.Played());
        }
    }
}
