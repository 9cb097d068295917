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
        /// Tracks the state this control last set; if the window is resized another way it can
        /// disagree with the real WindowState.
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
            // Minimize does not change the maximized flag, so the next maximize click still
            // follows the last toggle.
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
