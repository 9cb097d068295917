// Stand-in for the Silverlight browser plug-in and the out-of-browser launcher: starts ImageShop (out of the browser
// with --oob), delivers each typed command as a person's input, runs the dispatcher's queue and prints the screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = new ImageShop.App { IsRunningOutOfBrowser = args.Contains("--oob") };
            if (app.IsRunningOutOfBrowser)
                app.MainWindow = new Window();
            bool running = Deliver(app, () => Raise(app, "Startup", new StartupEventArgs()));
            while (running)
            {
                Screen(app);
                string line = Console.ReadLine();
                running = line != null && Deliver(app, () => Command(app, line.Split(' ', 3))) && app.MainWindow?.IsClosed != true;
            }
            Raise(app, "Exit", EventArgs.Empty);
        }

        /// <summary>Runs the input, then what the dispatcher queued; an exception goes to Application.UnhandledException.
        /// False when it was left unhandled there.</summary>
        static bool Deliver(Application app, Action input)
        {
            var queue = Deployment.Current.Dispatcher.Queue;
            for (var next = input; next != null; next = queue.Count > 0 ? queue.Dequeue() : null)
            {
                try
                {
                    next();
                }
                catch (Exception ex)
                {
                    while (ex is TargetInvocationException && ex.InnerException != null)
                        ex = ex.InnerException;
                    var e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                    Raise(app, "UnhandledException", e);
                    if (!e.Handled)
                    {
                        Console.WriteLine("Unhandled exception: " + ex);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>Raises the event of that name on o, as the runtime does.</summary>
        static void Raise(object o, string name, object args)
        {
            // Handlers run only on the object itself, with no bubbling to parent elements as
            // Silverlight's routed events have.
            for (var type = o.GetType(); type != null; type = type.BaseType)
                if (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(o) is Delegate handlers)
                    handlers.DynamicInvoke(o, args);
        }

        static void Command(Application app, string[] words)
        {
            if (words[0] == "close")
            {
                app.MainWindow?.Close();
                return;
            }
            var element = words.Length > 1 ? FrameworkElement.Find(app.RootVisual, words[1]) : null;
            if (element == null)
                Console.WriteLine("No element named " + (words.Length > 1 ? words[1] : "(none)") + ". Commands: click, enter, leave, type, key, select, drop NAME ...; close");
            else if (words[0] == "click" && element is Button)
                Raise(element, "Click", new RoutedEventArgs());
            else if (words[0] == "click")
            {
                Raise(element, "MouseLeftButtonDown", new MouseButtonEventArgs());
                Raise(element, "MouseLeftButtonUp", new MouseButtonEventArgs());
            }
            else if (words[0] == "enter" || words[0] == "leave")
                Raise(element, words[0] == "enter" ? "MouseEnter" : "MouseLeave", new MouseEventArgs());
            else if (words[0] == "type")
                ((TextBox)element).Text = words.Length > 2 ? words[2] : "";
            else if (words[0] == "key")
                Raise(element, "KeyUp", new KeyEventArgs { Key = Enum.Parse<Key>(words[2]) });
            else if (words[0] == "select")
                ((Selector)element).SelectedIndex = int.Parse(words[2]);
            else if (words[0] == "drop")
                Raise(element, "Drop", new DragEventArgs(words[2].Split(' ').Select(f => new FileInfo(f)).ToArray()));
            else
                Console.WriteLine("Unknown command " + words[0]);
        }

        /// <summary>The main window's line, then the visual tree, one element a line.</summary>
        static void Screen(Application app)
        {
            var window = app.MainWindow;
            if (window != null)
            {
                Console.WriteLine("[Window " + window.WindowState + (window.Drag == null ? "" : ", " + window.Drag) + "]");
                window.Drag = null;
            }
            Print(app.RootVisual, "");
        }

        static void Print(object o, string indent)
        {
            var e = o as FrameworkElement;
            string line = indent + (e != null ? o.GetType().Name + (string.IsNullOrEmpty(e.Name) ? "" : " #" + e.Name) : o.ToString());
            foreach (string name in new[] { "Text", "Content", "Source", "Effect", "Background", "Width", "Height", "Cursor", "Visibility", "SelectedIndex" })
            {
                object value = e == null ? null : o.GetType().GetProperty(name)?.GetValue(o);
                if (value != null && !(value is UIElement) && !(value is double d && double.IsNaN(d)) && !(value is Visibility.Visible) && !(value is -1))
                    line += " " + name + "=" + value;
            }
            Console.WriteLine(line);
            if (o is UIElement u)
                foreach (var kid in u.Kids)
                    Print(kid, indent + "  ");
        }
    }
}
