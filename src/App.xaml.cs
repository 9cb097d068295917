/*
 * Chooses the root page by whether the app runs inside the browser. With no debugger attached,
 * unhandled exceptions are marked handled and reported later through the dispatcher: as a message
 * box out of browser, or as a script error in the host page.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace ImageShop
{
    public partial class App : Application
    {
        public App()
        {
            Startup += this.Application_Startup;
            Exit += this.Application_Exit;
            UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (!Application.Current.IsRunningOutOfBrowser)
                this.RootVisual = new MainPage();
            else
                this.RootVisual = new OutOfBrowserMainPage();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender,
            ApplicationUnhandledExceptionEventArgs e)
        {
            // With a debugger attached, the exception stays unhandled so the debugger can stop on
            // it.
            if (!Debugger.IsAttached)
            {
                e.Handled = true;
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Backslashes are doubled first so the added "\\n" escapes stay single, and double
                // quotes become single quotes so the script string literal below stays closed.
                // "\r\n" is replaced before "\n" and "\r" so each line break yields one escape.
                errorMsg = errorMsg.Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
                if (Application.Current.IsRunningOutOfBrowser)
                {
                    MessageBox.Show(errorMsg);
                }
                else
                {
                    HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
