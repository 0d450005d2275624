// Stand-in for the rest of the phone's System.Windows: navigation, the settings store, and one empty
// type for each namespace that the app only names in a using.
using System.Collections.Generic;
using Microsoft.Phone.Controls;

namespace System.Windows.Navigation {
    public class NavigationService {
        private readonly PhoneApplicationFrame frame;

        internal NavigationService(PhoneApplicationFrame frame) {
            this.frame = frame;
        }

        public bool Navigate(Uri source) {
            return this.frame.Navigate(source);
        }
    }

    public class NavigationEventArgs : EventArgs {
    }

    public class NavigationFailedEventArgs : EventArgs {
    }
}

namespace System.IO.IsolatedStorage {
    /// <summary>
    /// The application's settings, kept in memory for the life of the process.
    /// </summary>
    public class IsolatedStorageSettings : Dictionary<string, object> {
        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public bool Contains(string key) {
            return this.ContainsKey(key);
        }
    }
}

namespace System.Windows.Ink {
    public class Stroke {
    }
}

namespace System.Windows.Media.Animation {
    public class Storyboard {
    }
}

namespace System.Windows.Resources {
    public class StreamResourceInfo {
    }
}

namespace Microsoft.Xna.Framework.GamerServices {
    public static class Guide {
    }
}
