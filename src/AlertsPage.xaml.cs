/*
 * Lets the user set three alert thresholds (info, warning and alarm), switch each one on or off,
 * and preview its sound. On Loaded, the sliders and check boxes are filled from SettingsProvider,
 * and only after that is the initialized flag set. This keeps the change handlers, which fire
 * while those values are assigned, from writing them straight back. After that, each slider or
 * check box change is saved at once through the same provider, and tapping a level's image plays
 * that level's sound.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using QuakeDetector.Providers;
using QuakeDetector.Model;
using System.Windows.Resources;
using Microsoft.Phone.Tasks;

namespace QuakeDetector {
    public partial class AlertsPage : PhoneApplicationPage {
        /// <summary>
        /// Each page instance makes its own provider, which reads and writes isolated storage
        /// settings on every property access, so nothing is cached here.
        /// </summary>
        private SettingsProvider settingsProvider = new SettingsProvider();
        private AlertsSoundsProvider soundsProvider = new AlertsSoundsProvider();

        public AlertsPage() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AlertsPage_Loaded);
        }

        private void AlertsPage_Loaded(object sender, RoutedEventArgs e) {
            this.sliderInfo.Value = this.settingsProvider.InfoLevel;
            this.sliderWarning.Value = this.settingsProvider.WarningLevel;
            this.sliderAlarm.Value = this.settingsProvider.AlarmLevel;

            // The purchase button is made visible only for trial licenses and is never hidden
            // again by this page.
            if (this.settingsProvider.IsTrial) {
                this.btnBuyFull.Visibility = Visibility.Visible;
            }

            // Each line enables the slider and checks the box from the same stored flag. In trial
            // mode the provider reports every flag as false, so all three sliders start disabled.
            this.cbxInfo.IsChecked = (this.sliderInfo.IsEnabled = this.settingsProvider.InfoLevelEnabled);
            this.cbxWarning.IsChecked = (this.sliderWarning.IsEnabled = this.settingsProvider.WarningLevelEnabled);
            this.cbxAlarm.IsChecked = (this.sliderAlarm.IsEnabled = this.settingsProvider.AlarmLevelEnabled);

            // Set last: until now the ValueChanged and Checked handlers ignore the events raised
            // by the assignments above.
            this.initialized = true;
        }

        private void imgInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.soundsProvider.PlaySound(SoundType.Info);
        }

        private void imgWarning_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.soundsProvider.PlaySound(SoundType.Warning);
        }

        private void imgAlarm_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.soundsProvider.PlaySound(SoundType.Alarm);
        }

        private void cbxWarning_Checked(object sender, RoutedEventArgs e) {
            if (this.initialized) {
                // Stores the box's current state rather than assuming true, and mirrors it onto
                // the slider's IsEnabled so the slider is locked whenever its level is off.
                this.settingsProvider.WarningLevelEnabled = this.cbxWarning.IsChecked.Value;
                this.sliderWarning.IsEnabled = this.cbxWarning.IsChecked.Value;
            }
        }

        private void cbxInfo_Checked(object sender, RoutedEventArgs e) {
            if (this.initialized) {
                this.settingsProvider.InfoLevelEnabled = this.cbxInfo.IsChecked.Value;
                this.sliderInfo.IsEnabled = this.cbxInfo.IsChecked.Value;
            }
        }

        private void cbxAlarm_Checked(object sender, RoutedEventArgs e) {
            if (this.initialized) {
                this.settingsProvider.AlarmLevelEnabled = this.cbxAlarm.IsChecked.Value;
                this.sliderAlarm.IsEnabled = this.cbxAlarm.IsChecked.Value;
            }
        }

        /// <summary>
        /// False until AlertsPage_Loaded finishes. It guards every handler on this page that writes
        /// settings.
        /// </summary>
        private bool initialized;
        private void sliderInfo_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.initialized) {
                // Snaps the value to a multiple of 0.5 by flooring. For example, a slider value of
                // 5.7 is stored as 5.5 and 5.4 is stored as 5.0.
                this.settingsProvider.InfoLevel = Converters.FloatToHalfStringConverter.GetHalfRoundedFloat((float)e.NewValue);
            }
        }

        private void sliderWarning_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.initialized) {
                this.settingsProvider.WarningLevel = Converters.FloatToHalfStringConverter.GetHalfRoundedFloat((float)e.NewValue);
            }
        }

        private void sliderAlarm_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.initialized) {
                this.settingsProvider.AlarmLevel = Converters.FloatToHalfStringConverter.GetHalfRoundedFloat((float)e.NewValue);
            }
        }

        private void btnBuyFull_Click(object sender, RoutedEventArgs e) {
            // Opens the marketplace detail page without setting any properties on the task.
            var buyTask = new MarketplaceDetailTask();
            buyTask.Show();
        }
    }
}
