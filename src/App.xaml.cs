/*
 * Builds the application's Silverlight phone frame together with the XNA service container,
 * content manager and frame timer, so XNA code can run inside the Silverlight app. The constructor
 * installs the unhandled-exception handler first, then builds the frame, then the XNA pieces.
 * InitializePhoneApplication creates RootFrame but attaches it as RootVisual only after the first
 * navigation completes. The XNA part registers any graphics device service found among the
 * lifetime objects, creates a ContentManager rooted at "Content" over that container, and starts a
 * GameTimer that pumps FrameworkDispatcher every frame. The lifecycle handlers are empty, and the
 * failure handlers only break into an attached debugger.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework;

namespace QuakeDetector {
    public partial class App : Application {
        public App() {
            // Global handler for uncaught exceptions.
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // XNA initialization
            InitializeXnaApplication();

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached) {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e) {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e) {
        }

        /// <summary>
        /// No state is saved on deactivation here; SettingsProvider writes each setting to
        /// application settings as it changes.
        /// </summary>
        private void Application_Deactivated(object sender, DeactivatedEventArgs e) {
        }

        private void Application_Closing(object sender, ClosingEventArgs e) {
        }

        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e) {
            if (System.Diagnostics.Debugger.IsAttached) {
                System.Diagnostics.Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {
            if (System.Diagnostics.Debugger.IsAttached) {
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone application initialization

        /// <summary>
        /// Guards against building a second frame if initialization runs twice.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        private void InitializePhoneApplication() {
            if (phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        /// <summary>
        /// Runs once: on the first Navigated event it makes RootFrame the visual root, then
        /// unsubscribes so later navigations skip it.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e) {
            if (this.RootVisual != RootFrame)
                this.RootVisual = RootFrame;

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

        #region XNA initialization
        /// <summary>
        /// Setters are private; all four properties are assigned during construction.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }
        public ContentManager Content { get; private set; }
        public GameTimer FrameworkDispatcherTimer { get; private set; }
        public AppServiceProvider Services { get; private set; }

        private void InitializeXnaApplication() {
            // Create the services container and add it to the properties as "Services".
            this.Services = new AppServiceProvider();
            // Only lifetime objects that implement IGraphicsDeviceService are registered, keyed by
            // that interface. A second such object would make AddService throw, because the type
            // is already a key.
            foreach (var item in this.ApplicationLifetimeObjects) {
                if (item is Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService) {
                    this.Services.AddService(
                        typeof(Microsoft.Xna.Framework.Graphics.IGraphicsDeviceService), item);
                }
            }

            // Create the content manager and add it to services.
            this.Content = new Microsoft.Xna.Framework.Content.ContentManager(this.Services, "Content");

            // Create the frame timer.
            this.FrameworkDispatcherTimer = new Microsoft.Xna.Framework.GameTimer();
            // XNA audio and input in a Silverlight app depend on FrameworkDispatcher.Update being
            // called regularly; the timer supplies that call once per frame.
            this.FrameworkDispatcherTimer.FrameAction += FrameworkDispatcherFrameAction;
            this.FrameworkDispatcherTimer.Start();
        }

        private void FrameworkDispatcherFrameAction(object sender, EventArgs e) {
            Microsoft.Xna.Framework.FrameworkDispatcher.Update();
        }

        #endregion
    }
}
