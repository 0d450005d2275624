// Stand-in for Silverlight's element base classes and routed events: only the members that the
// pages, their XAML and the example use. Tap is the stand-in's touch: the host's finger on the element.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace System.Windows {
    public enum Visibility {
        Visible,
        Collapsed
    }

    public class RoutedEventArgs : EventArgs {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs {
        public RoutedPropertyChangedEventArgs(T newValue) {
            this.NewValue = newValue;
        }

        public T NewValue { get; }
    }

    public class UIElement {
        public Visibility Visibility { get; set; }

        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown;

        public virtual void Tap() {
            this.MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement {
        internal Dictionary<string, object> NameScope;

        public string Name { get; set; }

        public IDictionary Resources { get; } = new Dictionary<object, object>();

        public event RoutedEventHandler Loaded;

        /// <summary>
        /// Only a root loaded by XamlLoader has a name scope, so on any other element this stub
        /// returns null, while Silverlight searches the namescope the element belongs to.
        /// </summary>
        public object FindName(string name) {
            object element = null;
            this.NameScope?.TryGetValue(name, out element);
            return element;
        }

        /// <summary>
        /// Raises Loaded on the element's children first, then on the element.
        /// </summary>
        internal void RaiseLoaded() {
            foreach (object child in LogicalTreeHelper.GetChildren(this)) {
                (child as FrameworkElement)?.RaiseLoaded();
            }
            this.Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public static class LogicalTreeHelper {
        public static IEnumerable GetChildren(FrameworkElement current) {
            switch (current) {
                case StackPanel panel:
                    return panel.Children;
                case ListPicker picker:
                    return picker.Items;
                case ContentControl control when control.Content != null:
                    return new[] { control.Content };
                default:
                    return new object[0];
            }
        }
    }
}

namespace System.Windows.Input {
    public class MouseButtonEventArgs : RoutedEventArgs {
    }
}
