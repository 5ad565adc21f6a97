/*
 * TestFolders holds the helpers that every test class here shares. They create fresh temporary
 * folders, read private fields and call private methods by reflection, pump messages until a
 * condition holds, answer the next modal dialog from a timer, and build directory-list XML.
 * WebBrowserAppTests uses them to check how directory lists and site files load, how category
 * paths are added, and how numbers are converted between British text and the current culture. The
 * assembly attribute makes the tests run one at a time. ProgramTests need that because they share
 * one data folder and find dialogs through Application.OpenForms.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WebBrowserApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class TestFolders
    {
        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets a new, empty
            // folder.
            string Folder = Path.Combine(Path.GetTempPath(), "wba-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            return Folder;
        }

        public static T Field<T>(object Owner, string Name)
        {
            // Only the instance fields of the object's runtime type are searched. A private field
            // declared on a base class is not found, and an unknown name makes GetField return
            // null, which throws NullReferenceException here.
            return (T)Owner.GetType().GetField(Name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Owner);
        }

        /// <summary>Pumps the form messages until the condition holds, for 30 seconds at most.</summary>
        public static void PumpUntil(Func<bool> Condition)
        {
            Stopwatch Watch = Stopwatch.StartNew();
            while (!Condition() && Watch.Elapsed.TotalSeconds < 30)
            {
                // DoEvents lets the browser, the timers and the form's handlers run between
                // checks. The 5 ms sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            // The condition is checked once more after the loop, so a timeout fails as an
            // assertion and not silently.
            Assert.True(Condition());
        }

        /// <summary>Starts a timer that hands the next modal dialog to Answer once it shows.</summary>
        public static void WhenDialogShows(Action<Form> Answer)
        {
            // A Forms timer ticks on the UI thread while messages are pumped, including inside a
            // modal dialog's own loop. It must be armed before the call that opens the dialog.
            System.Windows.Forms.Timer Timer = new System.Windows.Forms.Timer { Interval = 50 };
            Timer.Tick += delegate
            {
                // The first open form that is both modal and visible is taken as the dialog.
                Form Dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (Dialog != null)
                {
                    // The timer is disposed before Answer runs, so it hands over only this one
                    // dialog.
                    Timer.Dispose();
                    Answer(Dialog);
                }
            };
            Timer.Start();
        }

        /// <summary>Clicks the button of the dialog that shows this text (without its mnemonic).</summary>
        public static void ClickButton(Control Dialog, string Text)
        {
            // This searches the whole control tree. Every button whose text matches, after the
            // ampersand is dropped, is clicked. A matching button's own children are not searched.
            foreach (Control Child in Dialog.Controls)
            {
                if (Child is Button && Child.Text.Replace("&", "") == Text)
                    ((Button)Child).PerformClick();
                else
                    ClickButton(Child, Text);
            }
        }

        public static object Call(object Owner, string Name, params object[] Arguments)
        {
            // Like Field, this finds only methods declared on the runtime type. An exception
            // thrown by the handler arrives wrapped in a TargetInvocationException.
            return Owner.GetType().GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Owner, Arguments);
        }

        /// <summary>A directory page: its URL, PR and further URLs, mapping the fields of the test page.</summary>
        public static string Page(string URL, string PR, params string[] FurtherURLs)
        {
            // With no further URLs the FurtherURLs element is left out entirely, and the loader
            // then reads FurtherURLs as null.
            string Further = FurtherURLs.Length == 0 ? "" :
                "<FurtherURLs>" + string.Concat(FurtherURLs.Select(u => "<URL>" + u + "</URL>")) + "</FurtherURLs>";
            // Values are inserted as given. The five mappings come in a fixed order, so the
            // CATEGORY mapping is always at index 4.
            return "<Page><URL>" + URL + "</URL><PR>" + PR + "</PR>" + Further + "<FieldMappings>" +
                "<FieldMapping><FieldType>TEXT</FieldType><HTMLField>title</HTMLField><DATAField>TITLE</DATAField></FieldMapping>" +
                "<FieldMapping><FieldType>TEXT</FieldType><HTMLField>url</HTMLField><DATAField>URL</DATAField></FieldMapping>" +
                "<FieldMapping><FieldType>CHECKBOX</FieldType><HTMLField>agree</HTMLField><DATAField>AGREERULES</DATAField></FieldMapping>" +
                "<FieldMapping><FieldType>RADIOBUTTON</FieldType><HTMLField>Regular</HTMLField><DATAField></DATAField></FieldMapping>" +
                "<FieldMapping><FieldType>CATEGORY</FieldType><HTMLField>cat</HTMLField><DATAField>CATEGORY_ID</DATAField></FieldMapping>" +
                "</FieldMappings></Page>";
        }

        public static void WriteDirectoryList(string PathName, params string[] Pages)
        {
            // Wraps the page fragments, in their given order, in a single Directories root
            // element.
            File.WriteAllText(PathName, "<?xml version=\"1.0\"?><Directories>" + string.Concat(Pages) + "</Directories>");
        }
    }

    public class WebBrowserAppTests
    {
        [Fact]
        public void DirectoryListsLoadInstalledFolderFirstAndSkipBrokenFiles()
        {
            string Installed = TestFolders.NewFolder(), Data = TestFolders.NewFolder();
            TestFolders.WriteDirectoryList(Path.Combine(Data, "data.dr"), TestFolders.Page("http://data.example/add", "5"));
            TestFolders.WriteDirectoryList(Path.Combine(Installed, "installed.dr"), TestFolders.Page("http://installed.example/submit", "3", "http://installed.example/more"));
            // Truncated XML stands in for a list file that cannot be parsed.
            File.WriteAllText(Path.Combine(Installed, "broken.dr"), "<Directories><Page><URL>http://broken.example/");

            // The data folder is passed first and the installed folder second.
            CDirectoryInfoLoader Loader = new CDirectoryInfoLoader(Data, Installed);

            // The installed page comes first despite that argument order, and the broken file adds
            // no page and throws nothing.
            Assert.Equal(new[] { "http://installed.example/submit", "http://data.example/add" }, Loader.Pages.Pages.Select(p => p.URL));
            CPageWithFields Page = Loader.Pages.Pages[0];
            Assert.Equal("3", Page.PR);
            Assert.Equal(new[] { "http://installed.example/more" }, Page.FurtherURLs);
            Assert.Null(Loader.Pages.Pages[1].FurtherURLs);
            // Index 4 is the CATEGORY mapping written by TestFolders.Page.
            CFieldMapping Category = (CFieldMapping)Page.FieldMappings.FieldMappings[4];
            Assert.Equal(5, Page.FieldMappings.FieldMappings.Count);
            Assert.Equal(CFieldMapping.T_FIELD_TYPE.CATEGORY, Category.FieldType);
            Assert.Equal("cat", Category.HTMLFieldName);
            Assert.Equal("CATEGORY_ID", Category.DataFieldName);
        }

        [Fact]
        public void SiteSavedAsTheMainFormSavesItLoadsBackWithEveryField()
        {
            string Data = TestFolders.NewFolder();
            CSiteData Site = new CSiteData();
            Site.Titles.AddRange(new[] { "First title", "Second title" });
            Site.URL = "http://www.example.com";
            Site.Descriptions.Add("A description");
            Site.Name = "Webmaster";
            Site.Email = "webmaster@example.com";
            Site.Reciprocal = "http://www.example.com/links";
            Site.Keywords = "one, two";
            Site.UseDescriptionForMeta = false;
            Site.MetaDescriptions.Add("A meta description");
            Site.Categories.Add(new ArrayList { "arts", "music" });
            Site.SubmittedDirectories.Add("http://dir.example/submit");
            string PathName = Path.Combine(Data, "site1.site");
            // The site is saved as a SITE element through AddToData and SaveTo, and the loader
            // then finds it by scanning the folder.
            CSimpleXmlElement XmlSiteDataParent = new CSimpleXmlElement("SITE");
            Site.AddToData(XmlSiteDataParent);
            Assert.True(XmlSiteDataParent.SaveTo(PathName, true));

            CSiteData Loaded = new CSiteInfoLoader(Data).Sites.Single();

            Assert.Equal(PathName, Loaded.PathName);
            Assert.Equal(Site.Titles, Loaded.Titles);
            Assert.Equal(Site.Descriptions, Loaded.Descriptions);
            Assert.Equal(Site.MetaDescriptions, Loaded.MetaDescriptions);
            Assert.Equal(new[] { "arts", "music" }, ((ArrayList)Loaded.Categories.Cast<ArrayList>().Single()).Cast<string>());
            Assert.Equal(Site.SubmittedDirectories, Loaded.SubmittedDirectories);
            Assert.Equal(new[] { Site.URL, Site.Name, Site.Email, Site.Reciprocal, Site.Keywords },
                new[] { Loaded.URL, Loaded.Name, Loaded.Email, Loaded.Reciprocal, Loaded.Keywords });
            Assert.False(Loaded.UseDescriptionForMeta);

            // Reading the same file into an already loaded object leaves every list count
            // unchanged, so the lists are replaced and not appended to.
            Loaded.ReadFromData(CSimpleXmlElement.OpenDocument(PathName));
            Assert.Equal(new[] { 2, 1, 1, 1, 1 }, new[] { Loaded.Titles.Count, Loaded.Descriptions.Count,
                Loaded.MetaDescriptions.Count, Loaded.Categories.Count, Loaded.SubmittedDirectories.Count });
        }

        [Fact]
        public void AddCategoryRefusesAPathAlreadyListedWhateverItsCase()
        {
            ArrayList Categories = new ArrayList { new ArrayList { "Arts", "Music" } };
            // A CFieldData over a blank site is enough, since AddCategory works on the list passed
            // to it.
            CFieldData FieldData = new CFieldData(new CSiteData());

            // The identical path is refused. A longer path that extends it is accepted and
            // appended, making two entries.
            Assert.False(FieldData.AddCategory(new ArrayList { "Arts", "Music" }, Categories));
            Assert.True(FieldData.AddCategory(new ArrayList { "Arts", "Music", "Jazz" }, Categories));
            Assert.Equal(2, Categories.Count);
        }

        [Fact]
        public void BritishNumberTextIsReadAndWrittenWhateverTheCulture()
        {
            // The culture is saved and restored in finally, so later tests on this thread keep
            // their own culture.
            CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
            // German formatting uses a comma for decimals and a period for grouping, the reverse
            // of British text.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                double Value;
                Assert.Equal("1234.5", CNumericGlobalization.DoubleToBritishString(1234.5));
                // The comma in British text is read as a group separator, giving 1234.5.
                Assert.Equal(1234.5, CNumericGlobalization.BritishStringToDouble("1,234.5"));
                // A leading pound sign is accepted.
                Assert.True(CNumericGlobalization.TryParse("\u00a312.50", out Value));
                Assert.Equal(12.5, Value);
                // Local text swaps the decimal point for the culture's comma. Text that is not a
                // number comes back unchanged.
                Assert.Equal("1234,5", CNumericGlobalization.EnsureStringLocal("1234.5"));
                Assert.Equal("1234.5", CNumericGlobalization.EnsureStringBritish("1234,5"));
                Assert.Equal("no number", CNumericGlobalization.EnsureStringLocal("no number"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = Culture;
            }
        }
    }
}
