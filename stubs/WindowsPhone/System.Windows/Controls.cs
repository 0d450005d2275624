// Stand-in for Silverlight's controls: only the members that the pages, their XAML and the example use.
// Setting a value raises its event only when the value changes, as on the phone.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls {
    public class Control : FrameworkElement {
        public bool IsEnabled { get; set; } = true;
    }

    public class ContentControl : Control {
        public object Content { get; set; }
    }

    public class Button : ContentControl {
        public event RoutedEventHandler Click;

        public override void Tap() {
            this.Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class CheckBox : ToggleButton {
    }

    public class Slider : Control, INotifyPropertyChanged {
        private double value;
        private double minimum;
        private double maximum = 10;

        /// <summary>
        /// Silverlight's Slider does not implement INotifyPropertyChanged, since its bindings
        /// follow dependency properties; in this stub, this event is what XamlLoader's bindings
        /// listen to.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<RoutedPropertyChangedEventArgs<double>> ValueChanged;

        public double Minimum {
            get { return this.minimum; }
            set { this.minimum = value; this.Value = this.value; }
        }

        public double Maximum {
            get { return this.maximum; }
            set { this.maximum = value; this.Value = this.value; }
        }

        /// <summary>
        /// Kept within Minimum and Maximum.
        /// </summary>
        public double Value {
            get { return this.value; }
            set {
                value = Math.Min(this.maximum, Math.Max(this.minimum, value));
                if (value != this.value) {
                    this.value = value;
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
                    this.ValueChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<double>(value));
                }
            }
        }
    }

    public class Image : FrameworkElement {
        public string Source { get; set; }
    }

    public class TextBlock : FrameworkElement {
        public string Text { get; set; }
    }

    public class StackPanel : FrameworkElement {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class SelectionChangedEventArgs : RoutedEventArgs {
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace System.Windows.Controls.Primitives {
    public class ToggleButton : ContentControl {
        private bool? isChecked = false;

        public event RoutedEventHandler Checked;

        public event RoutedEventHandler Unchecked;

        public bool? IsChecked {
            get { return this.isChecked; }
            set {
                // A null value raises Unchecked in this stub, while Silverlight's ToggleButton
                // raises Indeterminate.
                if (value != this.isChecked) {
                    this.isChecked = value;
                    (value == true ? this.Checked : this.Unchecked)?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public override void Tap() {
            this.IsChecked = this.IsChecked != true;
        }
    }
}

namespace System.Windows.Data {
    public interface IValueConverter {
        object Convert(object value, Type targetType, object parameter, Globalization.CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, Globalization.CultureInfo culture);
    }
}
