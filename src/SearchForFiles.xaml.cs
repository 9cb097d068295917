/*
 * Searches the Windows Search index for pictures whose keywords contain the search box text,
 * reading the results through ADODB objects created by COM automation. A button click or the Enter
 * key calls SearchFiles, which queues AsyncSearchFiles on the control's dispatcher. That method
 * fills SearchResults with one FileInfo per found path and then raises SearchResultsRetrieved. The
 * box's background marks the state: yellow for a search that has started or found nothing, green
 * when a search finishes, red on an error.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;

namespace ImageShop
{
    public partial class SearchForFiles : UserControl
    {
        /// <summary>
        /// The search refills this list in place rather than replacing it, so a listener reads it
        /// when the event fires.
        /// </summary>
        List<System.IO.FileInfo> searchResults;
        public delegate void SearchResultsRetrievedHandler(Object sender, EventArgs eventArgs);
        /// <summary>
        /// Raised only after at least one row was found and every row was read; not raised for no
        /// results or an error.
        /// </summary>
        public event SearchResultsRetrievedHandler SearchResultsRetrieved;

        public List<System.IO.FileInfo> SearchResults
        {
            get { return searchResults; }
            set { searchResults = value; }
        }

        public SearchForFiles()
        {
            // Starts empty so that Clear and Add in the search have a list to work on.
            SearchResults = new List<FileInfo>();
            InitializeComponent();
        }

        private void searchBtn_Click(object sender, RoutedEventArgs e)
        {
            SearchFiles();
        }

        private void searchTxtBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Any key release that leaves the box blank turns it light gray.
            if (string.IsNullOrWhiteSpace(searchTxtBox.Text.Trim()))
            {
                searchTxtBox.Background = new SolidColorBrush(Colors.LightGray);
            }
            if (e.Key == Key.Enter)
            {
                // Yellow marks a started search until the search sets green, red or "No Results".
                searchTxtBox.Background = new SolidColorBrush(Colors.Yellow);
                SearchFiles();
            }
        }

        private void SearchFiles()
        {
            // Blank text starts no search. BeginInvoke returns at once, so the key handler ends
            // before the query runs on the dispatcher.
            if (!string.IsNullOrWhiteSpace(searchTxtBox.Text))
                this.Dispatcher.BeginInvoke(AsyncSearchFiles);
        }

        private void AsyncSearchFiles()
        {
            // Declared outside the try so the catch can close whichever object was opened.
            dynamic con = null, rs = null;
            try
            {
                if (System.Runtime.InteropServices.Automation.AutomationFactory.IsAvailable)
                {
                    con = System.Runtime.InteropServices.Automation.AutomationFactory.CreateObject("ADODB.Connection");
                    rs = System.Runtime.InteropServices.Automation.AutomationFactory.CreateObject("ADODB.Recordset");
                    con.Open("Provider=Search.CollatorDSO;Extended properties='Application=Windows';");
                    // Doubling single quotes keeps the text as one string literal, e.g. O'Neil
                    // becomes O''Neil; display folder paths containing Recycle or Mailbox are
                    // excluded.
                    string query = "SELECT System.ItemPathDisplay, System.Keywords FROM SYSTEMINDEX WHERE System.Kind = 'picture' AND CONTAINS (System.Keywords, '" + searchTxtBox.Text.Replace("'", "''")
                        + "') AND NOT CONTAINS(System.ItemFolderPathDisplay, 'Recycle') AND NOT CONTAINS(System.ItemFolderPathDisplay, 'Mailbox')";

                    rs.Open(query, con);

                    try
                    {
                        // MoveFirst throws on an empty recordset, which is shown as "No Results";
                        // SearchResults then keeps its previous contents.
                        rs.MoveFirst();
                    }
                    catch
                    {
                        searchTxtBox.Background = new SolidColorBrush(Colors.Yellow);
                        searchTxtBox.Text = "No Results";
                        rs.Close();
                        con.Close();
                        return;
                    }
                    // Cleared only once a first row exists, so a search with no hits leaves the
                    // earlier list.
                    SearchResults.Clear();
                    while (rs.EOF == false)
                    {
                        string p = rs.Fields.Item("System.ItemPathDisplay").Value.ToString();
                        // If a path makes File.Exists or FileInfo throw, only that row is dropped;
                        // MoveNext still advances.
                        try
                        {
                            // The shell shows some folders with "My ", e.g. "C:\Users\a\My
                            // Pictures\x.jpg" for "C:\Users\a\Pictures\x.jpg": a path that exists is
                            // kept, else the first "My " whose removal names an existing file is removed.
                            string f = p;
                            for (int i = p.IndexOf("My "); i >= 0 && !File.Exists(f); i = p.IndexOf("My ", i + 1))
                                f = File.Exists(p.Remove(i, 3)) ? p.Remove(i, 3) : p;
                            SearchResults.Add(new FileInfo(f));
                        }
                        catch { }
                        rs.MoveNext();
                    }
                    rs.Close();
                    con.Close();
                    if (SearchResultsRetrieved != null)
                    {
                        SearchResultsRetrieved(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure closes what is still open, empties the results, shows the message in
                // the box and paints it red.
                try { rs.Close(); } catch { }
                try { con.Close(); } catch { }
                SearchResults.Clear();
                searchTxtBox.Text = ex.Message;
                searchTxtBox.Background = new SolidColorBrush(Colors.Red);
                return;
            }
            // Reached after a completed search, and also when automation is unavailable and
            // nothing was queried.
            searchTxtBox.Background = new SolidColorBrush(Colors.Green);
        }
    }
}
