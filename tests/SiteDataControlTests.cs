/*
 * Checks that SiteDataControl edits the very CSiteData it is given. ShowSite builds a site with
 * one title and a URL and assigns it through the SiteData property, without placing the control on
 * a form. One test writes into the editor boxes and reads the results back from the same object,
 * counting DataChanged events. Another test checks which title and URL pairs DataOK accepts. A
 * third passes category paths in through RefreshCatStrings and reads them back from
 * SiteData.Categories.
 */
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using WebBrowserApp;
using Xunit;

namespace Tests
{
    public class SiteDataControlTests
    {
        private static TextBox Editor(SiteDataControl Control, string Name)
        {
            return TestFolders.Field<TextBox>(Control, Name);
        }

        /// <summary>
        /// The control is never shown, so these tests rely only on the SiteData setter and the
        /// controls' own change events.
        /// </summary>
        private static SiteDataControl ShowSite(string Title, string URL)
        {
            CSiteData Site = new CSiteData();
            Site.Titles.Add(Title);
            Site.URL = URL;
            SiteDataControl Control = new SiteDataControl();
            Control.SiteData = Site;
            return Control;
        }

        [Fact]
        public void EditsComeBackInTheSameSiteObjectAndRaiseDataChanged()
        {
            SiteDataControl Control = ShowSite("A site title", "http://www.example.com");
            CSiteData Shown = Control.SiteData;
            int Changes = 0;
            Control.DataChanged += delegate { Changes++; };

            // A multi-line entry is split on its line breaks into separate entries in Titles.
            Editor(Control, "textBoxTitles").Text = "First title\r\nSecond title";
            Editor(Control, "textBoxKeywords").Text = "one, two";
            TestFolders.Field<CheckBox>(Control, "checkBoxUseDescriptionForMeta").Checked = false;
            Editor(Control, "textBoxMetaDescriptions").Text = "A meta";

            // Edits are written into the same object that was assigned, not into a copy.
            Assert.Same(Shown, Control.SiteData);
            Assert.Equal(new[] { "First title", "Second title" }, Shown.Titles.ToArray());
            Assert.Equal("one, two", Shown.Keywords);
            Assert.False(Shown.UseDescriptionForMeta);
            Assert.Equal(new[] { "A meta" }, Shown.MetaDescriptions.ToArray());
            // Four edited controls give four events, so each edit raises DataChanged exactly once.
            Assert.Equal(4, Changes);
        }

        [Fact]
        public void DataOKNeedsAFiveLetterTitleAndAnHttpURL()
        {
            // The placeholder title and URL are read from the application's own resources, so the
            // test uses the same values a new site gets.
            ResourceManager Resources = new ResourceManager("WebBrowserApp.Properties.Resources", typeof(CSiteData).Assembly);

            Assert.True(ShowSite("Title", "http://a.b").DataOK);
            Assert.True(ShowSite("Title", "https://www.example.com").DataOK);
            Assert.False(ShowSite("Titl", "http://www.example.com").DataOK);
            Assert.False(ShowSite("A site title", "www.example.com").DataOK);
            Assert.False(ShowSite(Resources.GetString("NEW_SITE_TITLE"), Resources.GetString("NEW_SITE_URL")).DataOK);
        }

        [Fact]
        public void CategoryPathRoundTripsThroughTheEditor()
        {
            SiteDataControl Control = ShowSite("A site title", "http://www.example.com");
            // Each inner ArrayList is one category path, from the top level down.
            ArrayList Categories = new ArrayList { new ArrayList { "arts", "music", "jazz" }, new ArrayList { "science" } };

            Control.RefreshCatStrings(Categories);

            ArrayList Read = Control.SiteData.Categories;
            Assert.Equal(2, Read.Count);
            Assert.Equal(new[] { "arts", "music", "jazz" }, ((ArrayList)Read[0]).ToArray());
            Assert.Equal(new[] { "science" }, ((ArrayList)Read[1]).ToArray());
        }
    }
}
