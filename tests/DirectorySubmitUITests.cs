using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalnoTra;
using WebBrowserApp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A DirectorySubmitUI in a shown form, as the main form holds it, with local directory pages
    /// listed in a .dr file and a site with two titles and the category arts/music.
    /// </summary>
    public sealed class Submitter : IDisposable
    {
        /// <summary>
        /// Each Submitter gets its own folder, so the pages, list.dr and any deletion record of one
        /// test never reach another.
        /// </summary>
        public readonly string Folder = TestFolders.NewFolder();
        public readonly string[] URLs;
        public readonly Form Host = new Form();
        public readonly DirectorySubmitUI UI;
        public readonly WebBrowser Browser;
        public readonly CSiteData Site = new CSiteData();
        private int mCompleted;

        public static string FormPage(string Extra)
        {
            // Option text uses leading '|' for depth: "|Music" sits under Arts and "||Jazz" under
            // Music. The site's arts/music therefore matches value 2, and the lowercase paths the
            // tests expect come from these capitalised labels.
            return "<html><body><form><input type='text' name='title'><input type='text' name='url'>" +
                "<input type='checkbox' name='agree'>" +
                "<input type='radio' name='linktype' value='featured'><input type='radio' name='linktype' value='regular'>" +
                "<select id='cat' name='cat'><option value='0'>Choose</option><option value='1'>Arts</option>" +
                "<option value='2'>|Music</option><option value='3'>||Jazz</option><option value='4'>Science</option></select>" +
                "</form>" + Extra + "</body></html>";
        }

        public Submitter(params string[] Pages)
        {
            // The pages are written under file paths first. They become file URIs only afterwards,
            // because the browser reports Url.AbsoluteUri and every assertion compares against
            // that form.
            URLs = Pages.Select((Text, i) => Path.Combine(Folder, "page" + i + ".html")).ToArray();
            for (int i = 0; i < Pages.Length; i++)
                File.WriteAllText(URLs[i], Pages[i]);
            URLs = URLs.Select(PathName => new Uri(PathName).AbsoluteUri).ToArray();
            // Every directory gets "3" as its second field. ProgramTests shows this field as "PR
            // n" in the status bar.
            TestFolders.WriteDirectoryList(Path.Combine(Folder, "list.dr"), URLs.Select(URL => TestFolders.Page(URL, "3")).ToArray());

            // The host is shown before Pages and the site are set, so they are applied to a
            // control whose handles exist and whose Load has already run.
            UI = new DirectorySubmitUI();
            UI.Dock = DockStyle.Fill;
            Host.Controls.Add(UI);
            Host.Show();
            // The second path names a file these tests never write.
            UI.Pages = new CDirectoryInfoLoader(Folder, Path.Combine(Folder, "none")).Pages;
            Site.Titles.AddRange(new[] { "First title", "Second title" });
            Site.URL = "http://www.example.com";
            Site.Categories.Add(new ArrayList { "arts", "music" });
            UI.Load(Site, true);
            // Taken by reflection under its private field name, so renaming the field breaks every
            // test here.
            Browser = TestFolders.Field<WebBrowser>(UI, "webBrowser");
            // Every DocumentCompleted is counted. The pages have no frames, so each navigation
            // counts once.
            Browser.DocumentCompleted += delegate { mCompleted++; };
        }

        /// <summary>Runs the action, then pumps messages until that many more pages have completed.</summary>
        public void AndWait(Action Action, int Pages = 1)
        {
            // The target is taken before the action runs, so completions raised while the action
            // itself pumps messages still count.
            int Expected = mCompleted + Pages;
            Action();
            TestFolders.PumpUntil(() => mCompleted >= Expected);
        }

        public HtmlElement Element(string Name)
        {
            // The first element of that name is returned. A page without one throws here.
            return Browser.Document.All.GetElementsByName(Name)[0];
        }

        public string Value(string Name)
        {
            return Element(Name).GetAttribute("value");
        }

        public SLList List
        {
            get { return ListOf(UI); }
        }

        public static SLList ListOf(DirectorySubmitUI Submitter)
        {
            // Two private fields deep: the list control, then its list view.
            return TestFolders.Field<SLList>(TestFolders.Field<DirectoryListControl>(Submitter, "directoryListControl"), "DirectoryListView");
        }

        public CSiteData Saved()
        {
            CSiteData Data;
            UI.Save(out Data);
            return Data;
        }

        public void Dispose()
        {
            Host.Dispose();
        }
    }

    public class DirectorySubmitUITests
    {
        [Fact]
        public void LoadNextFillsThePageFromTheSiteAndTicksTheDirectory()
        {
            using (Submitter S = new Submitter(Submitter.FormPage(""), Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);

                Assert.Equal(S.URLs[0], S.Browser.Url.AbsoluteUri);
                Assert.Equal("First title", S.Value("title"));
                Assert.Equal("http://www.example.com", S.Value("url"));
                // The browser reports a ticked box as the string "True".
                Assert.Equal("True", S.Element("agree").GetAttribute("checked"));
                // Exactly one radio is ticked, and it is "regular", not "featured".
                Assert.Equal("regular", S.Browser.Document.GetElementsByTagName("input").Cast<HtmlElement>()
                    .Single(e => e.GetAttribute("checked") == "True" && e.GetAttribute("type") == "radio").GetAttribute("value"));
                Assert.Equal("2", S.Value("cat"));
                // Loading a directory marks it submitted, even without a confirmation on the page.
                Assert.Equal(new[] { S.URLs[0] }, S.Saved().SubmittedDirectories);
                Assert.True(S.UI.SiteDataEdited);
            }
        }

        [Fact]
        public void RefillWritesTheNextTitle()
        {
            using (Submitter S = new Submitter(Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);
                // The title is typed over so that ReFill has something to replace. The first load
                // used "First title", so ReFill moves on to the second.
                S.Element("title").InnerText = "typed over";

                S.UI.ReFill();

                Assert.Equal("Second title", S.Value("title"));
            }
        }

        [Fact]
        public void CategoryPickedOnThePageIsAddedWhenTheBrowserLeavesIt()
        {
            using (Submitter S = new Submitter(Submitter.FormPage(""), Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);
                // Value 3 is "||Jazz", giving the path arts|music|jazz.
                S.Element("cat").SetAttribute("value", "3");
                // The second directory is double-clicked, so the browser leaves the first page.
                S.List.Items[1].Selected = true;

                // OnDoubleClick is protected and a real double click needs mouse input, so it is
                // invoked by reflection.
                S.AndWait(() => TestFolders.Call(S.List, "OnDoubleClick", EventArgs.Empty));

                ArrayList Categories = S.Saved().Categories;
                // The category picked on the page comes ahead of the site's existing one.
                Assert.Equal(new[] { "arts|music|jazz", "arts|music" },
                    Categories.Cast<ArrayList>().Select(c => string.Join("|", c.Cast<string>())));
            }
        }

        [Fact]
        public void CategoryPickedOnThePageIsAddedWhenTheSelectIsClicked()
        {
            using (Submitter S = new Submitter(Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);
                // Value 4 is the top-level "Science".
                S.Element("cat").SetAttribute("value", "4");

                S.Element("cat").InvokeMember("click");

                // The editor shows each category path joined by '|', one per line. Here the pick
                // is appended after the existing one.
                TextBox Editor = TestFolders.Field<TextBox>(TestFolders.Field<SiteDataControl>(S.UI, "siteDataControl"), "textBoxCategories");
                Assert.Equal(new[] { "arts|music", "science" }, Editor.Lines);
                // Clicking the select adds the category without navigating away.
                Assert.Equal(S.URLs[0], S.Browser.Url.AbsoluteUri);
            }
        }

        [Fact]
        public void AutoNextLoadsTheNextDirectoryAfterAConfirmedSubmission()
        {
            // The first page carries the confirmation text, so with AutoNext on, loading it leads
            // straight on to the second page. That is why two completions are awaited.
            using (Submitter S = new Submitter(Submitter.FormPage("Link submitted and awaiting approval"), Submitter.FormPage("")))
            {
                S.UI.AutoNext = true;

                S.AndWait(S.UI.LoadNext, 2);

                Assert.Equal(S.URLs[1], S.Browser.Url.AbsoluteUri);
                // Both directories end up marked submitted, in load order.
                Assert.Equal(S.URLs, S.Saved().SubmittedDirectories);
            }
        }

        [Fact]
        public void AConfirmedSubmissionIsASuccessWithoutAutoNextButStaysOnThePage()
        {
            using (Submitter S = new Submitter(Submitter.FormPage("Link submitted and awaiting approval"), Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);

                Assert.True(S.UI.LastLoadSuccess);
                Assert.Equal(S.URLs[0], S.Browser.Url.AbsoluteUri);
            }
        }

        [Fact]
        public void CategoryInAnOptionGroupIsChosenByThePathUnderTheGroupLabel()
        {
            using (Submitter S = new Submitter("<html><body><form><select id='cat' name='cat'><optgroup label='Music'>" +
                "<option value='5'>Rock</option><option value='6'>Jazz</option></optgroup></select></form></body></html>"))
            {
                // The shared Site object is changed and then loaded again, so the extra category
                // reaches the UI.
                S.Site.Categories.Add(new ArrayList { "music", "jazz" });
                S.UI.Load(S.Site, true);

                S.AndWait(S.UI.LoadNext);

                // music/jazz is matched by the optgroup label plus the option text, giving value 6
                // rather than Rock's 5.
                Assert.Equal("6", S.Value("cat"));
            }
        }

        [Fact]
        public void BackAndForwardMoveThroughTheBrowserHistory()
        {
            using (Submitter S = new Submitter(Submitter.FormPage(""), Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);
                // Two loads leave two entries in the browser history.
                S.AndWait(S.UI.LoadNext);

                S.AndWait(S.UI.Back);
                Assert.Equal(S.URLs[0], S.Browser.Url.AbsoluteUri);
                S.AndWait(S.UI.Forward);
                Assert.Equal(S.URLs[1], S.Browser.Url.AbsoluteUri);
            }
        }

        [Fact]
        public void DoubleClickOnADirectoryOpensAndFillsIt()
        {
            using (Submitter S = new Submitter(Submitter.FormPage(""), Submitter.FormPage("")))
            {
                S.List.Items[1].Selected = true;

                S.AndWait(() => TestFolders.Call(S.List, "OnDoubleClick", EventArgs.Empty));

                Assert.Equal(S.URLs[1], S.Browser.Url.AbsoluteUri);
                // A directory opened by double click is filled with the first title, just as
                // LoadNext would.
                Assert.Equal("First title", S.Value("title"));
                Assert.Equal(new[] { S.URLs[1] }, S.Saved().SubmittedDirectories);
            }
        }

        [Fact]
        public void DeletedDirectoryLeavesTheListAndIsSkippedOnTheNextLoad()
        {
            using (Submitter S = new Submitter(Submitter.FormPage(""), Submitter.FormPage("")))
            {
                S.AndWait(S.UI.LoadNext);

                // DeleteDirectory is given the folder and removes the directory currently loaded,
                // which is the first.
                S.UI.DeleteDirectory(S.Folder);

                // Sub-item 2 of each row holds the directory URL.
                Assert.Equal(new[] { S.URLs[1] }, S.List.Items.Cast<GLItem>().Select(i => i.SubItems[2].Text));
                DirectorySubmitUI Restarted = new DirectorySubmitUI();
                // The deletion record is read from the same folder before Pages is set. The
                // rebuilt list then leaves out the deleted directory.
                Restarted.LoadDeletedDirs(S.Folder);
                Restarted.Pages = new CDirectoryInfoLoader(S.Folder, Path.Combine(S.Folder, "none")).Pages;
                Assert.Equal(new[] { S.URLs[1] }, Submitter.ListOf(Restarted).Items.Cast<GLItem>().Select(i => i.SubItems[2].Text));
                // Ticking column 0 on the restarted UI is enough to mark its site data edited.
                Submitter.ListOf(Restarted).Items[0].SubItems[0].Checked = true;
                Assert.True(Restarted.SiteDataEdited);
            }
        }
    }
}
