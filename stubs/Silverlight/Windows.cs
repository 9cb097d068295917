// Stand-in for the Silverlight 4 runtime, namespace System.Windows: plain classes whose properties hold values and
// whose events can be raised; nothing is drawn or laid out. Application.LoadComponent reads the embedded XAML.
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum WindowState { Normal, Minimized, Maximized }
    public enum WindowResizeEdge { Left, Right, Top, TopLeft, TopRight, Bottom, BottomLeft, BottomRight }
    public enum InstallState { NotInstalled, Installing, Installed, InstallFailed }
    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None, OK, Cancel }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public class DependencyProperty
    {
        internal string Name;
    }

    public class DependencyObject
    {
        /// <summary>Attached values set from XAML, such as Grid.Row.</summary>
        internal readonly Dictionary<string, string> Attached = new Dictionary<string, string>();

        public Dispatcher Dispatcher { get { return Dispatcher.Current; } }

        /// <summary>
        /// The value goes to the CLR property of that name by reflection; there is no dependency
        /// property store, default value, binding or change callback.
        /// </summary>
        public void SetValue(DependencyProperty property, object value) { GetType().GetProperty(property.Name).SetValue(this, value); }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Effect Effect { get; set; }
        public bool AllowDrop { get; set; }
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonDown, MouseLeftButtonUp;
        public event EventHandler<MouseEventArgs> MouseEnter, MouseLeave;
        public event EventHandler<KeyEventArgs> KeyUp;
        public event EventHandler<DragEventArgs> Drop;

        /// <summary>What the element holds: children, content or items.</summary>
        internal virtual IEnumerable<object> Kids { get { return new object[0]; } }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty NameProperty = new DependencyProperty { Name = "Name" };
        public string Name { get; set; }
        public object Tag { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Cursor Cursor { get; set; }

        public object FindName(string name) { return Find(this, name); }

        /// <summary>The first element of that name in the tree below o, nested user controls included.</summary>
        internal static FrameworkElement Find(object o, string name)
        {
            var element = o as FrameworkElement;
            return element == null || element.Name == name ? element : element.Kids.Select(k => Find(k, name)).FirstOrDefault(f => f != null);
        }
    }

    public class RoutedEventArgs : EventArgs { }
    public class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled) { ExceptionObject = ex; Handled = handled; }
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public static class DataFormats
    {
        public static readonly string FileDrop = "FileDrop";
    }

    public interface IDataObject
    {
        bool GetDataPresent(string format);
        object GetData(string format);
    }

    public class DragEventArgs : MouseEventArgs, IDataObject
    {
        readonly FileInfo[] files;
        internal DragEventArgs(FileInfo[] files) { this.files = files; }
        public IDataObject Data { get { return this; } }
        bool IDataObject.GetDataPresent(string format) { return format == DataFormats.FileDrop; }
        object IDataObject.GetData(string format) { return format == DataFormats.FileDrop ? files : null; }
    }

    public class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageText) { return Show(messageText, "", MessageBoxButton.OK); }

        /// <summary>Prints the box; with OKCancel the next input line answers it: Cancel, else OK.</summary>
        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox " + caption + "] " + messageText + (button == MessageBoxButton.OK ? " [OK]" : " [OK] [Cancel]"));
            return button == MessageBoxButton.OKCancel && Console.ReadLine()?.Trim() == "Cancel" ? MessageBoxResult.Cancel : MessageBoxResult.OK;
        }
    }

    public class Window
    {
        /// <summary>A drag or resize that the person has started.</summary>
        internal string Drag;
        internal bool IsClosed;

        public WindowState WindowState { get; set; }
        public event EventHandler<ClosingEventArgs> Closing;

        public void Close()
        {
            var e = new ClosingEventArgs(true);
            Closing?.Invoke(this, e);
            IsClosed = !e.Cancel;
        }

        public void DragMove() { Drag = "dragging"; }
        public void DragResize(WindowResizeEdge edge) { Drag = "resizing " + edge; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
            InstallState = File.Exists(InstallMark) ? InstallState.Installed : InstallState.NotInstalled;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public Window MainWindow { get; internal set; }
        public bool IsRunningOutOfBrowser { get; internal set; }
        public InstallState InstallState { get; private set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public event EventHandler InstallStateChanged;

        /// <summary>Out of the browser, when Properties/OutOfBrowserSettings.xml asks for ElevatedPermissions="Required".</summary>
        public bool HasElevatedPermissions
        {
            get
            {
                using (var settings = GetType().Assembly.GetManifestResourceStream("Properties/OutOfBrowserSettings.xml"))
                    return IsRunningOutOfBrowser && settings != null
                        && XDocument.Load(settings).Descendants().Any(e => (string)e.Attribute("ElevatedPermissions") == "Required");
            }
        }

        /// <summary>The plug-in remembers the install in a file under the user's local application data.</summary>
        string InstallMark
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), GetType().Assembly.GetName().Name, "installed"); }
        }

        /// <summary>
        /// Install shows no prompt and returns nothing, where Silverlight asks the user to consent
        /// and returns a bool; the state goes through Installing to Installed at once.
        /// </summary>
        public void Install()
        {
            if (IsRunningOutOfBrowser || InstallState == InstallState.Installed)
                throw new InvalidOperationException("The application is already installed.");
            InstallState = InstallState.Installing;
            InstallStateChanged?.Invoke(this, EventArgs.Empty);
            Directory.CreateDirectory(Path.GetDirectoryName(InstallMark));
            File.WriteAllText(InstallMark, "");
            InstallState = InstallState.Installed;
            InstallStateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The resource that "/Assembly;component/path" names; throws where there is none.</summary>
        internal static Stream Resource(Uri uri)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            return Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]) ?? throw new IOException("Resource not found: " + uri);
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            using (var xaml = Resource(resourceLocator))
                Load(component, XElement.Load(xaml), component);
        }

        /// <summary>Sets the element's attributes, hooks its events to the page's methods and adds its children.</summary>
        static void Load(object target, XElement xaml, object page)
        {
            foreach (var attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                // Values are taken literally; markup extensions such as {Binding} or
                // {StaticResource} are not evaluated.
                string name = attribute.Name.LocalName, value = attribute.Value;
                var ev = target.GetType().GetEvent(name);
                // Attached properties such as Grid.Row are only stored as text; nothing lays the
                // element out by them.
                if (name.Contains("."))
                    ((DependencyObject)target).Attached[name] = value;
                else if (ev != null)
                    ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, page, value));
                else
                {
                    var property = target.GetType().GetProperty(name);
                    property.SetValue(target, Convert(value, property.PropertyType));
                }
            }
            // Property elements, whose names contain a dot, are skipped, where XAML sets them as
            // property values.
            foreach (var element in xaml.Elements().Where(e => !e.Name.LocalName.Contains(".")))
            {
                var child = Activator.CreateInstance(element.Name.NamespaceName.StartsWith("clr-namespace:")
                    ? page.GetType().Assembly.GetType(element.Name.NamespaceName.Substring(14) + "." + element.Name.LocalName)
                    : typeof(UIElement).Assembly.GetTypes().Single(t => t.Name == element.Name.LocalName && typeof(UIElement).IsAssignableFrom(t)));
                Load(child, element, page);
                if (target is Panel panel) panel.Children.Add((UIElement)child);
                else if (target is ItemsControl items) items.Items.Add(child);
                else if (target is ContentControl content) content.Content = child;
                else if (target is UserControl user) user.Content = (UIElement)child;
                else ((Border)target).Child = (UIElement)child;
            }
        }

        static object Convert(string value, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(double)) return double.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool)) return bool.Parse(value);
            // Brushes come only from the named colors in Colors; hex values such as #FF0000, which
            // XAML accepts, are not read.
            if (type == typeof(Brush)) return new SolidColorBrush((Color)typeof(Colors).GetProperty(value).GetValue(null));
            if (type != typeof(Thickness)) return value;
            // Only one or four values are read; XAML's two-value Thickness form is not handled
            // here.
            double[] t = value.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return t.Length == 1 ? new Thickness(t[0]) : new Thickness(t[0], t[1], t[2], t[3]);
        }
    }
}

namespace System.ComponentModel
{
    public class ClosingEventArgs : CancelEventArgs
    {
        public ClosingEventArgs(bool isCancelable) { IsCancelable = isCancelable; }
        public bool IsCancelable { get; private set; }
    }
}
