using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

namespace ImageShop
{
    /// <summary>
    /// A UserControl with buttons to minimize, maximize and close the window.
    /// </summary>
    public partial class WindowControls : UserControl
    {
        /// <summary>
        /// Whether the window is maximized, read from the window on each maximize click, since it
        /// can also be resized another way.
        /// </summary>
        bool maximized = false;
        public WindowControls()
        {
            InitializeComponent();
        }
        private void maximize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles between Maximized and Normal on each click, flipping the flag alongside the
            // window state.
            maximized = Application.Current.MainWindow.WindowState == WindowState.Maximized;
            if (!maximized)
            {
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
                maximized = true;
            }
            else
            {
                maximized = false;
                Application.Current.MainWindow.WindowState = WindowState.Normal;
            }
        }
        private void minimize_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The maximized flag is read from the window again on the next maximize click.
            Application.Current.MainWindow.WindowState = WindowState.Minimized;
        }
        private void close_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Closes the out-of-browser window, which ends the application.
            Application.Current.MainWindow.Close();
        }

        /// <summary>
        /// Hover effects for the buttons.
        /// </summary>
        private void minimize_MouseEnter(object sender, MouseEventArgs e)
        {
            minimize.Height += 1;
            minimize.Width += 1;
        }
        private void minimize_MouseLeave(object sender, MouseEventArgs e)
        {
            minimize.Height -= 1;
            minimize.Width -= 1;
        }
        private void maximize_MouseEnter(object sender, MouseEventArgs e)
        {
            maximize.Height += 1;
            maximize.Width += 1;
        }
        private void maximize_MouseLeave(object sender, MouseEventArgs e)
        {
            maximize.Height -= 1;
            maximize.Width -= 1;
        }
        private void close_MouseEnter(object sender, MouseEventArgs e)
        {
            close.Height += 1;
            close.Width += 1;
        }
        private void close_MouseLeave(object sender, MouseEventArgs e)
        {
            close.Height -= 1;
            close.Width -= 1;
        }
    }
}
