/*
 * Reads the accelerometer and turns each reading into its deviation from a running average. Each
 * deviation is stored in data for plotting and passed to QuakeDetectorLogic for alert checks.
 * OnDraw is driven by a GameTimer and plots every stored sample as red, green and blue columns for
 * X, Y and Z. It draws them as pixels or as bars, according to the chart mode from settings.
 * OnNavigatedTo must run before drawing, since it enables shared graphics mode and creates the
 * SpriteBatch and pixel texture that OnDraw uses; OnNavigatedFrom stops the timer and sensor and
 * releases them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using QuakeDetector.Model;
using Microsoft.Devices.Sensors;
using QuakeDetector.Providers;

namespace QuakeDetector
{
    public partial class GamePage : PhoneApplicationPage
    {
        #region Privates

        private ContentManager contentManager;
        private GameTimer timer;
        private SpriteBatch spriteBatch;
        private SettingsProvider settingsProvider;
        private Texture2D pixel;
        /// <summary>
        /// Deviation samples written by acc_CurrentValueChanged and read by OnDraw, which draws one
        /// screen row per entry.
        /// </summary>
        private LimitedFifo<Vector3> data;
        private Accelerometer acc = new Accelerometer();
        private int sensitivity;
        private ChartMode chartMode;
        private Color backgroundColor;
        private Color gridLinesColor;
        /// <summary>
        /// Running average of raw readings that each new deviation is measured against; the first
        /// reading replaces the constructor value.
        /// </summary>
        private Vector3 baseVector;
        /// <summary>
        /// False until the first reading has seeded baseVector; nothing resets it when the page is
        /// left, so the average carries over to the next visit.
        /// </summary>
        private bool baseVectorReaded;
        private QuakeDetectorLogic logicProvider;
        #endregion

        public GamePage()
        {
            InitializeComponent();

            data = new LimitedFifo<Vector3>(800);

            // Get the content manager from the application
            contentManager = (App.Current as App).Content;

            // Create a timer for this page
            timer = new GameTimer();
            // 333333 ticks of 100 ns is about 33.3 ms, so roughly 30 update and draw calls per
            // second.
            timer.UpdateInterval = TimeSpan.FromTicks(333333);
            timer.Update += OnUpdate;
            timer.Draw += OnDraw;

            baseVector = new Vector3(0, -1, 0);

            settingsProvider = new SettingsProvider();

            // Sensitivity is used as a one-based index into the multiplier array, and the chosen
            // multiplier scales each deviation into pixels when drawing.
            sensitivity = settingsProvider.SensitivityDisplayMultiplier[settingsProvider.Sensitivity - 1];
            chartMode = settingsProvider.ChartMode;
            backgroundColor = settingsProvider.BackgroundColor;
            gridLinesColor = settingsProvider.GridLinesColor;

            if (settingsProvider.PreventScreenAutoLock) 
            {
                // Turns off idle detection so the screen does not lock while this page sits
                // untouched.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            logicProvider = new QuakeDetectorLogic();
        }

        /// <summary>
        /// The first reading only seeds baseVector. Each later reading has baseVector subtracted to
        /// give a deviation, which is stored, and then baseVector moves halfway toward the reading.
        /// Example on Y: base -1.0 and reading -1.2 give deviation -0.2 and new base -1.1.
        /// </summary>
        void acc_CurrentValueChanged(object sender, SensorReadingEventArgs<AccelerometerReading> e)
        {
            if (baseVectorReaded)
            {
                Vector3 result;

                result = new Vector3(e.SensorReading.Acceleration.X - baseVector.X,
                                e.SensorReading.Acceleration.Y - baseVector.Y,
                                e.SensorReading.Acceleration.Z - baseVector.Z);

                data.Add(result);
                // Because the average is updated after the subtraction, a steady new tilt fades
                // from the deviations: each further identical reading halves the remaining gap.
                baseVector = new Vector3((baseVector.X + e.SensorReading.Acceleration.X) / 2,
                                        (baseVector.Y + e.SensorReading.Acceleration.Y) / 2,
                                        (baseVector.Z + e.SensorReading.Acceleration.Z) / 2);

                // Analyse gets the same deviation that was stored, so the sounds follow what is
                // plotted.
                logicProvider.Analyse(result);
            }
            else
            {
                baseVector = new Vector3(e.SensorReading.Acceleration.X,
                                        e.SensorReading.Acceleration.Y,
                                        e.SensorReading.Acceleration.Z);

                baseVectorReaded = true;
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Enable shared graphics device    
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(true);

            // Initialize the sprite batch
            spriteBatch = new SpriteBatch(SharedGraphicsDeviceManager.Current.GraphicsDevice);

            // Load the pixel texture
            pixel = contentManager.Load<Texture2D>("pixel");

            // Start the timer
            timer.Start();

            // Subscribing before Start lets the very first reading seed baseVector.
            acc.CurrentValueChanged += acc_CurrentValueChanged;
            // Start the accelerometer
            acc.Start();

            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Stop the timer
            timer.Stop();

            // Stop the accelerometer
            acc.Stop();
            // This pairs with the += in OnNavigatedTo so that a later visit does not add a second
            // handler.
            acc.CurrentValueChanged -= acc_CurrentValueChanged;

            // Dispose the sprite batch; OnNavigatedTo creates a new one
            spriteBatch.Dispose();

            // Disable shared graphics device
            SharedGraphicsDeviceManager.Current.GraphicsDevice.SetSharingMode(false);
            base.OnNavigatedFrom(e);
        }

        /// <summary>
        /// Allows the page to run logic.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnUpdate(object sender, GameTimerEventArgs e)
        {
        }

        /// <summary>
        /// Allows the page to draw itself.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnDraw(object sender, GameTimerEventArgs e)
        {
            // Clear the screen with the background color
            SharedGraphicsDeviceManager.Current.GraphicsDevice.Clear(backgroundColor);

            spriteBatch.Begin();

            // Count is read once so the loop and the y positions use the same length. With y =
            // length - i, index 0 is drawn lowest, at row length, and the last index at row 1.
            int length = data.Count;
            for (int i = 0; i < length; ++i)
            {
                // An exception while drawing any one sample is caught below and that sample is
                // skipped, so the rest of the frame still draws.
                try
                {
                    // Points mode draws one pixel per axis at the column base plus the scaled
                    // value, e.g. X deviation 0.05 with multiplier 100 lands at x = 145.
                    if (chartMode == ChartMode.Points)
                    {
                        spriteBatch.Draw(
                            pixel,
                            new Vector2(140 + data[i].X * sensitivity, length - i),
                            Color.Red);

                        spriteBatch.Draw(
                            pixel,
                            new Vector2(240 + data[i].Y * sensitivity, length - i),
                            Color.Green);

                        spriteBatch.Draw(
                        pixel
                        , new Vector2(340 + data[i].Z * sensitivity, length - i),
                            Color.Blue);
                    }
                    else
                    {
                        // Filled mode draws a one-pixel-high bar from the column base toward the
                        // scaled value, as built by GetRectangle.
                        spriteBatch.Draw(
                            pixel,
                            GetRectangle(140, length - i, data[i].X * sensitivity, 1),
                            Color.Red);

                        spriteBatch.Draw(
                            pixel,
                            GetRectangle(240, length - i, data[i].Y * sensitivity, 1),
                            Color.Green);

                        spriteBatch.Draw(
                        pixel
                        , GetRectangle(340, length - i, data[i].Z * sensitivity, 1),
                            Color.Blue);
                    }
                }
                catch (Exception)
                {

                }
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Builds a bar rectangle that always includes baseX, with its magnitude capped at 480
        /// pixels. Positive values extend right: 2.6 truncates to 2, giving width 3 starting at
        /// baseX. Zero gives a single pixel at baseX.
        /// </summary>
        private Rectangle GetRectangle(int baseX, int baseY, float value, int height)
        {
            int result = 0;

            if (value > 0)
            {
                value = Math.Min(480, value);
                result = (int)value + 1;

                return new Rectangle(baseX, baseY, result, height);
            }
            else if (value < 0)
            {
                value = Math.Max(-480, value);
                // Example: value -3.7 truncates to -3, giving x = baseX - 3 and width 4, so the bar
                // still covers baseX.
                result = 1 - (int)value;
                return new Rectangle(baseX + (int)value, baseY, result, height);
            }

            return new Rectangle(baseX, baseY, 1, height);
        }

        /// <summary>
        /// Scales X by 100 and truncates toward zero, e.g. 0.037 gives 3.
        /// </summary>
        private int GetValue(Vector3 item)
        {
            return (int)(item.X * 100);
        }

    }
}
