/*
 * A user control that shows a web browser beside a site data editor and a directory list,
 * navigates to directory URLs and fills each loaded page's form from the site data. Load supplies
 * the site data and submitted directories, and Save returns them. LoadNext or a double-click in
 * the list sets mURL and navigates. When the page completes, webBrowser_DocumentCompleted checks
 * for a confirmation phrase, builds CFieldData and CFillForm, fills the fields and marks the
 * directory. A category element reported during filling is read back into the site data on click
 * or before the next navigation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using WebBrowserApp.Properties;

namespace WebBrowserApp
{
	public class DirectorySubmitUI : UserControl
	{
		private IContainer components = null;
		private SplitContainer splitContainer2;
		private SiteDataControl siteDataControl;
		private WebBrowser webBrowser;
		private DirectoryListControl directoryListControl;
		private SplitContainer splitContainer3;

		/// <summary>
		/// When true, a completed page that contains a confirmation phrase starts loading the next
		/// directory.
		/// </summary>
		private bool mAutoNext;
		/// <summary>
		/// Reset to false before each navigation and set true only when the completed page contains
		/// a confirmation phrase.
		/// </summary>
		private bool mLastLoadSuccess;
		/// <summary>
		/// Set by edits in either child control, by form fills and by added categories; only Load
		/// clears it.
		/// </summary>
		private bool mDataEdited;
		private CFieldData mFieldData;
		private CSiteData mSiteData;
		/// <summary>
		/// URL of the last navigation; DeleteDirectory records this value.
		/// </summary>
		private string mURL = "";

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the browser on the left with Panel2 fixed, so a resize changes only the
		/// browser's width. The right side is split horizontally into the site data editor above
		/// and the directory list below. The editor starts with a CSiteData of empty strings and
		/// lists loaded from resources.
		/// </summary>
		private void InitializeComponent()
		{
			CSiteData cSiteData1 = new CSiteData();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DirectorySubmitUI));
			this.splitContainer2 = new SplitContainer();
			this.webBrowser = new WebBrowser();
			this.splitContainer3 = new SplitContainer();
			this.siteDataControl = new SiteDataControl();
			this.directoryListControl = new DirectoryListControl();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.FixedPanel = FixedPanel.Panel2;
			this.splitContainer2.Location = new Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.webBrowser);
			this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
			this.splitContainer2.Size = new Size(815, 666);
			this.splitContainer2.SplitterDistance = 455;
			this.splitContainer2.TabIndex = 0;
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = DockStyle.Fill;
			this.webBrowser.Location = new Point(0, 0);
			this.webBrowser.MinimumSize = new Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Size = new Size(455, 666);
			this.webBrowser.TabIndex = 0;
			this.webBrowser.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.webBrowser_ProgressChanged);
			// 
			// splitContainer3
			// 
			this.splitContainer3.Dock = DockStyle.Fill;
			this.splitContainer3.Location = new Point(0, 0);
			this.splitContainer3.Name = "splitContainer3";
			this.splitContainer3.Orientation = Orientation.Horizontal;
			this.splitContainer3.Panel1.Controls.Add(this.siteDataControl);
			this.splitContainer3.Panel2.Controls.Add(this.directoryListControl);
			this.splitContainer3.Size = new Size(356, 666);
			this.splitContainer3.SplitterDistance = 374;
			this.splitContainer3.TabIndex = 1;
			this.splitContainer3.SplitterMoved += new SplitterEventHandler(this.splitContainer3_SplitterMoved);
			// 
			// siteDataControl
			// 
			this.siteDataControl.AutoScroll = true;
			this.siteDataControl.BackColor = Color.FromArgb(83, 83, 83);
			this.siteDataControl.Dock = DockStyle.Fill;
			this.siteDataControl.Location = new Point(0, 0);
			this.siteDataControl.Name = "siteDataControl";
			cSiteData1.Categories = (ArrayList)resources.GetObject("cSiteData1.Categories");
			cSiteData1.Descriptions = (ArrayList)resources.GetObject("cSiteData1.Descriptions");
			cSiteData1.Email = "";
			cSiteData1.Keywords = "";
			cSiteData1.MetaDescriptions = (ArrayList)resources.GetObject("cSiteData1.MetaDescriptions");
			cSiteData1.Name = "";
			cSiteData1.PathName = "";
			cSiteData1.Reciprocal = "";
			cSiteData1.SubmittedDirectories = (List<string>)resources.GetObject("cSiteData1.SubmittedDirectories");
			cSiteData1.Titles = (ArrayList)resources.GetObject("cSiteData1.Titles");
			cSiteData1.URL = "";
			cSiteData1.UseDescriptionForMeta = true;
			this.siteDataControl.SiteData = cSiteData1;
			this.siteDataControl.Size = new Size(356, 374);
			this.siteDataControl.TabIndex = 0;
			this.siteDataControl.DataChanged += new SiteDataControl.DataChangedHandler(this.siteDataControl_DataChanged);
			// 
			// directoryListControl
			// 
			this.directoryListControl.Dock = DockStyle.Fill;
			this.directoryListControl.Location = new Point(0, 0);
			this.directoryListControl.Name = "directoryListControl";
			this.directoryListControl.Size = new Size(356, 288);
			this.directoryListControl.SubmittedDirectories = (List<string>)resources.GetObject("directoryListControl.SubmittedDirectories");
			this.directoryListControl.TabIndex = 0;
			this.directoryListControl.DirectoryStats += new DirectoryListControl.DirectoryStatsHandler(this.directoryListControl_DirectoryStats);
			// 
			// DirectorySubmitUI
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(83, 83, 83);
			this.Controls.Add(this.splitContainer2);
			this.Name = "DirectorySubmitUI";
			this.Size = new Size(815, 666);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public DirectorySubmitUI()
		{
			InitializeComponent();
			
			// The Navigating handler reads the user's category choice before the current page is
			// replaced.
			this.directoryListControl.DataChanged += new DirectoryListControl.DataChangedHandler(directoryListControl_DataChanged);
			this.directoryListControl.DirectoryDoubleClicked += new DirectoryListControl.DirectoryDoubleClickedHandler(directoryListControl_DirectoryDoubleClicked);
			this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);
		}
		
		void directoryListControl_DataChanged(object sender)
		{
			this.mDataEdited = true;
		}
		
		private void Element_Click(object sender, HtmlElementEventArgs e)
		{
			this.GrabCategorySelection();
		}
		
		public void Forward()
		{
			this.webBrowser.GoForward();
		}

		public void Back()
		{
			this.webBrowser.GoBack();
		}

		public bool SiteDataEdited
		{
			get
			{
				return this.mDataEdited;
			}
		}
		
		public delegate void DirectoryLoadProgressHandler(int Percentage, CPageWithFields DirectoryPage, string URL);
		public delegate void BrowsingHandler(bool Browse);
		public delegate void DirectoryStatsHandler(int Total, int Submitted);
		
		public event DirectoryLoadProgressHandler DirectoryLoadProgress;
		public event BrowsingHandler Browsing;
		public event DirectoryStatsHandler DirectoryStats;
		
		public bool LastLoadSuccess
		{
			get
			{
				return mLastLoadSuccess;
			}
			set
			{
				this.mLastLoadSuccess = value;
			}
		}
		
		public bool AutoNext
		{
			get
			{
				return this.mAutoNext;
			}
			set
			{
				this.mAutoNext = value;
			}
		}
		
		/// <summary>
		/// The edited flag is cleared last, so loading new data starts out as unedited.
		/// </summary>
		public void Load(CSiteData SiteData, bool MainTab)
		{
			this.siteDataControl.SiteData = SiteData;
			this.directoryListControl.SubmittedDirectories = SiteData.SubmittedDirectories;
			if (MainTab) {
				this.siteDataControl.SelectMainTab();
			}
			this.mDataEdited = false;
		}
		
		/// <summary>
		/// SiteData is assigned even when validation fails; the return value only reports DataOK.
		/// </summary>
		public bool Save(out CSiteData SiteData)
		{
			SiteData = this.siteDataControl.SiteData;
			SiteData.SubmittedDirectories = this.directoryListControl.SubmittedDirectories;
			if (this.siteDataControl.DataOK) {
				return true;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// Navigates only when the site data validates. mElement is cleared so a category element
		/// from the previous page is not read after it. An empty next URL means the list is
		/// exhausted, so only the message is shown.
		/// </summary>
		private void ActionLoadNext()
		{
			if (this.siteDataControl.DataOK) {
                mElement = null;
				this.mURL = this.directoryListControl.NextDirectoryURL;
				if (this.mURL == "") {
					MessageBox.Show(Resources.NO_MORE_DIRECTORIES_LEFT, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				
				if (this.mURL != "") {
					// Removing the handler before adding it keeps exactly one subscription,
					// however many navigations happen.
					this.webBrowser.DocumentCompleted -= webBrowser_DocumentCompleted;
					this.webBrowser.DocumentCompleted += webBrowser_DocumentCompleted;
					this.webBrowser.Navigate(this.mURL);
					if (this.Browsing != null) {
						this.Browsing(true);
					}
				}
			} else {
				MessageBox.Show(Resources.SITE_DATA_NOT_OK, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		public void LoadNext()
		{
			this.LastLoadSuccess = false;
			this.ActionLoadNext();
		}
		
		// Load a directory that has been double clicked on in the list
		private void directoryListControl_DirectoryDoubleClicked(object sender)
		{
			// Navigates to the selected entry without checking DataOK first.
			this.mURL = this.directoryListControl.DirectoryURL;
			this.LastLoadSuccess = false;
			if (this.mURL != "") {
				this.webBrowser.DocumentCompleted -= webBrowser_DocumentCompleted;
				this.webBrowser.DocumentCompleted += webBrowser_DocumentCompleted;
				this.webBrowser.Navigate(this.mURL);
				if (this.Browsing != null) {
					this.Browsing(true);
				}
			}
		}
		
		private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			this.GrabCategorySelection();
		}
		
		/// <summary>
		/// DocumentCompleted can fire more than once per navigation, for example once per frame, so
		/// the work runs only when the whole document reports Complete.
		/// </summary>
		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			bool confirmed = false;
            
			if (this.webBrowser.ReadyState == WebBrowserReadyState.Complete) {
				this.WasComplete = true;
				if (this.DirectoryLoadProgress != null) {
					this.DirectoryLoadProgress(100, this.directoryListControl.DirectoryPage, this.directoryListControl.DirectoryURL);
				}

				if (this.Browsing != null) {
					this.Browsing(false);
				}

				// Lowercasing makes the phrase match case-insensitive.
				string docText = webBrowser.DocumentText.ToLower();
				if (docText.Contains("link submitted and awaiting")
                    || docText.Contains("link submitted for review")) {
					this.LastLoadSuccess = true;
					confirmed = true;
				} else {
					this.LastLoadSuccess = false;
				}
				
				this.mSiteData = this.siteDataControl.SiteData;
				this.CloneCategories();
				this.mFieldData = new CFieldData(this.mSiteData);
				this.mFieldData.Cycle = mLastCycle;
				this.mFillForm = new CFillForm(this.mFieldData, this.webBrowser, this.directoryListControl.DirectoryPage);
				this.mFillForm.CategoryElement += this.FillForm_CategoryElement;
				this.mFillForm.FillFields();
				// The next fill starts one past the cycle this fill ended on; for example, if the
				// fill leaves Cycle at 0, the next fill starts at 1.
				mLastCycle = this.mFieldData.Cycle + 1;
				this.directoryListControl.Mark();
				this.mDataEdited = true;
				
				// With AutoNext set, the chain continues only after a confirmed submission; a page
				// without the phrase stops it.
				if (this.AutoNext) {
					if (confirmed) {
                        this.ActionLoadNext();
                    }
				}
			}
		}

        /// <summary>
        /// Repeats the fill on the current page without the confirmation check, the events or the
        /// category element hookup.
        /// </summary>
        public void ReFill()
        {
            mSiteData = siteDataControl.SiteData;
            mFieldData = new CFieldData(mSiteData);
            mFieldData.Cycle = mLastCycle;
            mFillForm = new CFillForm(mFieldData, webBrowser, directoryListControl.DirectoryPage);
            mFillForm.FillFields();
            mLastCycle = mFieldData.Cycle + 1;
            directoryListControl.Mark();
        }
		
		private int mLastCycle = 0;
        private bool WasComplete = false;
		
		private void CloneCategories()
		{
			this.mOriginalCategories = this.mSiteData.Categories;
		}

		/// <summary>
		/// The deleted list is a file named deleted.dirs inside FolderPath.
		/// </summary>
		public string DeletedDirsFile(string FolderPath)
		{
            return System.IO.Path.Combine(FolderPath, "deleted.dirs");
        }
		
		public void LoadDeletedDirs(string FolderPath)
		{
			this.directoryListControl.LoadDeletedURLS(this.DeletedDirsFile(FolderPath));
		}
		
		/// <summary>
		/// Appends mURL to the deleted list by rewriting the whole file; for example, three
		/// existing lines become four with the URL last. The URL is removed from the directory list
		/// only after a write succeeds. If both attempts fail, the error is ignored and the URL
		/// stays listed.
		/// </summary>
		public void DeleteDirectory(string FolderPath)
		{
			string deletedURL = this.mURL;
			string deletedDirsFile = this.DeletedDirsFile(FolderPath);
			try {
                string[] lines = File.ReadAllLines(deletedDirsFile);
                string[] newFileLines = new string[lines.Length+1];
                for (int i = 0; i < lines.Length;i++ ) {
                    newFileLines[i] = lines[i];
                }
                newFileLines[newFileLines.Length - 1] = deletedURL;
                File.WriteAllLines(deletedDirsFile, newFileLines);
                this.directoryListControl.DeleteURL(deletedURL);

            } catch (Exception) {
				// If the deleted list cannot be read, for example because it does not exist yet,
				// this URL is appended to it, which creates the file when it is missing.
				try {
                    string[] lines = new string[1];
                    lines[lines.Length - 1] = deletedURL;
                    File.AppendAllLines(deletedDirsFile, lines);
                    this.directoryListControl.DeleteURL(deletedURL);

                } catch (Exception ) {
				}
			}
		}
		
		CFillForm mFillForm;
		HtmlElement mElement;
		
		/// <summary>
		/// Each report replaces the stored element, and a click handler lets the user's selection
		/// be read back.
		/// </summary>
		private void FillForm_CategoryElement(HtmlElement Element)
		{
			this.mElement = Element;
			Element.Click += new HtmlElementEventHandler(this.Element_Click);
		}
		
		/// <summary>
		/// Reads the element's Value attribute, maps it to a combo choice through the fill form and
		/// adds the choice's names to the categories. The editor is refreshed and the edited flag
		/// is set only when a category was actually added. Any exception, such as an element
		/// without that form, is swallowed.
		/// </summary>
		private void GrabCategorySelection()
		{
			if (this.mFillForm != null && this.mFieldData != null && this.mElement != null) {
				try {
					string elVal = this.mElement.GetAttribute("Value");
					if (elVal != null) {
						CComboChoice choice = this.mFillForm.ChoiceForValue(elVal);
						if (choice != null) {
							ArrayList cats = this.siteDataControl.SiteData.Categories;
							bool categoryAdded = this.mFieldData.AddCategory(choice.Names, cats);
							if (categoryAdded) {
								this.siteDataControl.RefreshCatStrings(cats);
								this.mDataEdited = true;
							}
						}
					}
				} catch (Exception ) {
					// Do nothing if not of the correct form
				}
			}
		}
		
		ArrayList mOriginalCategories = new ArrayList();
		
		private void siteDataControl_DataChanged(object sender)
		{
			this.mDataEdited = true;
		}

		/// <summary>
		/// Write-only; the pages go straight to the directory list.
		/// </summary>
		public CPagesWithFields Pages
		{
			set
			{
				this.directoryListControl.LoadData(value);
			}
		}
		
		private void directoryListControl_DirectoryStats(int Total, int Submitted)
		{
			if (DirectoryStats != null) {
				DirectoryStats(Total, Submitted);
			}
		}

		void webBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
		{
			if (this.DirectoryLoadProgress != null) {
				// Scales progress to a percentage; for example, 30 of 120 gives 25.
				this.DirectoryLoadProgress((int)((e.CurrentProgress * 100f) / e.MaximumProgress), this.directoryListControl.DirectoryPage, this.directoryListControl.DirectoryURL);
			}
		}

        void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Re-lays out the editor's controls to fit its new height.
            this.siteDataControl.ResizeControls();
        }
	}
}
