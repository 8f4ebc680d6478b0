// Stand-in of the phone itself: loads the phone's data, starts the app on its manifest's first page,
// runs what was posted to the UI thread, then prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.UserData;
using Next7Days;

namespace Device
{
    public static class Phone
    {
        // dotnet run --project stubs/Device -- [phone file]
        public static void Main(string[] args)
        {
            foreach (var line in Screen(Start(args.Length > 0 ? args[0] : null)))
                Console.WriteLine(line);
        }

        public static App Start(string phoneFile)
        {
            if (phoneFile != null)
                PhoneStore.Load(phoneFile);
            var app = new App();
            var manifest = XElement.Load(typeof(App).Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"));
            var page = manifest.Descendants("DefaultTask").First().Attribute("NavigationPage").Value;
            app.RootFrame.Navigate(new Uri("/" + page, UriKind.Relative));
            Dispatcher.RunQueue();
            return app;
        }

        // The live tile's back, then each visible text and hub tile, indented as they nest.
        public static List<string> Screen(Application app)
        {
            var lines = new List<string> { string.Format("Tile: {0}", ShellTile.ActiveTiles.First().BackContent) };
            Show(app.RootVisual, string.Empty, lines);
            return lines;
        }

        private static void Show(object element, string indent, List<string> lines)
        {
            var visual = element as UIElement;
            if (visual == null || visual.Visibility == Visibility.Collapsed)
                return;
            var text = element as TextBlock;
            if (text != null && !string.IsNullOrEmpty(text.Text))
                lines.Add(indent + text.Text);
            var tile = element as HubTile;
            if (tile != null)
                lines.Add(string.Format("{0}{1} ({2})", indent, tile.Message, tile.Source.UriSource != null
                    ? tile.Source.UriSource.OriginalString
                    : string.Format("photo {0}x{1}", tile.Source.PixelWidth, tile.Source.PixelHeight)));
            if (element is Panel)
                foreach (var child in ((Panel)element).Children)
                    Show(child, indent + "  ", lines);
            if (element is ContentControl)
                Show(((ContentControl)element).Content, indent + "  ", lines);
        }
    }
}
