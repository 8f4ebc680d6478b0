// Stand-in of the Silverlight runtime on Windows Phone 8 (System.Windows): only the types and members that src/ calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            ApplicationLifetimeObjects = new List<object>();
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }

        public IList ApplicationLifetimeObjects { get; private set; }

        public SilverlightHost Host { get; private set; }

        /// <summary>
        /// Nothing in this stub raises this event, whereas Silverlight raises it for exceptions
        /// that the app's code leaves uncaught.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.UIThread; }
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        public double Width { get; set; }

        public double Height { get; set; }

        public Thickness Margin { get; set; }

        public object FindName(string name)
        {
            object element;
            Names.TryGetValue(name, out element);
            return element;
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom) : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }

        public double Top { get; set; }

        public double Right { get; set; }

        public double Bottom { get; set; }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Settings = new Settings();
        }

        public Settings Settings { get; private set; }
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher UIThread = new Dispatcher();

        private static readonly Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// Unlike the phone, where the UI thread runs a posted action by itself and BeginInvoke
        /// returns a DispatcherOperation, the action waits here until RunQueue is called.
        /// </summary>
        public void BeginInvoke(Action action)
        {
            queue.Enqueue(action);
        }

        // What the phone's UI thread does between frames: runs what was posted to it, until nothing is left.
        public static void RunQueue()
        {
            while (queue.Count > 0)
                queue.Dequeue()();
        }
    }
}

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class ScrollViewer : ContentControl
    {
    }

    public class Panel : FrameworkElement
    {
        public Panel()
        {
            Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }

        public double FontSize { get; set; }
    }

    public class ProgressBar : FrameworkElement
    {
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
    }

    public class NavigationFailedEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; private set; }

        public int PixelWidth { get; private set; }

        public int PixelHeight { get; private set; }

        // Reads the picture's size from its PNG header; like the phone, throws on no stream or data it can't decode.
        public void SetSource(System.IO.Stream streamSource)
        {
            var header = new byte[24];
            // Only PNG is accepted here, while the phone also decodes JPEG; the size comes from
            // the PNG header's IHDR fields, big-endian width at byte 16 and height at byte 20.
            if (streamSource.Read(header, 0, 24) < 24 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G')
                throw new NotSupportedException("Unsupported image data.");
            PixelWidth = (header[16] << 24) | (header[17] << 16) | (header[18] << 8) | header[19];
            PixelHeight = (header[20] << 24) | (header[21] << 16) | (header[22] << 8) | header[23];
        }
    }
}
