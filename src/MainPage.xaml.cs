using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ImageShop
{
    public partial class MainPage : UserControl
    {
        public MainPage()
        {
            InitializeComponent();
            // The handler is attached to the application, so it also runs when install state
            // changes to other values; only Installed is acted on.
            Application.Current.InstallStateChanged += new EventHandler(Current_InstallStateChanged);
        }

        /// <summary>
        /// Lets the user know once the install has succeeded.
        /// </summary>
        private void Current_InstallStateChanged(object sender, EventArgs e)
        {
            if (Application.Current.InstallState == InstallState.Installed)
            {
                installBtn.Visibility = Visibility.Collapsed;
                installConfirmationTxt.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The user can install as an OOB from this button.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Install can fail, for example when the app is already installed, so its
                // exception is shown to the user rather than left unhandled.
                Application.Current.Install();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
