/*
 * Drives the main PelviMexSubmitter form through its private controls and event handlers, which
 * are reached by reflection through TestFolders, and checks the site files it leaves on disk.
 * Start resets the shared data folder, can write a directory list into it, then builds and shows
 * the form. Shown reads the site on screen by asking the form's DirectorySubmitUI to Save into a
 * CSiteData, and SavedSites reloads what is on disk. Each test therefore compares the form's view
 * with the files. Every test uses the same folder, so they depend on running one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using WebBrowserApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The main form as Program.Main makes it. The tests run with HOME in a folder of their own
    /// (tests.runsettings), so the data folder is emptied before each start.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// The folder the tests write the directory list into and reload saved sites from. It is
        /// shared by every test, which is why Start deletes it first.
        /// </summary>
        private static readonly string DataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + "data/";

        /// <summary>
        /// Returns a shown form that the caller must dispose. Showing it runs the form's Load
        /// before any test step.
        /// </summary>
        private static PelviMexSubmitter Start(params string[] DirectoryPages)
        {
            // Deleting recursively removes any site files left by an earlier test, so each test
            // starts with no saved site.
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
            // With no pages the folder is left absent, which is the first-run case the placeholder
            // tests rely on.
            if (DirectoryPages.Length > 0)
            {
                Directory.CreateDirectory(DataPath);
                // Each string is one Page fragment built by TestFolders.Page. The fragments are
                // written into list.dr in the order given.
                TestFolders.WriteDirectoryList(Path.Combine(DataPath, "list.dr"), DirectoryPages);
            }
            PelviMexSubmitter Form = new PelviMexSubmitter();
            Form.Show();
            return Form;
        }

        /// <summary>
        /// Tests compare the PathName of the site returned here to tell which site the form is
        /// showing.
        /// </summary>
        private static CSiteData Shown(PelviMexSubmitter Form)
        {
            CSiteData Site;
            TestFolders.Field<DirectorySubmitUI>(Form, "directorySubmitUI").Save(out Site);
            return Site;
        }

        private static void Click(PelviMexSubmitter Form, string Handler, object Sender = null)
        {
            // The sender defaults to the form. Button_Click is called with a sites-menu button
            // instead, because the button's Tag carries the CSiteData to switch to.
            TestFolders.Call(Form, Handler, Sender ?? Form, EventArgs.Empty);
        }

        private static void EditURL(PelviMexSubmitter Form, string URL)
        {
            // The URL box sits two private fields deep, inside the SiteDataControl of the
            // DirectorySubmitUI.
            SiteDataControl Editor = TestFolders.Field<SiteDataControl>(TestFolders.Field<DirectorySubmitUI>(Form, "directorySubmitUI"), "siteDataControl");
            // Setting Text raises TextChanged, so the form sees the same change a typed edit would
            // make.
            TestFolders.Field<TextBox>(Editor, "textBoxURL").Text = URL;
        }

        private static CSiteData[] SavedSites()
        {
            // A fresh loader on each call reflects only what has been written to disk, not what
            // the form holds in memory.
            return new CSiteInfoLoader(DataPath).Sites.ToArray();
        }

        [Fact]
        public void StartWithNoSiteCreatesSavesAndSelectsThePlaceholderSite()
        {
            using (PelviMexSubmitter Form = Start())
            {
                // Starting with no data folder leaves exactly one saved site. That site is the one
                // shown, with the placeholder title, and it is the only entry in the sites menu.
                CSiteData Saved = Assert.Single(SavedSites());
                Assert.Equal(Saved.PathName, Shown(Form).PathName);
                Assert.Equal("Site's title", Shown(Form).Titles[0]);
                Assert.Equal(1, TestFolders.Field<RibbonMenu>(Form, "ribbonMenuSites").Items.Count);
            }
        }

        [Fact]
        public void StartWhereThePlaceholderCannotBeSavedSaysSoAndStillShowsIt()
        {
            // Start is not used here, because its delete would remove the blocking folder set up
            // below.
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
            // A folder under the placeholder's file name makes its save fail.
            string Blocked = Path.Combine(DataPath, "data" + DateTime.Today.Day + DateTime.Today.Month + DateTime.Today.Year + ".site");
            // The day, month and year are joined without padding. On 5 March 2024, for example,
            // the name is "data532024.site".
            Directory.CreateDirectory(Blocked);
            bool Told = false;
            // The handler is armed before the form is built, since the error box shows during
            // construction and blocks until it is answered.
            TestFolders.WhenDialogShows(Dialog => { Told = true; TestFolders.ClickButton(Dialog, "OK"); });

            using (PelviMexSubmitter Form = new PelviMexSubmitter())
            {
                Assert.True(Told);
                // The form keeps showing the placeholder even though its file is the blocked path.
                Assert.Equal(Blocked, Shown(Form).PathName);
                Assert.Single(TestFolders.Field<RibbonMenu>(Form, "ribbonMenuSites").Items);
            }
        }

        [Fact]
        public void NewSavesTheEditedSiteThenSwitchingBackShowsItAndMakesItTheLastSite()
        {
            using (PelviMexSubmitter Form = Start())
            {
                CSiteData First = Shown(Form);
                EditURL(Form, "http://first.example.com");

                // New must first write the edited URL into the first site's file, so there are two
                // files afterwards.
                Click(Form, "ribbonProjectNew_Click");

                Assert.Equal(2, SavedSites().Length);
                Assert.Equal("http://first.example.com", SavedSites().Single(s => s.PathName == First.PathName).URL);
                Assert.NotEqual(First.PathName, Shown(Form).PathName);
                RibbonMenu Sites = TestFolders.Field<RibbonMenu>(Form, "ribbonMenuSites");
                // The menu button for a site is found through the CSiteData in its Tag, matched by
                // PathName.
                RibbonButton FirstButton = Sites.Items.Cast<RibbonButton>().Single(b => ((CSiteData)b.Tag).PathName == First.PathName);
                EditURL(Form, "http://second.example.com");

                // Switching sites saves the second site's edit, then shows the first site with its
                // own URL.
                Click(Form, "Button_Click", FirstButton);

                Assert.Equal(First.PathName, Shown(Form).PathName);
                Assert.Equal("http://first.example.com", Shown(Form).URL);
                Assert.Contains(SavedSites(), s => s.URL == "http://second.example.com");
                // A second form on the same data folder opens on the site that was switched to
                // last.
                using (PelviMexSubmitter Restarted = new PelviMexSubmitter())
                    Assert.Equal(First.PathName, Shown(Restarted).PathName);
            }
        }

        [Fact]
        public void ExitAndSaveAndClosingTheWindowSaveTheEditedSite()
        {
            // This form is not in a using block because ribbonButtonCloseSave61_Click disposes it,
            // as the IsDisposed check confirms.
            PelviMexSubmitter Form = Start();
            EditURL(Form, "http://exit.example.com");
            Click(Form, "ribbonButtonCloseSave61_Click");
            Assert.True(Form.IsDisposed);
            Assert.Equal("http://exit.example.com", Assert.Single(SavedSites()).URL);

            // Start is not called again, so the site saved by the first half is still there. Only
            // one site file is expected after closing.
            Form = new PelviMexSubmitter();
            Form.Show();
            EditURL(Form, "http://closed.example.com");
            // Closing the window by Close, with no ribbon button, must also save the URL edit.
            Form.Close();
            Assert.Equal("http://closed.example.com", Assert.Single(SavedSites()).URL);
        }

        [Fact]
        public void DeleteSiteRemovesTheShownSiteOnlyWhenAnsweredYes()
        {
            using (PelviMexSubmitter Form = Start())
            {
                CSiteData First = Shown(Form);
                Click(Form, "ribbonProjectNew_Click");
                string Second = Shown(Form).PathName;
                RibbonMenu Sites = TestFolders.Field<RibbonMenu>(Form, "ribbonMenuSites");

                // Answering No must leave the second site's file and both menu entries in place.
                TestFolders.WhenDialogShows(Dialog => TestFolders.ClickButton(Dialog, "No"));
                Click(Form, "ribbonProjectDelete_Click");
                Assert.True(File.Exists(Second));
                Assert.Equal(2, Sites.Items.Count);

                // Answering Yes removes the shown site's file and its menu button, and the form
                // falls back to showing the first site.
                TestFolders.WhenDialogShows(Dialog => TestFolders.ClickButton(Dialog, "Yes"));
                Click(Form, "ribbonProjectDelete_Click");
                Assert.False(File.Exists(Second));
                Assert.Equal(First.PathName, ((CSiteData)Assert.Single(Sites.Items.Cast<RibbonButton>()).Tag).PathName);
                Assert.Equal(First.PathName, Shown(Form).PathName);
            }
        }

        [Fact]
        public void ExportSubmittedListWritesTheSiteAndEachTickedDirectoryInListOrder()
        {
            // Three directory pages, written in this order into list.dr with PR "1" each.
            string[] URLs = { "http://a.example/add", "http://b.example/add", "http://c.example/add" };
            string CSV = Path.Combine(TestFolders.NewFolder(), "submitted.csv");
            using (PelviMexSubmitter Form = Start(URLs.Select(URL => TestFolders.Page(URL, "1")).ToArray()))
            {
                EditURL(Form, "http://www.example.com");
                DalnoTra.SLList List = Submitter.ListOf(TestFolders.Field<DirectorySubmitUI>(Form, "directorySubmitUI"));
                // Ticks are set on the third item and then the first, so the expected output shows
                // that the export follows list order and not the order of ticking.
                List.Items[2].SubItems[0].Checked = true;
                List.Items[0].SubItems[0].Checked = true;

                TestFolders.WhenDialogShows(Dialog =>
                {
                    // The file name is typed into the save dialog's editable plain ComboBox. Combo
                    // boxes of derived types are excluded by the exact type check.
                    Dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = CSV;
                    TestFolders.ClickButton(Dialog, "Save");
                });
                Click(Form, "ribbonSaveSubmittedList_Click");

                // The expected CSV is a header line, then one "site URL, directory URL" line per
                // ticked directory.
                Assert.Equal(new[] { "site/, Directory", "http://www.example.com, " + URLs[0], "http://www.example.com, " + URLs[2] },
                    File.ReadAllLines(CSV));
            }
        }

        [Fact]
        public void HelpTabShowsHelpAndTheSubmitterTabBringsTheSubmitterBack()
        {
            using (PelviMexSubmitter Form = Start())
            {
                DirectorySubmitUI Submitter = TestFolders.Field<DirectorySubmitUI>(Form, "directorySubmitUI");
                HelpAndSupportControl Help = TestFolders.Field<HelpAndSupportControl>(Form, "HSControl");

                // The support tab shows the help control and hides the submitter, and the
                // submitter tab reverses that.
                Click(Form, "ribbonTabSupport_Select");
                Assert.True(Help.Visible);
                Assert.False(Submitter.Visible);

                Click(Form, "ribbonTabSubmitter_Select");
                Assert.False(Help.Visible);
                Assert.True(Submitter.Visible);
            }
        }

        [Fact]
        public void LoadNextShowsProgressStatusAndPageRankInTheStatusBar()
        {
            string PageFile = Path.Combine(TestFolders.NewFolder(), "page.html");
            File.WriteAllText(PageFile, Submitter.FormPage(""));
            string URL = new Uri(PageFile).AbsoluteUri;
            using (PelviMexSubmitter Form = Start(TestFolders.Page(URL, "6")))
            {
                EditURL(Form, "http://www.example.com");
                WebBrowser Browser = TestFolders.Field<WebBrowser>(TestFolders.Field<DirectorySubmitUI>(Form, "directorySubmitUI"), "webBrowser");
                RibbonLabel Status = TestFolders.Field<RibbonLabel>(Form, "ribbonLabelStatus");

                Click(Form, "ribbonBrowserLoadDirectory_Click");
                // The status text is set at once, before the page finishes loading.
                Assert.Equal("Page loading...", Status.Text);
                bool WasVisible = Status.Visible;
                // One flash tick toggles the status label's visibility.
                Click(Form, "timerFlash_Tick");
                Assert.NotEqual(WasVisible, Status.Visible);
                // Messages are pumped until the page is complete and the status text has been
                // cleared.
                TestFolders.PumpUntil(() => Browser.ReadyState == WebBrowserReadyState.Complete && Status.Text == "");

                // After loading, progress shows 100%, the status label shows the loaded URL, and
                // the PR label shows the page's PR of "6" as "PR 6".
                Assert.Equal("100%", TestFolders.Field<RibbonLabel>(Form, "ribbonLabelProgress").Text);
                Assert.Equal(100, TestFolders.Field<RibbonProgressBar>(Form, "ribbonProgressBar").Value);
                Assert.Equal(URL, TestFolders.Field<RibbonLabel>(Form, "ribbonStatusLabel").Text);
                Assert.Equal("PR 6", TestFolders.Field<RibbonLabel>(Form, "ribbonLabelPR").Text);
            }
        }
    }
}
