/*
 * Start screen that routes taps on its four controls to the game, alerts, settings and help pages
 * by relative URI. Every handler uses MouseLeftButtonDown, so navigation starts on touch-down
 * rather than on release.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using QuakeDetector.Model;
using QuakeDetector.Providers;

namespace QuakeDetector {
    public partial class MainPage : PhoneApplicationPage {
        public MainPage() {
            InitializeComponent();
        }

        private void btnStart_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The URI must match a page path in the app package. A wrong path fails at navigation
            // time and is reported to App's RootFrame_NavigationFailed handler.
            NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }

        private void btnAlerts_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            NavigationService.Navigate(new Uri("/AlertsPage.xaml", UriKind.Relative));
        }

        private void btnSettings_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            NavigationService.Navigate(new Uri("/SettingsPage.xaml", UriKind.Relative));
        }

        private void imgHelp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            NavigationService.Navigate(new Uri("/HelpPage.xaml", UriKind.Relative));
        }
    }
}
