/*
 * A bottom-right resize grip: a left-button press starts a drag-resize of the main window, and the
 * cursor shows the diagonal resize arrow only while the pointer is over the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ImageShop
{
    public partial class Grippy : UserControl
    {
        public Grippy()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This targets the application's main window, not necessarily the window that hosts
            // this control.
            Application.Current.MainWindow.DragResize(WindowResizeEdge.BottomRight);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.SizeNWSE;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }
    }
}
