/*
 * Drives the app end to end: each test starts App, taps named elements on the current page, feeds
 * accelerometer readings, runs a game frame and checks pages, settings, sprites and console
 * output. xUnit makes a new instance for every test, so every test gets its own App and captured
 * console. Settings persist between tests, so each test sets the ones it relies on. Dispose walks
 * the frame back and resets the licence, so the next test starts on the main page in trial.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using QuakeDetector.Model;
using QuakeDetector.Providers;
using Xunit;

// The platform's state (settings, licence, started timers and sensors) is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuakeDetector.Tests {
    /// <summary>
    /// Each job through App and its frame, started as the example starts it for the phone. The
    /// speaker and the store print to the console, which the tests read.
    /// </summary>
    public partial class QuakeDetectorTests : IDisposable {
        /// <summary>
        /// Kept so Dispose can put the real console back after this test's capture.
        /// </summary>
        private readonly TextWriter standardOutput = Console.Out;
        private readonly StringWriter console = new StringWriter();
        private readonly SettingsProvider settings = new SettingsProvider();
        /// <summary>
        /// Field initializers run before the constructor body, so the app starts before the console
        /// is redirected and its start-up output is not captured.
        /// </summary>
        private readonly App app = Example.Program.Start();

        public QuakeDetectorTests() {
            Console.SetOut(this.console);
        }

        public void Dispose() {
            // Back to the start page, which stops a seismograph's timer and sensor.
            while (this.app.RootFrame.CanGoBack) {
                this.app.RootFrame.GoBack();
            }
            // Every test starts in trial, and tests that need the full version set it themselves.
            LicenseInformation.Purchased = false;
            Console.SetOut(this.standardOutput);
        }

        private PhoneApplicationPage Page {
            get { return (PhoneApplicationPage)this.app.RootFrame.Content; }
        }

        /// <summary>
        /// Looks up the x:Name on the current page only, and the cast throws if the element has
        /// another type.
        /// </summary>
        private T Find<T>(string name) {
            return (T)this.Page.FindName(name);
        }

        private void Tap(string name) {
            this.Find<UIElement>(name).Tap();
        }

        private string[] Played() {
            // For a line such as "speaker: sounds/alarm" only the second space-separated word,
            // sounds/alarm, is kept, and lines from other sources such as the store are skipped.
            return this.console.ToString().Split('\n').Where(line => line.StartsWith("speaker: ")).Select(line => line.Split(' ')[1]).ToArray();
        }

        /// <summary>
        /// Starts the seismograph, hands it the readings and returns what one frame draws.
        /// </summary>
        private (object Target, Color Color)[] Chart(params Vector3[] readings) {
            // btnStart is on the main page, so Chart must be called from there, and each call
            // opens a new seismograph page.
            this.Tap("btnStart");
            foreach (Vector3 reading in readings) {
                Accelerometer.Feed(reading);
            }
            // One frame draws whatever the fed readings left in the page's buffer, so every
            // reading must be fed before it.
            GameTimer.RunFrame();
            var screen = SharedGraphicsDeviceManager.Current.GraphicsDevice;
            // Every frame must clear the screen to the stored background colour before it draws.
            Assert.Equal(this.settings.BackgroundColor, screen.ClearColor);
            return screen.Sprites.Select(sprite => (sprite.Target, sprite.Color)).ToArray();
        }

        [Fact]
        public void StartsOnTheMainPageWhoseMenuOpensEachPage() {
            Assert.IsType<MainPage>(this.Page);
            Assert.Same(this.app.RootFrame, this.app.RootVisual);
            // Each pair is the element to tap and the page type it must open.
            var menu = new[] { ("btnStart", typeof(GamePage)), ("btnAlerts", typeof(AlertsPage)), ("btnSettings", typeof(SettingsPage)), ("imgHelp", typeof(HelpPage)) };
            foreach (var (name, page) in menu) {
                this.Tap(name);
                Assert.IsType(page, this.Page);
                // Going back each time makes the next name be looked up on the main page.
                this.app.RootFrame.GoBack();
                Assert.IsType<MainPage>(this.Page);
            }
        }

        [Fact]
        public void TheSeismographChartsEachDeltaNewestFirstAndStopsOnBack() {
            this.settings.Sensitivity = 1;
            this.settings.ChartMode = ChartMode.Points;
            // Three readings give two rows of three sprites, one per axis in red, green and blue.
            var readings = new[] { new Vector3(0, -1, 0), new Vector3(0.5f, -1, 0.25f), new Vector3(0.25f, -0.5f, 0.125f) };
            // Points sit on rows 2 and 1, offset from the axis origins 140, 240 and 340, so a zero
            // delta lands on the origin itself.
            Assert.Equal(new (object, Color)[] {
                (new Vector2(165, 2), Color.Red), (new Vector2(240, 2), Color.Green), (new Vector2(352.5f, 2), Color.Blue),
                (new Vector2(140, 1), Color.Red), (new Vector2(265, 1), Color.Green), (new Vector2(340, 1), Color.Blue)
            }, this.Chart(readings));

            var page = this.Page;
            this.app.RootFrame.GoBack();
            Accelerometer.Feed(new Vector3(1, 1, 1));
            // The page was kept before going back so its private buffer can still be read by
            // reflection after the reading fed on the main page.
            var data = (LimitedFifo<Vector3>)typeof(GamePage).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            Assert.Equal(2, data.Count);

            this.settings.ChartMode = ChartMode.Filled;
            // Filled bars run from each origin out to the point, so 140 to 165 gives width 26, 340
            // to 352.5 gives 13, and a zero delta still keeps width 1.
            Assert.Equal(new (object, Color)[] {
                (new Rectangle(140, 2, 26, 1), Color.Red), (new Rectangle(240, 2, 1, 1), Color.Green), (new Rectangle(340, 2, 13, 1), Color.Blue),
                (new Rectangle(140, 1, 1, 1), Color.Red), (new Rectangle(240, 1, 26, 1), Color.Green), (new Rectangle(340, 1, 1, 1), Color.Blue)
            }, this.Chart(readings));
        }

        [Theory]
        [InlineData(true, "sounds/info", "sounds/warning", "sounds/alarm")]
        [InlineData(false)]
        public void ReadingsOverTheLevelsPlayTheirSoundsInTheFullVersionOnly(bool purchased, params string[] sounds) {
            LicenseInformation.Purchased = purchased;
            this.settings.InfoLevel = 5;
            this.settings.WarningLevel = 6;
            this.settings.AlarmLevel = 7;
            this.settings.InfoLevelEnabled = this.settings.WarningLevelEnabled = this.settings.AlarmLevelEnabled = true;
            // Mean deltas from the moving baseline: 0.03 (info 0.025), 0.15 (warning 0.1), 0.4 (alarm 0.3).
            this.Chart(new Vector3(0, -1, 0), new Vector3(0.09f, -1, 0), new Vector3(0.495f, -1, 0), new Vector3(1.47f, -1, 0));
            // Each later reading reaches one level higher, so the full version plays one sound per
            // level in rising order.
            Assert.Equal(sounds, this.Played());
        }

        [Fact]
        public void TheAlertsPageInTrialDisablesTheLevelsButPlaysTheirSounds() {
            // The level is stored as enabled, but the trial page still shows it unchecked with its
            // slider locked.
            this.settings.InfoLevelEnabled = true;
            this.Tap("btnAlerts");
            Assert.False(this.Find<Slider>("sliderInfo").IsEnabled);
            Assert.False(this.Find<CheckBox>("cbxInfo").IsChecked);
            Assert.Equal(Visibility.Visible, this.Find<Button>("btnBuyFull").Visibility);
            // Tapping a level's image previews its sound even in trial.
            this.Tap("imgAlarm");
            Assert.Equal(new[] { "sounds/alarm" }, this.Played());
        }

        [Fact]
        public void TheAlertsPageStoresACheckedLevelInHalfSteps() {
            LicenseInformation.Purchased = true;
            this.settings.InfoLevelEnabled = false;
            this.settings.InfoLevel = 5;
            this.Tap("btnAlerts");
            var slider = this.Find<Slider>("sliderInfo");
            Assert.Equal(Visibility.Collapsed, this.Find<Button>("btnBuyFull").Visibility);
            // The slider follows the stored disabled state until the checkbox is ticked.
            Assert.False(slider.IsEnabled);

            this.Tap("cbxInfo");
            Assert.True(slider.IsEnabled);
            Assert.True(this.settings.InfoLevelEnabled);
            // 6.7 rounds down to the half step 6.5, which is stored and also shown in the text
            // block right after the slider in the page's panel.
            slider.Value = 6.7;
            Assert.Equal(6.5f, this.settings.InfoLevel);
            var panel = (StackPanel)this.Page.Content;
            Assert.Equal("6.5", ((TextBlock)panel.Children[panel.Children.IndexOf(slider) + 1]).Text);
        }

        [Fact]
        public void SettingsAreStoredShownAndUsedByTheSeismograph() {
            this.settings.Sensitivity = 1;
            this.settings.ChartMode = ChartMode.Points;
            this.settings.PreventScreenAutoLock = false;
            this.Tap("btnSettings");
            this.Find<Slider>("sliderSensitivity").Value = 3;
            // Index 0 selects the filled mode, as the Rectangle target checked below shows.
            this.Find<ListPicker>("lpChartMode").SelectedIndex = 0;
            this.Tap("togglePreventScreenLock");
            this.app.RootFrame.GoBack();

            var sprites = this.Chart(new Vector3(0, -1, 0), new Vector3(0.25f, -1, 0));
            // The first sprite is the red x-axis bar starting at origin 140, and its width
            // reflects the sensitivity of 3.
            Assert.Equal(new Rectangle(140, 1, 126, 1), sprites[0].Target);
            // Turning the toggle on makes the running seismograph disable idle detection.
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);

            // Reopening the settings page reads the stored values back into its controls.
            this.app.RootFrame.GoBack();
            this.Tap("btnSettings");
            Assert.Equal(3, this.Find<Slider>("sliderSensitivity").Value);
            Assert.Equal(0, this.Find<ListPicker>("lpChartMode").SelectedIndex);
            Assert.True(this.Find<ToggleSwitch>("togglePreventScreenLock").IsChecked);
        }

        [Fact]
        public void TheHelpPageOpensTheStorePageInTrial() {
            this.Tap("imgHelp");
            Assert.Equal(Visibility.Visible, this.Find<Button>("btnBuyFull").Visibility);
            this.Tap("btnBuyFull");
            // The store writes this line to the captured console when asked to open the app's
            // page.
            Assert.Contains("store: the app's Marketplace page opens", this.console.ToString());
        }
    }
}
