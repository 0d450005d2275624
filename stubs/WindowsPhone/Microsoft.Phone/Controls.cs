// Stand-in for Microsoft.Phone.Controls (the page, the frame that navigates between pages) and the phone
// toolkit's ListPicker and ToggleSwitch: only the members that the app, its XAML and the example use.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace Microsoft.Phone.Controls {
    public class PhoneApplicationPage : ContentControl {
        public NavigationService NavigationService { get; internal set; }

        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) {
        }

        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) {
        }
    }

    public class PhoneApplicationFrame : ContentControl {
        private readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        public bool CanGoBack {
            get { return this.backStack.Count > 0; }
        }

        /// <summary>
        /// Maps "/X.xaml" to the x:Class of the application's X.xaml and shows a new page of it.
        /// </summary>
        public bool Navigate(Uri source) {
            var assembly = Application.Current.GetType().Assembly;
            XElement xaml = XamlLoader.Read(assembly, source.OriginalString.TrimStart('/'));
            if (xaml == null) {
                this.NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(
                assembly.GetType((string)xaml.Attribute(XamlLoader.Xaml + "Class"), true));
            page.NavigationService = new NavigationService(this);
            if (this.Content != null) {
                this.backStack.Push((PhoneApplicationPage)this.Content);
            }
            this.Show(page);
            return true;
        }

        /// <summary>
        /// The back key: returns to the previous page instance.
        /// </summary>
        public void GoBack() {
            this.Show(this.backStack.Pop());
        }

        private void Show(PhoneApplicationPage page) {
            var e = new NavigationEventArgs();
            (this.Content as PhoneApplicationPage)?.OnNavigatedFrom(e);
            this.Content = page;
            page.OnNavigatedTo(e);
            page.RaiseLoaded();
            this.Navigated?.Invoke(this, e);
        }
    }

    public class ToggleSwitch : ToggleButton {
    }

    public class ListPicker : Control {
        private int selectedIndex;

        public List<object> Items { get; } = new List<object>();

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex {
            get { return this.selectedIndex; }
            set {
                if (value != this.selectedIndex) {
                    this.selectedIndex = value;
                    this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                }
            }
        }
    }
}
