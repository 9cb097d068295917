// Stand-in for the Silverlight 4 runtime: the controls, media, input, threading, browser and automation types that
// ImageShop uses. Properties hold values, collections hold items, events can be raised; no drawing or shader runs.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class SelectionChangedEventArgs : RoutedEventArgs { }

    public class Panel : FrameworkElement
    {
        public Brush Background { get; set; }
        public List<UIElement> Children { get; } = new List<UIElement>();
        internal override IEnumerable<object> Kids { get { return Children; } }
    }

    public class Grid : Panel { }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Border : FrameworkElement
    {
        public UIElement Child { get; set; }
        internal override IEnumerable<object> Kids { get { return new[] { Child }.OfType<object>(); } }
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
        internal override IEnumerable<object> Kids { get { return new[] { Content }.OfType<object>(); } }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
        internal override IEnumerable<object> Kids { get { return new[] { Content }.OfType<UIElement>(); } }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
        public Stretch Stretch { get; set; }
    }

    public class WebBrowser : FrameworkElement
    {
        /// <summary>Kept; nothing is fetched.</summary>
        public Uri Source { get; set; }
    }

    public class ItemsControl : Control
    {
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
        internal override IEnumerable<object> Kids { get { return Items; } }
    }

    public class Selector : ItemsControl
    {
        int selectedIndex = -1;

        public Selector()
        {
            // Removing the selected item clears the selection.
            Items.CollectionChanged += (s, e) => { if (selectedIndex >= Items.Count) SelectedIndex = -1; };
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value < -1 || value >= Items.Count)
                    throw new ArgumentOutOfRangeException("value");
                // SelectionChanged is raised on every set, even when the index does not change,
                // where Silverlight raises it only when the selection changes.
                selectedIndex = value; SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            }
        }

        public object SelectedItem { get { return selectedIndex >= 0 ? Items[selectedIndex] : null; } }
    }

    public class ListBox : Selector { }
    public class ComboBox : Selector { }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public Brush Fill { get; set; }
    }
}

namespace System.Windows.Media
{
    public enum Stretch { None, Fill, Uniform, UniformToFill }

    /// <summary>
    /// Color holds only a name, with none of the A, R, G and B channels of the Silverlight struct.
    /// </summary>
    public struct Color
    {
        internal string Name;
        public override string ToString() { return Name; }
    }

    public static class Colors
    {
        public static Color Gray { get { return new Color { Name = "Gray" }; } }
        public static Color LightGray { get { return new Color { Name = "LightGray" }; } }
        public static Color Yellow { get { return new Color { Name = "Yellow" }; } }
        public static Color Red { get { return new Color { Name = "Red" }; } }
        public static Color Green { get { return new Color { Name = "Green" }; } }
        public static Color Transparent { get { return new Color { Name = "Transparent" }; } }
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() { return Color.ToString(); }
    }

    public class Transform : DependencyObject { }

    public class ImageSource : DependencyObject
    {
        /// <summary>The file the picture came from.</summary>
        internal string File;
        public override string ToString() { return Path.GetFileName(File); }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : ImageSource
    {
        /// <summary>
        /// Only the name of a FileStream is kept and nothing is decoded, where Silverlight decodes
        /// the picture; any other stream leaves File null.
        /// </summary>
        public void SetSource(Stream streamSource) { File = (streamSource as FileStream)?.Name; }
    }

    public class BitmapImage : BitmapSource { }

    public class WriteableBitmap : BitmapSource
    {
        /// <summary>A picture of the element as it shows now: for an Image, its picture.</summary>
        public WriteableBitmap(UIElement element, Transform transform) { File = ((element as Controls.Image)?.Source)?.File; }
    }
}

namespace System.Windows.Media.Effects
{
    public class Effect : DependencyObject { }

    public class ShaderEffect : Effect
    {
        protected PixelShader PixelShader { get; set; }
    }

    public class PixelShader : DependencyObject
    {
        Uri uriSource;

        /// <summary>Loads the compiled shader from its resource; throws where the resource is missing.</summary>
        public Uri UriSource
        {
            get { return uriSource; }
            set { Application.Resource(value).Dispose(); uriSource = value; }
        }
    }
}

namespace System.Windows.Input
{
    public enum Key { None, Enter, Escape, Space }

    public class MouseEventArgs : RoutedEventArgs { }
    public class MouseButtonEventArgs : MouseEventArgs { }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }

    public sealed class Cursor
    {
        internal string Name;
        public override string ToString() { return Name; }
    }

    public static class Cursors
    {
        public static Cursor Arrow { get; } = new Cursor { Name = "Arrow" };
        public static Cursor SizeNWSE { get; } = new Cursor { Name = "SizeNWSE" };
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();

        /// <summary>What waits to run; the host runs it after each input.</summary>
        internal readonly Queue<Action> Queue = new Queue<Action>();

        public void BeginInvoke(Action a) { Queue.Enqueue(a); }
    }
}

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        /// <summary>There is no browser to run the script: it is printed.</summary>
        public object Eval(string code)
        {
            Console.WriteLine("[script] " + code);
            return null;
        }
    }

    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }
}

namespace System.Runtime.InteropServices.Automation
{
    public static class AutomationFactory
    {
        public static bool IsAvailable { get { return Windows.Application.Current.HasElevatedPermissions; } }

        /// <summary>Makes the loaded class whose [ProgId] is progID.</summary>
        public static dynamic CreateObject(string progID)
        {
            if (!IsAvailable) throw new InvalidOperationException("Automation is not available.");
            // The type is looked up among the loaded assemblies by its ProgId attribute instead of
            // in the COM registration, and a plain .NET object is returned.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(ProgIdAttribute), false).Any(p => ((ProgIdAttribute)p).Value == progID));
            return Activator.CreateInstance(type ?? throw new Exception("No automation server is registered for " + progID));
        }
    }
}

namespace System.Windows.Ink { public class Stroke { } }
namespace System.Windows.Media.Animation { public class Storyboard { } }
namespace System.Windows.Documents { public class Run { } }
