// Stand-in for Silverlight's XAML reader, behind Application.LoadComponent and the frame: it supports
// the markup that the app's pages use and refuses what it doesn't know.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;
using Microsoft.Phone.Controls;

namespace System.Windows {
    internal class XamlLoader {
        internal static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string ClrNamespace = "clr-namespace:";

        private readonly object component;
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();
        private readonly Dictionary<string, object> resources = new Dictionary<string, object>();
        private readonly List<Action> bindings = new List<Action>();

        internal XamlLoader(object component) {
            this.component = component;
        }

        /// <summary>
        /// The XAML embedded in the assembly under that path, or null where there is none.
        /// </summary>
        internal static XElement Read(Assembly assembly, string path) {
            using (Stream stream = assembly.GetManifestResourceStream(path)) {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        /// <summary>
        /// The root's attributes and children go to the component itself; bindings are made last, once
        /// every name is known.
        /// </summary>
        internal void Load(XElement root) {
            this.Fill(this.component, root);
            this.bindings.ForEach(bind => bind());
            if (this.component is FrameworkElement element) {
                element.NameScope = this.names;
            }
        }

        private object Create(XElement element) {
            string space = element.Name.NamespaceName;
            string typeName = (space == Presentation ? "System.Windows.Controls"
                : space.StartsWith(ClrNamespace) ? space.Substring(ClrNamespace.Length).Split(';')[0]
                : throw new NotSupportedException("unknown element " + element.Name)) + "." + element.Name.LocalName;
            // Any assembly= part of a clr-namespace is ignored: the type is looked up in the
            // component's assembly and then in this stub's assembly.
            Type type = this.component.GetType().Assembly.GetType(typeName)
                ?? typeof(XamlLoader).Assembly.GetType(typeName, true);
            object item = Activator.CreateInstance(type);
            this.Fill(item, element);
            return item;
        }

        private void Fill(object item, XElement element) {
            Type type = item.GetType();
            foreach (XAttribute attribute in element.Attributes()) {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration || (attribute.Name.Namespace == Xaml && name != "Name")) {
                    continue;
                }
                if (attribute.Name.Namespace == Xaml) {
                    this.names.Add(attribute.Value, item);
                    ((FrameworkElement)item).Name = attribute.Value;
                    continue;
                }
                EventInfo handler = type.GetEvent(name);
                if (handler != null) {
                    // Throws where the component has no such method: a misspelt handler fails loudly.
                    handler.AddEventHandler(item, Delegate.CreateDelegate(handler.EventHandlerType, this.component, attribute.Value));
                    continue;
                }
                PropertyInfo property = type.GetProperty(name)
                    ?? throw new NotSupportedException(type.Name + " has no " + attribute.Name);
                if (attribute.Value.StartsWith("{Binding ")) {
                    this.bindings.Add(() => this.Bind(item, property, attribute.Value));
                }
                else {
                    property.SetValue(item, this.Parse(property.PropertyType, attribute.Value));
                }
            }
            foreach (XElement child in element.Elements()) {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0) {
                    AddContent(item, this.Create(child));
                    continue;
                }
                // A property element: Owner.Property holds a collection, or Resources keyed by x:Key.
                object collection = (type.GetProperty(child.Name.LocalName.Substring(dot + 1))
                    ?? throw new NotSupportedException(type.Name + " has no " + child.Name)).GetValue(item);
                foreach (XElement entry in child.Elements()) {
                    object value = this.Create(entry);
                    if (collection is IDictionary dictionary) {
                        string key = (string)entry.Attribute(Xaml + "Key");
                        dictionary.Add(key, value);
                        this.resources.Add(key, value);
                    }
                    else {
                        ((IList)collection).Add(value);
                    }
                }
            }
        }

        private static void AddContent(object parent, object child) {
            switch (parent) {
                case StackPanel panel:
                    panel.Children.Add((UIElement)child);
                    break;
                case ListPicker picker:
                    picker.Items.Add(child);
                    break;
                case ContentControl control:
                    control.Content = child;
                    break;
                default:
                    throw new NotSupportedException(parent.GetType().Name + " holds no " + child.GetType().Name);
            }
        }

        private object Parse(Type type, string text) {
            if (text.StartsWith("{StaticResource ")) {
                // Only resources declared earlier in the same XAML are found, and a missing key
                // throws; Silverlight also searches enclosing and application resources.
                return this.resources[text.Substring(16).TrimEnd('}').Trim()];
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Silverlight applies type converters, for example for brushes or thicknesses, but
            // here a value must be an enum or IConvertible-convertible, or this call throws.
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// {Binding Path, ElementName=name, Converter={StaticResource key}}: the target follows the named
        /// element's property as it changes.
        /// </summary>
        private void Bind(object target, PropertyInfo property, string markup) {
            string[] parts = markup.Substring(9, markup.Length - 10).Split(',');
            string path = parts[0].Trim();
            object source = null;
            IValueConverter converter = null;
            for (int i = 1; i < parts.Length; i++) {
                string[] pair = parts[i].Split('=', 2);
                switch (pair[0].Trim()) {
                    case "ElementName":
                        source = this.names[pair[1].Trim()];
                        break;
                    case "Converter":
                        converter = (IValueConverter)this.Parse(typeof(object), pair[1].Trim());
                        break;
                    default:
                        throw new NotSupportedException("binding " + markup);
                }
            }
            // A binding without ElementName throws in this stub; Silverlight would bind to the
            // element's DataContext.
            PropertyInfo sourceProperty = (source ?? throw new NotSupportedException("binding " + markup)).GetType().GetProperty(path);
            Action update = () => {
                object value = sourceProperty.GetValue(source);
                if (converter != null) {
                    value = converter.Convert(value, property.PropertyType, null, CultureInfo.InvariantCulture);
                }
                property.SetValue(target, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
            };
            update();
            ((INotifyPropertyChanged)source).PropertyChanged += (sender, e) => {
                if (e.PropertyName == path) {
                    update();
                }
            };
        }
    }
}
