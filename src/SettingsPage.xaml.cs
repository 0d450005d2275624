/*
 * Edits sensitivity, chart mode and screen-lock prevention through SettingsProvider. The page's
 * Loaded handler fills the slider and toggle and sets initialized, which gates the slider and
 * chart-mode handlers. The chart-mode picker has its own Loaded handler that selects the stored
 * mode and only then subscribes to SelectionChanged, so setting the first index isn't saved back.
 * Picker index 0 means Filled and index 1 means Points, in both directions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using QuakeDetector.Providers;
using QuakeDetector.Model;

namespace QuakeDetector {
    public partial class SettingsPage : PhoneApplicationPage {
        public SettingsPage() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(SettingsPage_Loaded);
            this.lpChartMode.Loaded += new RoutedEventHandler(lpChartMode_Loaded);
        }

        private SettingsProvider settingsProvider = new SettingsProvider();

        private void SettingsPage_Loaded(object sender, RoutedEventArgs e) {
            sliderSensitivity.Value = this.settingsProvider.Sensitivity;
            this.togglePreventScreenLock.IsChecked = this.settingsProvider.PreventScreenAutoLock;
            this.initialized = true;
        }

        private void lpChartMode_Loaded(object sender, RoutedEventArgs e) {
            switch (this.settingsProvider.ChartMode) {
                case ChartMode.Filled:
                    this.lpChartMode.SelectedIndex = 0;
                    break;

                case ChartMode.Points:
                    this.lpChartMode.SelectedIndex = 1;
                    break;
            }

            // Subscribing after SelectedIndex is set keeps the initial selection from being saved.
            // If the picker raises Loaded more than once, the handler is added again and then runs
            // once per subscription.
            this.lpChartMode.SelectionChanged += new SelectionChangedEventHandler(lpChartMode_SelectionChanged);
        }

        private bool initialized;
        private void sliderSensitivity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (this.sliderSensitivity != null && this.initialized) {
                // The cast truncates toward zero, so a slider value of 2.9 stores 2.
                this.settingsProvider.Sensitivity = (int)this.sliderSensitivity.Value;
            }
        }

        private void lpChartMode_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.lpChartMode != null && this.initialized) {
                if (this.lpChartMode.SelectedIndex == 0) {
                    this.settingsProvider.ChartMode = ChartMode.Filled;
                }
                else if (this.lpChartMode.SelectedIndex == 1) {
                    this.settingsProvider.ChartMode = ChartMode.Points;
                }
            }
        }

        private void toggle_CheckedChanged(object sender, RoutedEventArgs e) {
            // Shared handler: it compares the sender to find which toggle changed and acts only
            // for the screen-lock toggle. Unlike the other handlers it does not check initialized.
            if ((ToggleSwitch)(sender) == this.togglePreventScreenLock) {
                this.settingsProvider.PreventScreenAutoLock = this.togglePreventScreenLock.IsChecked.Value;
            }
        }
    }
}
