/*
 * Edits one CSiteData across tabbed editors. The setter keeps the given object and fills the
 * editors from it. The getter trims the editor text, drops blank lines and writes the result back
 * into that same object. mShowingData is raised while code fills the editors, so Editor_Changed
 * raises DataChanged only for edits that code did not make. DataOK reads SiteData, so checking
 * validity also stores the current editor values.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace WebBrowserApp
{
    /// <summary>
    /// Edits every field of one CSiteData. List fields are edited one entry a line, and a category
    /// is one line with its names joined by '|'.
    /// </summary>
    public partial class SiteDataControl : UserControl
    {
        public delegate void DataChangedHandler(object sender);

        /// <summary>
        /// Backing delegate for DataChanged. It is null until a handler subscribes, which is why
        /// Editor_Changed checks it before calling.
        /// </summary>
        private DataChangedHandler DataChangedEvent;
        private CSiteData mSiteData = new CSiteData();
        /// <summary>
        /// True only while the setter or RefreshCatStrings assigns editor text, so those changes
        /// raise no DataChanged.
        /// </summary>
        private bool mShowingData = false;

        public event DataChangedHandler DataChanged
        {
            add { DataChangedEvent += value; }
            remove { DataChangedEvent -= value; }
        }

        public SiteDataControl()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The setter shows the given site. The getter writes the editors' values back into that
        /// same object and returns it, so callers may compare it by reference.
        /// </summary>
        public CSiteData SiteData
        {
            get
            {
                // ReadLines empties each list before refilling it, so entries deleted in the
                // editor do not survive.
                ReadLines(textBoxTitles, mSiteData.Titles);
                mSiteData.URL = textBoxURL.Text;
                ReadLines(textBoxDescriptions, mSiteData.Descriptions);
                mSiteData.Name = textBoxName.Text;
                mSiteData.Email = textBoxEmail.Text;
                mSiteData.Reciprocal = textBoxReciprocal.Text;
                mSiteData.Keywords = textBoxKeywords.Text;
                mSiteData.UseDescriptionForMeta = checkBoxUseDescriptionForMeta.Checked;
                ReadLines(textBoxMetaDescriptions, mSiteData.MetaDescriptions);
                mSiteData.Categories.Clear();
                // Each non-empty line becomes one category. For example, " News | | Local " yields
                // ["News", "Local"], while a line of only bars and spaces adds nothing.
                foreach (string Line in textBoxCategories.Lines)
                {
                    ArrayList Category = new ArrayList();
                    foreach (string Name in Line.Split('|'))
                    {
                        if (Name.Trim() != "")
                            Category.Add(Name.Trim());
                    }
                    if (Category.Count > 0)
                        mSiteData.Categories.Add(Category);
                }
                return mSiteData;
            }
            set
            {
                // Only the reference is kept, so later reads of the getter change the caller's
                // object in place.
                mSiteData = value;
                mShowingData = true;
                // ToArray(typeof(string)) needs every list element to be a string, or the cast
                // fails.
                textBoxTitles.Lines = (string[])value.Titles.ToArray(typeof(string));
                textBoxURL.Text = value.URL;
                textBoxDescriptions.Lines = (string[])value.Descriptions.ToArray(typeof(string));
                textBoxName.Text = value.Name;
                textBoxEmail.Text = value.Email;
                textBoxReciprocal.Text = value.Reciprocal;
                textBoxKeywords.Text = value.Keywords;
                checkBoxUseDescriptionForMeta.Checked = value.UseDescriptionForMeta;
                textBoxMetaDescriptions.Lines = (string[])value.MetaDescriptions.ToArray(typeof(string));
                textBoxMetaDescriptions.Enabled = !value.UseDescriptionForMeta;
                // The flag is cleared before RefreshCatStrings because that method raises and
                // clears it on its own.
                mShowingData = false;
                RefreshCatStrings(value.Categories);
            }
        }

        /// <summary>
        /// True when the site has a title of at least 5 letters and a URL of at least 7 letters
        /// starting with http:// or https://.
        /// </summary>
        public bool DataOK
        {
            get
            {
                // Reading SiteData here writes the editors into the held object as a side effect.
                CSiteData Data = SiteData;
                bool TitleOK = false;
                foreach (string Title in Data.Titles)
                {
                    // One title of five or more characters is enough, even if the others are
                    // shorter.
                    if (Title.Length >= 5)
                        TitleOK = true;
                }
                string URL = Data.URL.Trim().ToLower();
                return TitleOK && URL.Length >= 7 && (URL.StartsWith("http://") || URL.StartsWith("https://"));
            }
        }

        #endregion

        #region Methods

        public void SelectMainTab()
        {
            tabControlSite.SelectedTab = tabPageMain;
        }

        public void RefreshCatStrings(ArrayList Categories)
        {
            string[] Lines = new string[Categories.Count];
            for (int i = 0; i < Categories.Count; i++)
            {
                // A category ["News", "Local"] becomes the line "News|Local", which the getter
                // splits back apart.
                Lines[i] = string.Join("|", (string[])((ArrayList)Categories[i]).ToArray(typeof(string)));
            }
            // Assigning Lines fires the editor's change handling. The flag keeps that from being
            // reported as a user edit.
            mShowingData = true;
            textBoxCategories.Lines = Lines;
            mShowingData = false;
        }

        /// <summary>
        /// Fits the editors of both tabs to the width of their tab page.
        /// </summary>
        public void ResizeControls()
        {
            foreach (TabPage Page in tabControlSite.TabPages)
            {
                foreach (Control Editor in Page.Controls)
                {
                    // For example, a 400-wide page with an editor at Left 100 gives 400 - 100 - 8
                    // = 292. On narrow pages the width never drops below 50.
                    if (Editor is TextBox)
                        Editor.Width = Math.Max(50, Page.ClientSize.Width - Editor.Left - 8);
                }
            }
        }

        private static void ReadLines(TextBox Editor, ArrayList Values)
        {
            Values.Clear();
            foreach (string Line in Editor.Lines)
            {
                if (Line.Trim() != "")
                    Values.Add(Line.Trim());
            }
        }

        #endregion

        #region Event handlers

        private void Editor_Changed(object sender, EventArgs e)
        {
            // The meta editor's enabled state follows the check box on every change, including
            // changes made in code.
            textBoxMetaDescriptions.Enabled = !checkBoxUseDescriptionForMeta.Checked;
            if (!mShowingData && DataChangedEvent != null)
            {
                DataChangedEvent(this);
            }
        }

        private void SiteDataControl_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        #endregion
    }
}
