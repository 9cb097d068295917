using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Runtime.InteropServices.Automation;
using System.IO;


namespace ImageShop
{
    public partial class OutOfBrowserMainPage : UserControl
    {
        private Window mainWindow; // Allow us to drag and resize the window around the screen

        private int BLANK_LAYOUT = 12; // When exporting to PowerPoint, we'll use the blank template to add pictures too.

        /// <summary>
        /// Constructor for the OutOfBrowser main page
        /// </summary>
        public OutOfBrowserMainPage()
        {
            InitializeComponent();

            // Get a reference to the main window of the application too
            mainWindow = Application.Current.MainWindow;

            // Listen for the window being closed so we can ask the user first
            mainWindow.Closing += MainWindow_Closing;

            // Initialize the help page with its URL
            InitializeHelpPage();
        }

        /// <summary>
        /// Loads the help web page asynchronously through the dispatcher once start up has completed.
        /// </summary>
        private void InitializeHelpPage()
        {
            // BeginInvoke defers creating the browser until the constructor and start up have
            // finished. The WebBrowser control only renders out of browser.
            Dispatcher.BeginInvoke(() =>
                {
                    WebBrowser wb = new WebBrowser();
                    wb.Source = new Uri("http://www.microsoft.com/silverlight/resources/documentation/OutsideBrowser.aspx");
                    wb.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                    wb.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

                    helpPageHolder.Children.Add(wb);
                });
        }

        /// <summary>
        /// Called when the main window is about to be closed. Asks the user to confirm.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_Closing(object sender, System.ComponentModel.ClosingEventArgs e)
        {
            //If the closing can be cancelled
            if (e.IsCancelable)
            {
                //Ask the users what they'd like to do
                MessageBoxResult result = MessageBox.Show("Leaving already?",
                                                          "Shutting down image|shop",
                                                          MessageBoxButton.OKCancel);

                //If the user pressed cancel, keep the window open
                if (result == MessageBoxResult.Cancel)
                {
                    //Cancel the window from closing
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Method that is called to toggle the help web page.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutBtn_Click(object sender, RoutedEventArgs e)
        {
            // The help page spans both columns and is declared last, so showing it covers the list
            // and the edit area.
            if (helpPageHolder.Visibility == System.Windows.Visibility.Visible)
            {
                // collapse it
                helpPageHolder.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                //Show it
                helpPageHolder.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Method that drags the window around. Useful if we look into a chromeless application, so we can drag it around from a border
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WindowDrag_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Drag the window around the desktop
            mainWindow.DragMove();
        }

        /// <summary>
        /// Method to run the open local file menu.It reads all the jpg files from the MyPictures Folder and its subfolders, and adds them to the ListBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openFileBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reading the pictures folder needs elevated trust. Without it the button silently
            // does nothing.
            if (Application.Current.HasElevatedPermissions)
            {

                // EnumerateFiles yields lazily, so each thumbnail is added as its file is found
                // rather than after the whole tree has been read.
                IEnumerable<string> files = Directory.EnumerateFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "*.jpg", SearchOption.AllDirectories);

                foreach (var file in files)
                {
                    AddImageToList(new FileInfo(file));
                } 
            }
        }

        /// <summary>
        /// Method to open a new PowerPoint presentation and add every listed image on a blank slide of its own.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void exportToPPT_Click(object sender, RoutedEventArgs e)
        {
            // AutomationFactory is only available to an elevated out-of-browser application on
            // Windows. Otherwise the button does nothing.
            if (AutomationFactory.IsAvailable)
            {
                // The object is dynamic because PowerPoint is late bound through COM. Every member
                // call below is resolved at run time.
                dynamic application = AutomationFactory.CreateObject("PowerPoint.Application");

                // PowerPoint is made visible so the user can keep working with the new
                // presentation after the export.
                application.Visible = true;

                var presentation = application.Presentations.Add();

                application.ActiveWindow.Activate();

                foreach (Thumbnail thumb in listOfItems.Items)
                {
                    Image img = thumb.OriginalImage;

                    string path = (string)img.Tag;

                    // Only rooted paths are exported, because PowerPoint resolves a relative path
                    // against its own working folder. Tag stays null when setting it failed in
                    // AddImageToList, so that picture is skipped.
                    if (!string.IsNullOrWhiteSpace(path) && System.IO.Path.IsPathRooted(path))
                    {

                        // Passing Count + 1 appends at the end, since PowerPoint slide indexes
                        // start at 1. With 3 slides the new one goes in at index 4, and the next
                        // line fetches it back by that same index.
                        presentation.Slides.Add(presentation.Slides.Count + 1, BLANK_LAYOUT);

                        var slide = presentation.Slides(presentation.Slides.Count);

                        // AddPicture takes file, link-to-file, save-with-document, then left, top,
                        // width and height in points. False and true embed a copy, so the slide
                        // keeps the picture if the file later moves. Here it sits 30 points in
                        // from the top left corner at 640 by 480.
                        slide.Shapes.AddPicture(path, false, true, 30, 30, 640, 480);
                    }
                }

            }
        }

        /// <summary>
        /// Method that is called when files are dropped on the edit area.
        /// Each dropped file is added to the list of images.
        /// </summary>
        /// <param name="e"></param>
        private void editCanvas_Drop(object sender, DragEventArgs e)
        {
            var data = e.Data;

            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                var files = data.GetData(DataFormats.FileDrop) as FileInfo[];

                foreach (FileInfo fileinfo in files)
                {
                    AddImageToList(fileinfo);
                }
            }
        }

        /// <summary>
        /// Adds an image control to the list of images.
        /// </summary>
        /// <param name="fileinfo"></param>
        private void AddImageToList(FileInfo fileinfo)
        {
            FileStream fs = fileinfo.OpenRead();

            Image imgLoad = new Image();

            BitmapImage bm = new BitmapImage();

            // SetSource decodes the picture from the open stream into the bitmap; the stream is
            // closed after.
            using (fs)
            {
                bm.SetSource(fs);
            }

            imgLoad.Margin = new Thickness(5);
            imgLoad.Stretch = Stretch.UniformToFill;

            imgLoad.Source = bm;

            try
            {
                // The full path is kept in Tag because the export reads it back to hand the file
                // to PowerPoint.
                imgLoad.Tag = fileinfo.FullName; // for image metadata displaying
            }
            catch
            {
            }

            Thumbnail thumbToBeAdded = new Thumbnail();

            thumbToBeAdded.OriginalImage = imgLoad;

            listOfItems.Items.Add(thumbToBeAdded);
        }

        /// <summary>
        /// Method that select and adds an image to the editcanvas so we can change effects on it.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listOfItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clear first so the canvas holds at most one picture. When the selection becomes
            // empty, for example after the list is cleared, the canvas is simply left empty.
            ClearEditCanvas();

            var selectedItem = (sender as ListBox).SelectedItem;

            if (selectedItem != null)
            {
                Thumbnail thumb = selectedItem as Thumbnail;

                Image img = thumb.OriginalImage;

                // This is the same Image instance the thumbnail holds, so the thumbnail's
                // UniformToFill is replaced. Uniform shows the whole picture without cropping.
                img.Stretch = Stretch.Uniform;

                img.SetValue(FrameworkElement.NameProperty, "imgBeingEdited");

                editCanvas.Children.Add(img);
            }
        }

        /// <summary>
        /// Method that applies the effect chosen in fxCombo to the picture in the edit canvas.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fxCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (Image img in editCanvas.Children)
            {
                img.Effect = fxCombo.SelectedItem as System.Windows.Media.Effects.Effect;
            }
        }

        /// <summary>
        /// Method that will clear out edit canvas, so we can add new images later.
        /// </summary>
        private void ClearEditCanvas()
        {
            for (int i = 0; i < editCanvas.Children.Count; i++)
            {

                editCanvas.Children.RemoveAt(i);

            }
        }

        /// <summary>
        /// Method that clears all objects inside the holding container and the preview image window. Starts it from a blank state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newFileBtn_Click(object sender, RoutedEventArgs e)
        {
            listOfItems.Items.Clear();
            editCanvas.Children.Clear();
            // Restores the Gray background that the XAML sets initially.
            editCanvas.Background = new SolidColorBrush(Colors.Gray); // we are  changing the background back to its original colour.
        }

        /// <summary>
        /// Method that is run when the search box has retrieved its results, so every found file is loaded into the image list.
        /// </summary>
        /// <param name="sender">the object raising this event</param>
        /// <param name="eventArgs">event data, EventArgs.Empty in this case</param>
        private void searchBox_SearchResultsRetrieved(object sender, System.EventArgs eventArgs)
        {
            // Each result is expected to be a FileInfo, the same type that dropped files and the
            // Open button pass in.
            foreach (FileInfo file in searchBox.SearchResults)
            {
                AddImageToList(file); // we populalates our holding box with images from our SearchResults. 
            }
        }
    }
}
