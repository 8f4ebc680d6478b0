// Stand-in of the Windows Phone 8 shell and page frame (Microsoft.Phone) and of the Phone Toolkit's HubTile and WrapPanel:
// only the types and members that src/ calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : ContentControl
    {
        public event EventHandler<NavigationEventArgs> Navigated;

        public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

        // Creates the page whose XAML stands at the path (its x:Class) as the frame's content.
        public bool Navigate(Uri source)
        {
            // Unlike the phone, where navigation completes after Navigate returns, this stub
            // creates the page and raises Navigated within the call, with empty event args.
            var assembly = Application.Current.GetType().Assembly;
            var page = XamlLoader.Read(assembly, source);
            if (page == null)
            {
                if (NavigationFailed != null)
                    NavigationFailed(this, new NavigationFailedEventArgs());
                return false;
            }
            Content = Activator.CreateInstance(assembly.GetType(page.Attribute(XamlLoader.X + "Class").Value));
            if (Navigated != null)
                Navigated(this, new NavigationEventArgs());
            return true;
        }
    }

    public class PhoneApplicationPage : UserControl
    {
    }

    public class HubTile : FrameworkElement
    {
        public BitmapImage Source { get; set; }

        public string Message { get; set; }
    }

    public class WrapPanel : Panel
    {
    }
}

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        /// <summary>
        /// Nothing here raises these events; the phone raises Launching on a fresh start and the
        /// rest on activation, deactivation and closing.
        /// </summary>
        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;
    }

    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public class ShellTile
    {
        private static readonly ShellTile primary = new ShellTile();

        // The app's primary tile comes first.
        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return new[] { primary }; }
        }

        // What the tile shows on its back.
        public string BackContent { get; private set; }

        public void Update(StandardTileData data)
        {
            BackContent = data.BackContent;
        }
    }

    public class StandardTileData
    {
        public string BackContent { get; set; }
    }
}
