// Stand-in for Silverlight's System.Windows.Application: the application object, its lifetime objects
// and LoadComponent, which reads a page's embedded XAML into the page (XamlLoader).
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;

namespace System.Windows {
    public class Application {
        public Application() {
            Current = this;
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public SilverlightHost Host { get; } = new SilverlightHost();

        // Nothing here raises it: an exception escapes to the host, as an unhandled one ends the app.
#pragma warning disable CS0067
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
#pragma warning restore CS0067

        /// <summary>
        /// Reads "/Assembly;component/Path.xaml" from that assembly's resources into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator) {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            new XamlLoader(component).Load(XamlLoader.Read(Reflection.Assembly.Load(parts[0]), parts[1])
                ?? throw new ArgumentException("no XAML at " + resourceLocator));
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs {
    }
}

namespace System.Windows.Interop {
    public class SilverlightHost {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings {
        public bool EnableFrameRateCounter { get; set; }
    }
}
