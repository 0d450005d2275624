// The phone's part: starts the app on its manifest's start page, then reads one command a line (tap NAME,
// set NAME VALUE, back, accel X Y Z, frame) and prints what the screen shows after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Microsoft.Devices.Sensors;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuakeDetector.Example {
    public static class Program {
        /// <summary>
        /// The phone's start: it creates the app and opens the start page that the manifest names.
        /// </summary>
        public static App Start() {
            var app = new App();
            // The manifest is read from the output folder; First throws when no element has the
            // local name DefaultTask, whatever its XML namespace.
            XElement manifest = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "WMAppManifest.xml"));
            string start = (string)manifest.Descendants().First(e => e.Name.LocalName == "DefaultTask").Attribute("NavigationPage");
            // The slash makes a relative page URI, e.g. MainPage.xaml becomes /MainPage.xaml; the
            // frame trims it again and looks up the embedded XAML under that name.
            app.RootFrame.Navigate(new Uri("/" + start, UriKind.Relative));
            return app;
        }

        public static void Main() {
            App app = Start();
            Show(app.RootFrame);

            string line;
            while ((line = Console.ReadLine()) != null) {
                // Runs of spaces count as one separator, so a blank line gives no words and is
                // skipped without an echo or a printout.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) {
                    continue;
                }
                Console.WriteLine("> " + line);
                // Read afresh for each command, since tap and back can put another page into the
                // frame.
                var page = (PhoneApplicationPage)app.RootFrame.Content;
                // Names come from the current page's name scope, which is filled when its XAML is
                // loaded.
                object element = words.Length > 1 ? page.FindName(words[1]) : null;
                switch (words[0]) {
                    case "back":
                        // Back with an empty back stack ends the run without printing the page
                        // again.
                        if (!app.RootFrame.CanGoBack) {
                            return;
                        }
                        app.RootFrame.GoBack();
                        break;
                    // Any other word count falls to the default case; the invariant culture makes
                    // 0.5 parse in any locale, and a bad number throws and ends the run.
                    case "accel" when words.Length == 4:
                        float[] g = words.Skip(1).Select(word => float.Parse(word, CultureInfo.InvariantCulture)).ToArray();
                        Accelerometer.Feed(new Vector3(g[0], g[1], g[2]));
                        break;
                    case "frame":
                        // Every started timer runs FrameAction, Update and Draw, then the device
                        // shows what was drawn since its last Clear.
                        GameTimer.RunFrame();
                        GraphicsDevice device = SharedGraphicsDeviceManager.Current.GraphicsDevice;
                        Console.WriteLine("  frame cleared to " + device.ClearColor + ", " + device.Sprites.Count + " sprites");
                        device.Sprites.ForEach(sprite => Console.WriteLine("    " + sprite));
                        break;
                    // Order matters: the missing and disabled checks come first, so the cases
                    // below see only an enabled element that exists.
                    case "tap" or "set" when element == null:
                        Console.WriteLine("  " + (words.Length > 1 ? words[1] : "nothing") + " isn't on the page");
                        break;
                    case "tap" or "set" when element is Control { IsEnabled: false }:
                        Console.WriteLine("  " + words[1] + " is disabled");
                        break;
                    // The cast holds for each name the loader records, since it sets Name through
                    // a FrameworkElement cast.
                    case "tap":
                        ((UIElement)element).Tap();
                        break;
                    case "set" when words.Length == 3 && element is Slider slider:
                        // The slider clamps to its range, so set with 99 on a slider whose maximum
                        // is 10 leaves 10.
                        slider.Value = double.Parse(words[2], CultureInfo.InvariantCulture);
                        break;
                    case "set" when words.Length == 3 && element is ListPicker picker:
                        picker.SelectedIndex = int.Parse(words[2], CultureInfo.InvariantCulture);
                        break;
                    // Set on any other element, or without a value, also lands here.
                    default:
                        Console.WriteLine("  unknown command: " + line);
                        break;
                }
                Show(app.RootFrame);
            }
        }

        /// <summary>
        /// The page shown, each named element's state and each text on the page.
        /// </summary>
        private static void Show(PhoneApplicationFrame frame) {
            Console.WriteLine("[" + frame.Content.GetType().Name + "]");
            Print((FrameworkElement)frame.Content);
        }

        private static void Print(FrameworkElement element) {
            // The first match wins: ToggleButton is tested before ContentControl because it is
            // one, and a ContentControl whose content is not a string gets no state.
            string state = element switch {
                TextBlock text => "\"" + text.Text + "\"",
                Slider slider => "value " + slider.Value.ToString(CultureInfo.InvariantCulture),
                ToggleButton toggle => "\"" + toggle.Content + "\" checked " + toggle.IsChecked,
                ContentControl { Content: string content } => "\"" + content + "\"",
                ListPicker picker => "selected " + picker.SelectedIndex,
                Image image => image.Source,
                _ => ""
            };
            if (element.Visibility == Visibility.Collapsed) {
                state += " (hidden)";
            }
            if (element is Control { IsEnabled: false }) {
                state += " (disabled)";
            }
            // Named elements and TextBlocks print at one indent; an unnamed TextBlock with Text Hi
            // prints as text: TextBlock "Hi".
            if (element.Name != null || element is TextBlock) {
                Console.WriteLine("  " + (element.Name ?? "text") + ": " + element.GetType().Name + " " + state);
            }
            // Children are walked even under a collapsed or unprinted element; strings among the
            // children are skipped.
            foreach (object child in LogicalTreeHelper.GetChildren(element)) {
                if (child is FrameworkElement childElement) {
                    Print(childElement);
                }
            }
        }
    }
}
