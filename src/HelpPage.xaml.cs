/*
 * Help screen. Its only logic shows a purchase button for trial licenses and opens the marketplace
 * detail page when that button is tapped.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using QuakeDetector.Providers;

namespace QuakeDetector {
    public partial class HelpPage : PhoneApplicationPage {
        public HelpPage() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(HelpPage_Loaded);
        }

        /// <summary>
        /// Each page instance has its own provider, and IsTrial queries the license information
        /// again on every read.
        /// </summary>
        private SettingsProvider settingsProvider = new SettingsProvider();
        private void HelpPage_Loaded(object sender, RoutedEventArgs e) {
            if (this.settingsProvider.IsTrial) {
                this.btnBuyFull.Visibility = Visibility.Visible;
            }
        }

        private void btnBuyFull_Click(object sender, RoutedEventArgs e) {
            var buyTask = new MarketplaceDetailTask();
            buyTask.Show();
        }
    }
}
