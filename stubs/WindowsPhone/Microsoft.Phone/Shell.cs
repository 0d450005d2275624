// Stand-in for Microsoft.Phone.Shell, Tasks and Marketplace. The store is a billing stand-in: its page
// only says that it opens, and the licence answers trial (unpaid); only a test's own call can buy it.
using System;

namespace Microsoft.Phone.Shell {
    public enum IdleDetectionMode {
        Enabled,
        Disabled
    }

    public class PhoneApplicationService {
        public PhoneApplicationService() {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        // Hooked by App.xaml; the stand-in phone has no app lifecycle, so none of them is raised.
#pragma warning disable CS0067
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;
#pragma warning restore CS0067
    }

    public class LaunchingEventArgs : EventArgs {
    }

    public class ActivatedEventArgs : EventArgs {
    }

    public class DeactivatedEventArgs : EventArgs {
    }

    public class ClosingEventArgs : EventArgs {
    }
}

namespace Microsoft.Phone.Tasks {
    public class MarketplaceDetailTask {
        public void Show() {
            Console.WriteLine("store: the app's Marketplace page opens");
        }
    }
}

namespace Microsoft.Phone.Marketplace {
    public class LicenseInformation {
        /// <summary>
        /// Set by tests alone: nothing in the app, the example or the stand-in buys the app.
        /// </summary>
        internal static bool Purchased;

        public bool IsTrial() {
            return !Purchased;
        }
    }
}
