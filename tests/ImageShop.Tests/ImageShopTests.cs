/*
 * These tests start the program through Host.Program.Main with scripted console input and check
 * the text it prints: page trees, message boxes, window states and PowerPoint log lines. Each test
 * gets its own temporary HOME, set in the constructor and deleted in Dispose, and the Pictures
 * folder is resolved from it. Picture writes tagged sample files there before Run, and Last and
 * Count pick apart the captured output. Console streams and HOME are process-wide, so the assembly
 * attribute turns off parallel runs to keep tests from mixing each other's input, output and home.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageShop.Tests
{
    /// <summary>Each test starts the program through the host, in a new home folder, types the commands and reads the screen.</summary>
    public class ImageShopTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own Guid-named folder.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "imageshop-" + Guid.NewGuid());

        public ImageShopTests()
        {
            Directory.CreateDirectory(home);
            // Set before any Picture or Run call, so the program and the Pictures lookup both see
            // this folder as home.
            Environment.SetEnvironmentVariable("HOME", home);
        }

        /// <summary>
        /// The recursive delete also removes subfolders and anything the program wrote under this
        /// home.
        /// </summary>
        public void Dispose() { Directory.Delete(home, true); }

        /// <summary>A picture in the Pictures folder, tagged with the keywords in its XMP packet.</summary>
        string Picture(string name, params string[] keywords)
        {
            // DoNotVerify returns the path even when the folder does not exist yet; with the
            // default option an empty string would come back.
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify), name);
            // Creates nested folders such as trip or Recycle Bin as needed.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file holds only an XMP packet with one rdf:li per keyword, not image data;
            // keywords are not escaped, so they must be plain XML text.
            File.WriteAllText(path, "<x:xmpmeta xmlns:x='adobe:ns:meta/'><rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#'>"
                + "<rdf:Description xmlns:dc='http://purl.org/dc/elements/1.1/'><dc:subject><rdf:Bag>"
                + string.Concat(keywords.Select(k => "<rdf:li>" + k + "</rdf:li>")) + "</rdf:Bag></dc:subject></rdf:Description></rdf:RDF></x:xmpmeta>");
            return path;
        }

        /// <summary>
        /// outOfBrowser selects the --oob argument; false starts the browser page with no
        /// arguments.
        /// </summary>
        static string Run(string input, bool outOfBrowser = true)
        {
            var output = new StringWriter();
            // Each command is one line ending in a newline; an empty input gives the program no
            // commands.
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            // Main runs synchronously, so the output is complete when it returns.
            Host.Program.Main(outOfBrowser ? new[] { "--oob" } : new string[0]);
            return output.ToString();
        }

        /// <summary>The last screen printed.</summary>
        static string Last(string output) { return output.Substring(output.LastIndexOf("MainPage\n")); }

        /// <summary>
        /// Regex.Escape makes characters such as [ and | match literally; matches are counted
        /// without overlap.
        /// </summary>
        static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

        [Fact]
        public void BrowserStartShowsInstallPage()
        {
            string screen = Run("", false);
            Assert.StartsWith("MainPage\n", screen);
            Assert.Contains("Button #installBtn", screen);
        }

        [Fact]
        public void InstallShowsConfirmationThenReopenedPageShowsError()
        {
            // The install button stays in the tree but is collapsed once installed.
            string screen = Last(Run("click installBtn\n", false));
            Assert.Contains("#installBtn Content=Install image|shop Visibility=Collapsed", screen);
            Assert.DoesNotContain("Start menu. Visibility=Collapsed", screen);

            // A second start in the same home must see the earlier install and report it, and the
            // page then shows no collapsed text block.
            string again = Run("click installBtn\n", false);
            Assert.Contains("[MessageBox ] The application is already installed. [OK]", again);
            Assert.DoesNotContain("Visibility=Collapsed\n    TextBlock", again);
        }

        [Fact]
        public void OutOfBrowserStartJoinsEveryPart()
        {
            string screen = Run("");
            Assert.StartsWith("[Window Normal]\nOutOfBrowserMainPage\n", screen);
            foreach (string part in new[] { "ListBox #listOfItems", "Grid #editCanvas Background=Gray", "Grid #helpPageHolder Visibility=Collapsed",
                "WebBrowser Source=http", "TextBox #searchTxtBox", "Button #searchBtn", "ComboBox #fxCombo", "TextBlock #maximize", "Grippy #grip" })
                Assert.Contains(part, screen);
        }

        [Fact]
        public void OpenListsEveryJpgUnderPictures()
        {
            string a = Picture("a.jpg");
            Picture("trip/b.jpg");
            Picture("c.png");
            string screen = Last(Run("click openFileBtn\n"));
            // Opening with FileShare.None throws if the program still holds a handle on the
            // picture.
            using (File.Open(a, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { } // no file is left open
            Assert.Contains("Image #ThumbnailImage Source=a.jpg", screen);
            Assert.Contains("Image #ThumbnailImage Source=b.jpg", screen);
            // c.png is skipped and trip/b.jpg is found, so listing searches subfolders and keeps
            // only .jpg files.
            Assert.Equal(2, Count(screen, "Thumbnail\n"));
        }

        [Fact]
        public void DroppedFilesBecomeThumbnails()
        {
            // The drop command takes the target name followed by space-separated file paths.
            string screen = Last(Run("drop editCanvas " + Picture("a.jpg") + " " + Picture("b.jpg") + "\n"));
            Assert.Contains("Source=a.jpg", screen);
            Assert.Contains("Source=b.jpg", screen);
        }

        [Fact]
        public void SelectedPictureReplacesTheOneBeingEdited()
        {
            // After two selections, exactly one edited image must remain, and it is the second
            // picture.
            string screen = Last(Run("drop editCanvas " + Picture("a.jpg") + " " + Picture("b.jpg") + "\nselect listOfItems 0\nselect listOfItems 1\n"));
            Assert.Equal(1, Count(screen, "#imgBeingEdited"));
            Assert.Contains("Image #imgBeingEdited Source=b.jpg\n", screen);
        }

        [Fact]
        public void ChosenEffectIsAppliedToThePictureBeingEdited()
        {
            Picture("a.jpg");
            // An effect chosen before any picture is open must not fail; index 7 then picks Wave,
            // counting from Normal at 0.
            string screen = Last(Run("select fxCombo 2\nclick openFileBtn\nselect listOfItems 0\nselect fxCombo 7\n"));
            Assert.Contains("Normal\n          Gray\n          Invert\n          Edge\n          Harsh\n          Sharpen\n          Pulse\n          Wave\n", screen);
            Assert.Contains("Image #imgBeingEdited Source=a.jpg Effect=Wave", screen);
        }

        [Fact]
        public void NewClearsListAndEditArea()
        {
            Picture("a.jpg");
            // New must remove both the thumbnails and the edited image, leaving the help holder
            // right after the canvas.
            string screen = Last(Run("click openFileBtn\nselect listOfItems 0\nclick newFileBtn\n"));
            Assert.DoesNotContain("Thumbnail", screen);
            Assert.Contains("Grid #editCanvas Background=Gray\n        Grid #helpPageHolder", screen);
        }

        [Fact]
        public void SearchListsTaggedPicturesOutsideRecycleFolders()
        {
            Environment.SetEnvironmentVariable("HOME", Path.Combine(home, "My home")); // a "My " outside the shell's folder names
            Picture("a.jpg", "beach", "sun");
            // The capitalised Beach still matches, so keyword matching ignores case.
            Picture("trip/b.jpg", "Beach");
            // Pictures under Recycle Bin carry the keyword but are expected to be left out; d.jpg
            // has no matching keyword.
            Picture("Recycle Bin/c.jpg", "beach");
            Picture("d.jpg", "mountain");
            string screen = Last(Run("type searchTxtBox beach\nkey searchTxtBox Enter\n"));
            Assert.Contains("TextBox #searchTxtBox Text=beach Background=Green", screen);
            Assert.Contains("Source=a.jpg", screen);
            Assert.Contains("Source=b.jpg", screen);
            Assert.Equal(2, Count(screen, "Thumbnail\n"));
        }

        [Fact]
        public void SearchThatFindsNothingKeepsTheList()
        {
            Picture("a.jpg", "beach");
            // The first search lists one picture; the second finds none, and the earlier list
            // stays.
            string screen = Last(Run("type searchTxtBox beach\nclick searchBtn\ntype searchTxtBox snow\nclick searchBtn\n"));
            Assert.Contains("Text=No Results Background=Yellow", screen);
            Assert.Equal(1, Count(screen, "Thumbnail\n"));
        }

        [Fact]
        public void EmptySearchBoxStartsNoSearch()
        {
            Picture("a.jpg", "beach");
            // Both the button and the Enter key are tried with an empty box, and the opened list
            // of one picture must remain.
            string screen = Last(Run("click openFileBtn\nclick searchBtn\nkey searchTxtBox Enter\n"));
            Assert.Contains("TextBox #searchTxtBox Text= Background=Yellow", screen);
            Assert.Equal(1, Count(screen, "Thumbnail\n"));
        }

        [Fact]
        public void SearchFailureShowsItsMessageInRed()
        {
            // No picture was written, so no Pictures folder exists under this home; the box then
            // shows an error text in place of the query.
            string screen = Last(Run("type searchTxtBox beach\nclick searchBtn\n"));
            Assert.Contains("Background=Red", screen);
            Assert.DoesNotContain("Text=beach", screen);
        }

        [Fact]
        public void ExportPutsEachListedPictureOnItsOwnSlide()
        {
            // Slides follow list order, b.jpg before a.jpg, not name order; each picture sits at
            // 30,30 at 640 by 480 on a layout 12 slide.
            string output = Run("drop editCanvas " + Picture("b.jpg") + " " + Picture("a.jpg") + "\nclick exportToPPT\n");
            Assert.Contains("[PowerPoint] Presentation1 opened\n[PowerPoint] slide 1 added, layout 12\n[PowerPoint]   picture b.jpg at 30,30, 640 by 480\n"
                + "[PowerPoint] slide 2 added, layout 12\n[PowerPoint]   picture a.jpg at 30,30, 640 by 480\n", output);
        }

        [Fact]
        public void ExportOfEmptyListGivesPresentationWithoutSlides()
        {
            // With nothing listed, the presentation still opens but no slide line is printed.
            string output = Run("click exportToPPT\n");
            Assert.Contains("[PowerPoint] Presentation1 opened", output);
            Assert.DoesNotContain("slide", output);
        }

        [Fact]
        public void HelpToggles()
        {
            // Three printed screens, the start and one per click; help is hidden at the start and
            // after the second click, so two are collapsed.
            string output = Run("click aboutBtn\nclick aboutBtn\n");
            Assert.Equal(2, Count(output, "Grid #helpPageHolder Visibility=Collapsed"));
            Assert.Equal(3, Count(output, "Grid #helpPageHolder"));
        }

        [Fact]
        public void ClosingAsksAndCancelKeepsTheWindow()
        {
            // After OK the program stops, so the trailing aboutBtn click prints nothing and the
            // output ends with the second prompt.
            string output = Run("close\nCancel\nclick close\nOK\nclick aboutBtn\n");
            Assert.Equal(2, Count(output, "[MessageBox Shutting down image|shop] Leaving already? [OK] [Cancel]"));
            Assert.Equal(2, Count(output, "[Window Normal]"));
            Assert.EndsWith("[OK] [Cancel]\n", output);
        }

        [Fact]
        public void WindowControlsReachTheWindow()
        {
            // Each of the eight commands prints one window line after the starting one; the grip
            // click shows the BottomRight resize and the toolbar click shows dragging.
            string output = Run("click maximize\nclick minimize\nclick maximize\nenter maximize\nclick grip\nenter grip\nclick toolbar\nleave grip\n");
            string[] windowLines = output.Split('\n').Where(l => l.StartsWith("[Window")).ToArray();
            Assert.Equal(new[] { "[Window Normal]", "[Window Maximized]", "[Window Minimized]", "[Window Maximized]", "[Window Maximized]",
                "[Window Maximized, resizing BottomRight]", "[Window Maximized]", "[Window Maximized, dragging]", "[Window Maximized]" }, windowLines);
            Assert.Contains("TextBlock #maximize Text=[] Width=17 Height=17", Last(output));
            // The grip shows the diagonal cursor after it is entered and the arrow again after it
            // is left.
            Assert.Contains("Grippy #grip Width=16 Height=16 Cursor=SizeNWSE", output);
            Assert.Contains("Grippy #grip Width=16 Height=16 Cursor=Arrow", Last(output));
        }

        [Fact]
        public void UnhandledErrorIsShownAndProgramGoesOn()
        {
            // Without a Pictures folder, Open fails with an empty path; the error and its stack
            // trace go to a message box, and the next click is still handled.
            string output = Run("click openFileBtn\nclick aboutBtn\n");
            Assert.Contains("[MessageBox ] The value cannot be an empty string. (Parameter 'path')", output);
            Assert.Contains("at ImageShop.OutOfBrowserMainPage.openFileBtn_Click", output);
            // The help holder is visible in the last screen, which shows the aboutBtn click took
            // effect after the error.
            Assert.DoesNotContain("Visibility=Collapsed\n          WebBrowser", Last(output));
        }
    }
}
