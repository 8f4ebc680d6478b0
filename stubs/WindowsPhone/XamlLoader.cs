// Stand-in of Silverlight's XAML reader: builds a component's elements from the XAML that the app embeds.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly string[] DefaultNamespaces = { "System.Windows.Controls", "System.Windows" };

        // "/Next7Days;component/MainPage.xaml" and "/MainPage.xaml" both name the resource "MainPage.xaml"; null when the app has none.
        internal static XElement Read(Assembly assembly, Uri uri)
        {
            var path = uri.OriginalString;
            var component = path.IndexOf(";component/", StringComparison.Ordinal);
            path = component >= 0 ? path.Substring(component + 11) : path.TrimStart('/');
            using (var stream = assembly.GetManifestResourceStream(path))
            {
                return stream == null ? null : XElement.Load(stream);
            }
        }

        internal static void Load(object component, Uri uri)
        {
            Fill(component, Read(component.GetType().Assembly, uri), component);
        }

        private static void Fill(object target, XElement element, object root)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name.LocalName;
                // Unlike Silverlight, attached properties, other dotted names and markup
                // extensions such as {Binding} or {StaticResource} are skipped here rather than
                // applied.
                if (attribute.IsNamespaceDeclaration || name.Contains(".") || attribute.Value.StartsWith("{"))
                    continue;
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name" && root is FrameworkElement)
                        ((FrameworkElement)root).Names[attribute.Value] = target;
                    continue;
                }
                var handler = type.GetEvent(name);
                if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, attribute.Value));
                    continue;
                }
                var property = type.GetProperty(name);
                if (property == null || !property.CanWrite)
                    continue;
                // Only enum and IConvertible properties get a value, so a Thickness such as Margin
                // stays unset, whereas Silverlight converts such strings through type converters.
                if (property.PropertyType.IsEnum)
                    property.SetValue(target, Enum.Parse(property.PropertyType, attribute.Value));
                else if (typeof(IConvertible).IsAssignableFrom(property.PropertyType))
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName.Contains("."))
                {
                    var property = type.GetProperty(child.Name.LocalName.Split('.')[1]);
                    var list = property == null ? null : property.GetValue(target) as IList;
                    if (list != null)
                        foreach (var item in child.Elements().Select(e => Create(e, root)).Where(o => o != null))
                            list.Add(item);
                    continue;
                }
                var created = Create(child, root);
                if (created == null)
                    continue;
                if (target is Panel)
                    ((Panel)target).Children.Add((UIElement)created);
                else
                    ((ContentControl)target).Content = created;
            }
        }

        private static object Create(XElement element, object root)
        {
            var xmlns = element.Name.NamespaceName;
            var namespaces = xmlns.StartsWith("clr-namespace:") ? new[] { xmlns.Substring(14).Split(';')[0] } : DefaultNamespaces;
            var type = namespaces
                .SelectMany(n => new[] { typeof(Application).Assembly, root.GetType().Assembly }.Select(a => a.GetType(n + "." + element.Name.LocalName)))
                .FirstOrDefault(t => t != null);
            // An element whose type isn't found is dropped here, where Silverlight's parser would
            // throw a XamlParseException.
            if (type == null)
                return null;
            var created = Activator.CreateInstance(type);
            Fill(created, element, root);
            return created;
        }
    }
}
