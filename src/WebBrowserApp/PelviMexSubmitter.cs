/*
 * Runs the main window of a directory submission tool: a ribbon form that hosts a
 * DirectorySubmitUI editor and keeps a menu of saved sites in step with XML site files in a data
 * folder under the user's Personal folder. The constructor calls Startup, which finds the data
 * folder and loads the directory pages and the site list. Only when that succeeds does
 * FillSiteCombo build the menu and load the last used site into the editor. Most handlers follow
 * one pattern: take the current site from the editor with Save(out p), write it with Save when
 * SiteDataEdited is set, then change the menu or load another site. The LastSite setting ties
 * sessions together by holding the file path of the site shown last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace WebBrowserApp
{
    /// <summary>
    /// A C1 ribbon form whose ribbon buttons, site menu and status bar all act on the single
    /// DirectorySubmitUI docked inside panelBody. The Help tab swaps that control for HSControl in
    /// the same panel.
    /// </summary>
    public class PelviMexSubmitter : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Container that owns the components created with it, here timerFlash, so Dispose stops
        /// and releases the timer along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private C1.Win.C1Ribbon.C1Ribbon c1Ribbon1;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ribbonApplicationMenu1;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabSubmitter;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup1;
        /// <summary>
        /// Editor and browser for the current site. The form keeps no copy of its own and always
        /// gets the current site from this control through Save(out p).
        /// </summary>
        private DirectorySubmitUI directorySubmitUI;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup11;
        private C1.Win.C1Ribbon.RibbonButton ribbonBrowserBack;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonBrowserForward;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroup12;
        private C1.Win.C1Ribbon.RibbonButton ribbonBrowserLoadDirectory;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupHelp2;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonCloseSave6;
        private C1.Win.C1Ribbon.RibbonButton ribbonProjectNew;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.C1Ribbon.RibbonButton ribbonProjectDelete;
        private C1.Win.C1Ribbon.RibbonMenu ribbonMenuSites;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator11;
        private C1.Win.C1Ribbon.RibbonButton ribbonDetailsReFill;
        private C1.Win.C1Ribbon.RibbonButton ribbonSaveSubmittedList;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonDeleteDirectory;
        private C1.Win.C1Ribbon.RibbonTab ribbonTabSupport;
        private C1.Win.C1Ribbon.RibbonGroup ribbonGroupHelp21;
        private C1.Win.C1Ribbon.RibbonButton ribbonButtonCloseSave61;
        private System.Windows.Forms.Panel panelBody;
        /// <summary>
        /// Both directory count labels start hidden in the designer.
        /// directorySubmitUI_DirectoryStats keeps their text current even while they stay hidden.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelTotalDirectories;
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelSubmittedDirectories;
        private C1.Win.C1Ribbon.C1StatusBar StatusBar;
        private C1.Win.C1Ribbon.RibbonProgressBar ribbonProgressBar;
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelProgress;
        private C1.Win.C1Ribbon.RibbonLabel ribbonStatusLabel;
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelPR;
        /// <summary>
        /// Hidden in the designer, yet Startup still sets it from the AutoNextDirectory setting,
        /// and its CheckedChanged handler stores any change.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonCheckBox ribbonCheckBoxAutoNext;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator2;
        /// <summary>
        /// Left-pane status text. timerFlash blinks it while it holds any text, and
        /// directorySubmitUI_Browsing sets or clears it.
        /// </summary>
        private C1.Win.C1Ribbon.RibbonLabel ribbonLabelStatus;
        private System.Windows.Forms.Timer timerFlash;

        /// <summary>
        /// Directory pages loaded in Startup and handed to directorySubmitUI.Pages. It stays null
        /// if Startup fails.
        /// </summary>
        CPagesWithFields mPagesWithFields;
        /// <summary>
        /// Sites read from mPath by LoadSiteFiles. It is null until that first runs, and
        /// FillSiteCombo walks it, so the menu can only be filled after a successful Startup.
        /// </summary>
        List<CSiteData> mSites;
        /// <summary>
        /// Data folder under the Personal folder. It is empty until Startup sets it, then serves
        /// site files, the deleted-directory list and the site loader.
        /// </summary>
        string mPath = "";
        /// <summary>
        /// Folder beside the executable, passed together with mPath to CDirectoryInfoLoader.
        /// </summary>
        string mInstalledDirectoryPath = "";
        CPageWithFields Page = new CPageWithFields();
        /// <summary>
        /// Created once with the form and reused. The tab handlers only add it to or remove it from
        /// panelBody and toggle its visibility.
        /// </summary>
        HelpAndSupportControl HSControl = new HelpAndSupportControl();

        /// <summary>
        /// Startup needs the controls created by InitializeComponent. If it fails, mSites is never
        /// loaded, so the menu is filled only on success.
        /// </summary>
        public PelviMexSubmitter()
        {
            InitializeComponent();
            // The designer sets this label to LOADING, and the timer blinks any non-empty text, so
            // it is cleared before the form shows.
            ribbonLabelStatus.Text = "";
            // The quick access toolbar is hidden at run time even though the designer creates one.
            c1Ribbon1.Qat.Visible = false;

            if (Startup() == true)
            {
                // LastSite holds a full site file path as written by FillSiteCombo and
                // Button_Click.
                FillSiteCombo(Properties.Settings.Default.LastSite);// load last site or default to the first in the list
            }
        }

        /// <summary>
        /// Disposes components, which include timerFlash, and then lets the base form dispose its
        /// own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event: the ribbon with the Submitter and Help tabs,
        /// panelBody holding directorySubmitUI, and the status bar. The BeginInit and SuspendLayout
        /// calls at the top pair with the EndInit and ResumeLayout calls at the end, so any edit
        /// must keep them balanced.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PelviMexSubmitter));
            this.c1Ribbon1 = new C1.Win.C1Ribbon.C1Ribbon();
            this.ribbonApplicationMenu1 = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ribbonTabSubmitter = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroup12 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonBrowserLoadDirectory = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonDetailsReFill = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSaveSubmittedList = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonDeleteDirectory = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonLabelTotalDirectories = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonLabelSubmittedDirectories = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonGroup1 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonCheckBoxAutoNext = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.ribbonBrowserBack = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonButtonBrowserForward = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonGroup11 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonProjectNew = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonProjectDelete = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator11 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonMenuSites = new C1.Win.C1Ribbon.RibbonMenu();
            this.ribbonGroupHelp2 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonCloseSave6 = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonTabSupport = new C1.Win.C1Ribbon.RibbonTab();
            this.ribbonGroupHelp21 = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonButtonCloseSave61 = new C1.Win.C1Ribbon.RibbonButton();
            this.directorySubmitUI = new DirectorySubmitUI();
            this.panelBody = new System.Windows.Forms.Panel();
            this.ribbonLabelPR = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonStatusLabel = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonLabelProgress = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonProgressBar = new C1.Win.C1Ribbon.RibbonProgressBar();
            this.StatusBar = new C1.Win.C1Ribbon.C1StatusBar();
            this.ribbonSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonLabelStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.timerFlash = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).BeginInit();
            this.panelBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).BeginInit();
            this.SuspendLayout();
            // 
            // c1Ribbon1
            // 
            this.c1Ribbon1.ApplicationMenuHolder = this.ribbonApplicationMenu1;
            this.c1Ribbon1.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.c1Ribbon1.Cursor = System.Windows.Forms.Cursors.Default;
            this.c1Ribbon1.Location = new System.Drawing.Point(0, 0);
            this.c1Ribbon1.Name = "c1Ribbon1";
            this.c1Ribbon1.QatHolder = this.ribbonQat1;
            this.c1Ribbon1.Size = new System.Drawing.Size(992, 143);
            this.c1Ribbon1.TabIndex = 1;
            this.c1Ribbon1.Tabs.Add(this.ribbonTabSubmitter);
            this.c1Ribbon1.Tabs.Add(this.ribbonTabSupport);
            // 
            // ribbonApplicationMenu1
            // 
            this.ribbonApplicationMenu1.ID = "ribbonApplicationMenu1";
            this.ribbonApplicationMenu1.Visible = false;
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.ID = "ribbonConfigToolBar1";
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.ID = "ribbonQat1";
            // 
            // ribbonTabSubmitter
            // 
            this.ribbonTabSubmitter.Groups.Add(this.ribbonGroup12);
            this.ribbonTabSubmitter.Groups.Add(this.ribbonGroup1);
            this.ribbonTabSubmitter.Groups.Add(this.ribbonGroup11);
            this.ribbonTabSubmitter.Groups.Add(this.ribbonGroupHelp2);
            this.ribbonTabSubmitter.ID = "ribbonTabSubmitter";
            this.ribbonTabSubmitter.Text = "Directory Submitter";
            this.ribbonTabSubmitter.ToolTip = "The Directory Submitter User Interface";
            this.ribbonTabSubmitter.Select += new System.EventHandler(this.ribbonTabSubmitter_Select);
            // 
            // ribbonGroup12
            // 
            this.ribbonGroup12.ID = "ribbonGroup12";
            this.ribbonGroup12.Items.Add(this.ribbonBrowserLoadDirectory);
            this.ribbonGroup12.Items.Add(this.ribbonDetailsReFill);
            this.ribbonGroup12.Items.Add(this.ribbonSaveSubmittedList);
            this.ribbonGroup12.Items.Add(this.ribbonButtonDeleteDirectory);
            this.ribbonGroup12.Items.Add(this.ribbonLabelTotalDirectories);
            this.ribbonGroup12.Items.Add(this.ribbonLabelSubmittedDirectories);
            this.ribbonGroup12.Text = "Directory";
            // 
            // ribbonBrowserLoadDirectory
            // 
            this.ribbonBrowserLoadDirectory.ID = "ribbonBrowserLoadDirectory";
            this.ribbonBrowserLoadDirectory.LargeImage = global::WebBrowserApp.Properties.Resources.world_next_32_hot;
            this.ribbonBrowserLoadDirectory.SmallImage = global::WebBrowserApp.Properties.Resources.world_next_32_hot;
            this.ribbonBrowserLoadDirectory.Text = "Load Next";
            this.ribbonBrowserLoadDirectory.ToolTip = "Load the next directory";
            this.ribbonBrowserLoadDirectory.Click += new System.EventHandler(this.ribbonBrowserLoadDirectory_Click);
            // 
            // ribbonDetailsReFill
            // 
            this.ribbonDetailsReFill.ID = "ribbonDetailsReFill";
            this.ribbonDetailsReFill.LargeImage = global::WebBrowserApp.Properties.Resources.notepad_write_32_hot;
            this.ribbonDetailsReFill.SmallImage = global::WebBrowserApp.Properties.Resources.notepad_write_32_hot;
            this.ribbonDetailsReFill.Text = "Refill Page";
            this.ribbonDetailsReFill.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonDetailsReFill.ToolTip = "Write the website details into the directory page";
            this.ribbonDetailsReFill.Click += new System.EventHandler(this.ribbonDetailsReFill_Click);
            // 
            // ribbonSaveSubmittedList
            // 
            this.ribbonSaveSubmittedList.ID = "ribbonSaveSubmittedList";
            this.ribbonSaveSubmittedList.LargeImage = global::WebBrowserApp.Properties.Resources.statistics_save_32_hot;
            this.ribbonSaveSubmittedList.SmallImage = global::WebBrowserApp.Properties.Resources.statistics_save_32_hot;
            this.ribbonSaveSubmittedList.Text = "Export Submitted List";
            this.ribbonSaveSubmittedList.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonSaveSubmittedList.ToolTip = "Export the list of directories that have been submitted to";
            this.ribbonSaveSubmittedList.Visible = false;
            this.ribbonSaveSubmittedList.Click += new System.EventHandler(this.ribbonSaveSubmittedList_Click);
            // 
            // ribbonButtonDeleteDirectory
            // 
            this.ribbonButtonDeleteDirectory.ID = "ribbonButtonDeleteDirectory";
            this.ribbonButtonDeleteDirectory.LargeImage = global::WebBrowserApp.Properties.Resources.remove_32_hot;
            this.ribbonButtonDeleteDirectory.SmallImage = global::WebBrowserApp.Properties.Resources.remove_32_hot;
            this.ribbonButtonDeleteDirectory.Text = "Delete Directory";
            this.ribbonButtonDeleteDirectory.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonButtonDeleteDirectory.ToolTip = "Remove the current directory from the list";
            this.ribbonButtonDeleteDirectory.Click += new System.EventHandler(this.ribbonButtonDeleteDirectory_Click);
            // 
            // ribbonLabelTotalDirectories
            // 
            this.ribbonLabelTotalDirectories.ID = "ribbonLabelTotalDirectories";
            this.ribbonLabelTotalDirectories.Text = "TotaL: 30 directories ";
            this.ribbonLabelTotalDirectories.ToolTip = "The total number of directories";
            this.ribbonLabelTotalDirectories.Visible = false;
            // 
            // ribbonLabelSubmittedDirectories
            // 
            this.ribbonLabelSubmittedDirectories.ID = "ribbonLabelSubmittedDirectories";
            this.ribbonLabelSubmittedDirectories.Text = "Submitted: 20 directories";
            this.ribbonLabelSubmittedDirectories.Visible = false;
            // 
            // ribbonGroup1
            // 
            this.ribbonGroup1.ID = "ribbonGroup1";
            this.ribbonGroup1.Items.Add(this.ribbonCheckBoxAutoNext);
            this.ribbonGroup1.Items.Add(this.ribbonBrowserBack);
            this.ribbonGroup1.Items.Add(this.ribbonButtonBrowserForward);
            this.ribbonGroup1.Text = "Browser";
            // 
            // ribbonCheckBoxAutoNext
            // 
            this.ribbonCheckBoxAutoNext.Checked = true;
            this.ribbonCheckBoxAutoNext.ID = "ribbonCheckBoxAutoNext";
            this.ribbonCheckBoxAutoNext.Text = "On Success go to next";
            this.ribbonCheckBoxAutoNext.ToolTip = "If PelviMex can detect a submission has been successful, load the next directory";
            this.ribbonCheckBoxAutoNext.Visible = false;
            this.ribbonCheckBoxAutoNext.CheckedChanged += new System.EventHandler(this.ribbonCheckBoxAutoNext_CheckedChanged);
            // 
            // ribbonBrowserBack
            // 
            this.ribbonBrowserBack.ID = "ribbonBrowserBack";
            this.ribbonBrowserBack.LargeImage = global::WebBrowserApp.Properties.Resources.arrow_prev_24_hot;
            this.ribbonBrowserBack.SmallImage = global::WebBrowserApp.Properties.Resources.arrow_prev_24_hot;
            this.ribbonBrowserBack.Text = "Back";
            this.ribbonBrowserBack.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonBrowserBack.ToolTip = "Move to previous page in the browser";
            this.ribbonBrowserBack.Click += new System.EventHandler(this.ribbonBrowserBack_Click);
            // 
            // ribbonButtonBrowserForward
            // 
            this.ribbonButtonBrowserForward.ID = "ribbonButtonBrowserForward";
            this.ribbonButtonBrowserForward.LargeImage = global::WebBrowserApp.Properties.Resources.arrow_next_24_hot;
            this.ribbonButtonBrowserForward.SmallImage = global::WebBrowserApp.Properties.Resources.arrow_next_24_hot;
            this.ribbonButtonBrowserForward.Text = "Forward";
            this.ribbonButtonBrowserForward.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonButtonBrowserForward.ToolTip = "Move to the next page in the browser history";
            this.ribbonButtonBrowserForward.Click += new System.EventHandler(this.ribbonButtonBrowserForward_Click);
            // 
            // ribbonGroup11
            // 
            this.ribbonGroup11.ID = "ribbonGroup11";
            this.ribbonGroup11.Items.Add(this.ribbonProjectNew);
            this.ribbonGroup11.Items.Add(this.ribbonSeparator1);
            this.ribbonGroup11.Items.Add(this.ribbonProjectDelete);
            this.ribbonGroup11.Items.Add(this.ribbonSeparator11);
            this.ribbonGroup11.Items.Add(this.ribbonMenuSites);
            this.ribbonGroup11.Text = "WebSites to Submit";
            // 
            // ribbonProjectNew
            // 
            this.ribbonProjectNew.ID = "ribbonProjectNew";
            this.ribbonProjectNew.LargeImage = global::WebBrowserApp.Properties.Resources.notepad_add_32_hot;
            this.ribbonProjectNew.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonProjectNew.SmallImage")));
            this.ribbonProjectNew.Text = "New";
            this.ribbonProjectNew.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonProjectNew.ToolTip = "Enter the details of a new site to submit";
            this.ribbonProjectNew.Click += new System.EventHandler(this.ribbonProjectNew_Click);
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.ID = "ribbonSeparator1";
            // 
            // ribbonProjectDelete
            // 
            this.ribbonProjectDelete.ID = "ribbonProjectDelete";
            this.ribbonProjectDelete.LargeImage = global::WebBrowserApp.Properties.Resources.notepad_del_32_hot;
            this.ribbonProjectDelete.SmallImage = global::WebBrowserApp.Properties.Resources.notepad_del_32_hot;
            this.ribbonProjectDelete.Text = "Delete";
            this.ribbonProjectDelete.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonProjectDelete.ToolTip = "Delete the current site details";
            this.ribbonProjectDelete.Click += new System.EventHandler(this.ribbonProjectDelete_Click);
            // 
            // ribbonSeparator11
            // 
            this.ribbonSeparator11.ID = "ribbonSeparator11";
            // 
            // ribbonMenuSites
            // 
            this.ribbonMenuSites.GripHandleVisible = true;
            this.ribbonMenuSites.ID = "ribbonMenuSites";
            this.ribbonMenuSites.Text = "List Of Existing Sites to Submit";
            this.ribbonMenuSites.ToolTip = "Access the list of all managed sites";
            this.ribbonMenuSites.DropDown += new System.EventHandler(this.ribbonMenuSites_DropDown);
            this.ribbonMenuSites.MouseEnter += new System.EventHandler(this.ribbonMenuSites_MouseEnter);
            // 
            // ribbonGroupHelp2
            // 
            this.ribbonGroupHelp2.ID = "ribbonGroupHelp2";
            this.ribbonGroupHelp2.Items.Add(this.ribbonButtonCloseSave6);
            this.ribbonGroupHelp2.Text = "General";
            // 
            // ribbonButtonCloseSave6
            // 
            this.ribbonButtonCloseSave6.ID = "ribbonButtonCloseSave6";
            this.ribbonButtonCloseSave6.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseSave6.LargeImage")));
            this.ribbonButtonCloseSave6.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseSave6.SmallImage")));
            this.ribbonButtonCloseSave6.Text = "Exit && Save";
            this.ribbonButtonCloseSave6.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonButtonCloseSave6.ToolTip = "Close PelviMex and save all data";
            this.ribbonButtonCloseSave6.Click += new System.EventHandler(this.ribbonButtonCloseSave6_Click);
            // 
            // ribbonTabSupport
            // 
            this.ribbonTabSupport.Groups.Add(this.ribbonGroupHelp21);
            this.ribbonTabSupport.ID = "ribbonTabSupport";
            this.ribbonTabSupport.Text = "Help";
            this.ribbonTabSupport.ToolTip = "Help Information";
            this.ribbonTabSupport.Select += new System.EventHandler(this.ribbonTabSupport_Select);
            // 
            // ribbonGroupHelp21
            // 
            this.ribbonGroupHelp21.ID = "ribbonGroupHelp21";
            this.ribbonGroupHelp21.Items.Add(this.ribbonButtonCloseSave61);
            this.ribbonGroupHelp21.Text = "General";
            // 
            // ribbonButtonCloseSave61
            // 
            this.ribbonButtonCloseSave61.ID = "ribbonButtonCloseSave61";
            this.ribbonButtonCloseSave61.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseSave61.LargeImage")));
            this.ribbonButtonCloseSave61.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButtonCloseSave61.SmallImage")));
            this.ribbonButtonCloseSave61.Text = "Exit && Save";
            this.ribbonButtonCloseSave61.TextImageRelation = C1.Win.C1Ribbon.TextImageRelation.ImageAboveText;
            this.ribbonButtonCloseSave61.ToolTip = "Close PelviMex and save all data";
            this.ribbonButtonCloseSave61.Click += new System.EventHandler(this.ribbonButtonCloseSave61_Click);
            // 
            // directorySubmitUI
            // 
            this.directorySubmitUI.AutoNext = false;
            this.directorySubmitUI.BackColor = System.Drawing.Color.Gray;
            this.directorySubmitUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.directorySubmitUI.LastLoadSuccess = false;
            this.directorySubmitUI.Location = new System.Drawing.Point(0, 0);
            this.directorySubmitUI.Name = "directorySubmitUI";
            this.directorySubmitUI.Size = new System.Drawing.Size(992, 530);
            this.directorySubmitUI.TabIndex = 2;
            this.directorySubmitUI.DirectoryStats += new DirectorySubmitUI.DirectoryStatsHandler(this.directorySubmitUI_DirectoryStats);
            this.directorySubmitUI.Browsing += new DirectorySubmitUI.BrowsingHandler(this.directorySubmitUI_Browsing);
            this.directorySubmitUI.DirectoryLoadProgress += new DirectorySubmitUI.DirectoryLoadProgressHandler(this.directorySubmitUI_DirectoryLoadProgress);
            // 
            // panelBody
            // 
            this.panelBody.Controls.Add(this.directorySubmitUI);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 143);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(992, 530);
            this.panelBody.TabIndex = 3;
            // 
            // ribbonLabelPR
            // 
            this.ribbonLabelPR.ID = "ribbonLabelPR";
            this.ribbonLabelPR.Text = "PR N/A";
            // 
            // ribbonStatusLabel
            // 
            this.ribbonStatusLabel.ID = "ribbonStatusLabel";
            this.ribbonStatusLabel.Text = "No Directory Loaded";
            // 
            // ribbonLabelProgress
            // 
            this.ribbonLabelProgress.ID = "ribbonLabelProgress";
            this.ribbonLabelProgress.Text = "100%";
            // 
            // ribbonProgressBar
            // 
            this.ribbonProgressBar.ID = "ribbonProgressBar";
            this.ribbonProgressBar.ToolTip = "Directory Load Progress";
            // 
            // StatusBar
            // 
            this.StatusBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.StatusBar.LeftPaneItems.Add(this.ribbonProgressBar);
            this.StatusBar.LeftPaneItems.Add(this.ribbonLabelProgress);
            this.StatusBar.LeftPaneItems.Add(this.ribbonSeparator2);
            this.StatusBar.LeftPaneItems.Add(this.ribbonLabelStatus);
            this.StatusBar.Location = new System.Drawing.Point(0, 673);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.RightPaneItems.Add(this.ribbonStatusLabel);
            this.StatusBar.RightPaneItems.Add(this.ribbonLabelPR);
            this.StatusBar.RightPaneWidth = 400;
            this.StatusBar.Size = new System.Drawing.Size(992, 22);
            this.StatusBar.TabIndex = 3;
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.ID = "ribbonSeparator2";
            // 
            // ribbonLabelStatus
            // 
            this.ribbonLabelStatus.ID = "ribbonLabelStatus";
            this.ribbonLabelStatus.Text = "LOADING";
            // 
            // timerFlash
            // 
            this.timerFlash.Enabled = true;
            this.timerFlash.Interval = 500;
            this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
            // 
            // PelviMexSubmitter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 695);
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.c1Ribbon1);
            this.Controls.Add(this.StatusBar);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PelviMexSubmitter";
            this.Text = "Easy Directory Submitter";
            this.VisualStyle = C1.Win.C1Ribbon.VisualStyle.Office2007Silver;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PelviMexSubmitter_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.c1Ribbon1)).EndInit();
            this.panelBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StatusBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the editor's site to disk only when it was edited. The menu entry holding that
        /// same object gets its caption refreshed, and a new entry is added if none holds it.
        /// </summary>
        private void SaveChangedData()
        {
            CSiteData p;
            // The edited flag is read only after Save(out p), the same order every handler here
            // uses.
            directorySubmitUI.Save(out p);
            if (directorySubmitUI.SiteDataEdited == true)
            {
                // Writes the XML file. On a first save this also gives p its PathName.
                Save(p);
                // An empty URL shows the generic menu caption instead of a blank.
                if (p.URL != "")
                {
                    ribbonMenuSites.Text = p.URL;
                }
                else
                {
                    ribbonMenuSites.Text = Properties.Resources.LIST_OF_EXISTING_SITES;
                }
                bool bFound = false;
                foreach (C1.Win.C1Ribbon.RibbonButton b in ribbonMenuSites.Items)
                {
                    // Tag is typed object, so this is a reference comparison: only the exact
                    // instance matches, not an equal copy.
                    if (b.Tag == p)
                    {
                        b.Text = ButtonText(p.URL);
                        bFound = true;
                        break;
                    }
                }

                if (bFound == false)
                {
                    // A site with no menu entry gets one wired like those FillSiteCombo builds.
                    // The site object itself is the Tag, so Button_Click and later searches match
                    // it by reference.
                    C1.Win.C1Ribbon.RibbonButton button = new C1.Win.C1Ribbon.RibbonButton(ButtonText(p.URL));
                    button.Tag = p;
                    ribbonMenuSites.Items.Add(button);
                    button.Click += new System.EventHandler(Button_Click);
                }
                // Reloads the editor with the same object after the menu is updated, passing false
                // where Button_Click passes true.
                directorySubmitUI.Load(p, false);
            }
        }

        private void New()
        {
            // Placeholder site built from resource strings. Titles and Descriptions are lists, so
            // each starts with one entry.
            CSiteData SiteData = new CSiteData();
            SiteData.Titles.Add(Properties.Resources.NEW_SITE_TITLE);
            SiteData.URL = Properties.Resources.NEW_SITE_URL;
            SiteData.Name = Properties.Resources.NEW_SITE_WEBMASTER_NAME;
            SiteData.Email = Properties.Resources.NEW_SITE_EMAIL;
            SiteData.Descriptions.Add(Properties.Resources.NEW_SITE_DESC);

            // Must run before LoadSiteFiles so the new file exists in mPath when the list is
            // reread. FillSiteCombo can then find it by PathName. A site that could not be saved
            // is listed all the same, so FillSiteCombo never finds the list empty and calls back.
            Save(SiteData);
            LoadSiteFiles();
            // When Save wrote the file, LoadSiteFiles already read it back as a new object with
            // the same PathName, so this check keeps it from appearing twice.
            if (mSites.Any(s => s.PathName == SiteData.PathName) == false)
            {
                mSites.Add(SiteData);
            }
            // mSites now holds at least this site, so FillSiteCombo selects it and does not call
            // New again.
            FillSiteCombo(SiteData.PathName);
        }

        private void ribbonProjectNew_Click(object sender, EventArgs e)
        {
            // Pending edits to the current site are written before New loads the placeholder into
            // the editor.
            SaveChangedData();
            New();
        }

        private void ribbonBrowserLoadDirectory_Click(object sender, EventArgs e)
        {
            // The same save step runs before LoadNext moves the editor to the next directory.
            SaveChangedData();
            directorySubmitUI.LoadNext();
        }

        /// <summary>
        /// Deletes the current site's file and rereads the list. LastSite may now name the deleted
        /// file, in which case FillSiteCombo falls back to the first site, or creates a new one if
        /// none remain.
        /// </summary>
        private void ribbonProjectDelete_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            DialogResult result = MessageBox.Show(Properties.Resources.CONFIRM_DELETE_SITE, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                CSiteData p;
                directorySubmitUI.Save(out p);
                // An empty PathName means the site was never saved, so there is no file to delete
                // and only the reload runs.
                if (p.PathName != "")
                {
                    try
                    {
                        // A failed delete is ignored, so the site reappears after the reload.
                        File.Delete(p.PathName);
                    }
                    catch (Exception)
                    { }
                }
                // Rereading from disk rebuilds mSites, so the deleted site drops out only when its
                // file is actually gone.
                LoadSiteFiles();
                FillSiteCombo(Properties.Settings.Default.LastSite);
            }
        }

        private void ribbonBrowserBack_Click(object sender, EventArgs e)
        {
            // Unlike Load Next, Back, Forward and Refill pass straight to the editor without
            // saving site edits first.
            directorySubmitUI.Back();
        }

        private void ribbonButtonBrowserForward_Click(object sender, EventArgs e)
        {
            directorySubmitUI.Forward();
        }

        private void ribbonDetailsReFill_Click(object sender, EventArgs e)
        {
            directorySubmitUI.ReFill();
        }

        private void ribbonMenuSites_DropDown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Refreshes captions only and does not write to disk. Every menu item must be a
        /// RibbonButton whose Tag is a CSiteData. Raw URLs are used here, so an empty URL shows as
        /// a blank caption.
        /// </summary>
        private void ribbonMenuSites_MouseEnter(object sender, System.EventArgs e)
        {
            // Without edits the captions are left as they are.
            if (directorySubmitUI.SiteDataEdited == true)
            {
                CSiteData p;
                directorySubmitUI.Save(out p);
                // The menu caption shows the editor's current URL even when it is blank.
                ribbonMenuSites.Text = p.URL;
                foreach (C1.Win.C1Ribbon.RibbonButton b in ribbonMenuSites.Items)
                {
                    b.Text = (b.Tag as CSiteData).URL;
                }
            }
        }

        /// <summary>
        /// Close raises FormClosing, which repeats the edited check and may save again.
        /// </summary>
        private void ribbonButtonCloseSave6_Click(object sender, EventArgs e)
        {
            CSiteData p;
            directorySubmitUI.Save(out p);
            if (directorySubmitUI.SiteDataEdited == true)
            {
                Save(p);
            }
            Close();
        }

        /// <summary>
        /// Also covers closing from the title bar, which bypasses the Exit &amp;&amp; Save buttons.
        /// </summary>
        private void PelviMexSubmitter_FormClosing(object sender, FormClosingEventArgs e)
        {
            CSiteData p;
            directorySubmitUI.Save(out p);
            if (directorySubmitUI.SiteDataEdited == true)
            {
                Save(p);
            }
        }

        /// <summary>
        /// Exports the site's submitted directories as CSV from the editor's current state, without
        /// saving it. Each row repeats the site URL. For URL u with directories d1 and d2 the file
        /// holds the header, then "u, d1" and "u, d2".
        /// </summary>
        private void ribbonSaveSubmittedList_Click(object sender, EventArgs e)
        {
            CSiteData p;
            directorySubmitUI.Save(out p);

            // The dialog is disposed explicitly at the end rather than in a using block. The
            // export runs only when the user picks OK.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.DefaultExt = Properties.Resources.CSV_EXTENSION;
            saveFileDialog.FileName = "";
            saveFileDialog.Title = Properties.Resources.CHOOSE_FILE_TO_SAVE_CSV;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.Filter = Properties.Resources.CSV_FILTER;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The using block closes the file even when a write throws. The catch reports
                    // any open or write failure with one message.
                    using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
                    {
                        sw.WriteLine(Properties.Resources.SITENAME + ", " + Properties.Resources.DIRECTORY);
                        // An empty SubmittedDirectories list produces a file holding only the
                        // header line.
                        foreach (string s in p.SubmittedDirectories)
                        {
                            sw.WriteLine(p.URL + ", " + s);
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Properties.Resources.FAILED_TO_CREATE_CSV, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            saveFileDialog.Dispose();
        }

        private void ribbonButtonCloseSave61_Click(object sender, EventArgs e)
        {
            // The Help tab's Exit & Save button shares the Submitter tab's handler.
            ribbonButtonCloseSave6_Click(sender, e);
        }

        /// <summary>
        /// The help control is removed from panelBody when the submitter tab returns.
        /// </summary>
        private void ribbonTabSubmitter_Select(object sender, EventArgs e)
        {
            HSControl.Visible = false;
            // Removing the help control leaves only directorySubmitUI in panelBody. Remove does
            // nothing if HSControl was never added.
            panelBody.Controls.Remove(HSControl);
            directorySubmitUI.Visible = true;
        }

        /// <summary>
        /// Pending edits are saved before the submitter is hidden. The help control is added to
        /// panelBody only once.
        /// </summary>
        private void ribbonTabSupport_Select(object sender, EventArgs e)
        {
            CSiteData p;
            directorySubmitUI.Save(out p);
            if (directorySubmitUI.SiteDataEdited == true)
            {
                Save(p);
            }
            directorySubmitUI.Visible = false;
            if (panelBody.Controls.Contains(HSControl) == false)
            {
                panelBody.Controls.Add(HSControl);
            }
            // Dock and Visible are set on every visit, which changes nothing after the first add.
            HSControl.Dock = DockStyle.Fill;
            HSControl.Visible = true;
        }

        private void directorySubmitUI_DirectoryStats(int Total, int Submitted)
        {
            // For Total 30 and Submitted 20, one label reads the SUBMITTED text, a space and 20,
            // and the other reads the TOTAL text, a space and 30.
            ribbonLabelSubmittedDirectories.Text = Properties.Resources.SUBMITTED + " " + Submitted;
            ribbonLabelTotalDirectories.Text = Properties.Resources.TOTAL + " " + Total;
        }

        /// <summary>
        /// Anything outside 0 to 99 shows as complete. For example, -1 and 150 both display 100%.
        /// </summary>
        private void directorySubmitUI_DirectoryLoadProgress(int Percentage, CPageWithFields Page, string URL)
        {
            if (Percentage < 0 || Percentage > 99)
            {
                ribbonProgressBar.Value = 100;
                ribbonLabelProgress.Text = "100%";
            }
            else
            {
                // Values from 0 to 99 pass through unchanged. For example, 42 sets the bar to 42
                // and the label to 42%.
                ribbonProgressBar.Value = Percentage;
                ribbonLabelProgress.Text = Percentage + "%";
            }
            // A null page resets the status to "no directory". Otherwise the URL and the page's PR
            // value are shown.
            if (Page == null)
            {
                ribbonStatusLabel.Text = Properties.Resources.NO_DIRECTORY_LOADED;
                ribbonLabelPR.Text = Properties.Resources.PR_NA;
            }
            else
            {
                ribbonStatusLabel.Text = URL;
                // Page here is the handler's parameter, which hides the form field of the same
                // name, so the field is not read.
                ribbonLabelPR.Text = Properties.Resources.PR + " " + Page.PR;
            }
        }

        /// <summary>
        /// The choice is stored in settings immediately, so it survives a restart.
        /// </summary>
        private void ribbonCheckBoxAutoNext_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is saved before the editor is updated, so the stored choice always
            // matches the checkbox.
            Properties.Settings.Default.AutoNextDirectory = ribbonCheckBoxAutoNext.Checked;
            Properties.Settings.Default.Save();
            directorySubmitUI.AutoNext = ribbonCheckBoxAutoNext.Checked;
        }

        /// <summary>
        /// Every 500 ms tick toggles visibility, so non-empty status text blinks about once a
        /// second.
        /// </summary>
        private void timerFlash_Tick(object sender, EventArgs e)
        {
            // Visibility is not reset when the text is cleared, so new text can start hidden and
            // appear on the next tick.
            if (ribbonLabelStatus.Text != "")
            {
                ribbonLabelStatus.Visible = !ribbonLabelStatus.Visible;
            }
        }

        /// <summary>
        /// The status text depends on LastLoadSuccess. Clearing the text stops the blinking.
        /// </summary>
        private void directorySubmitUI_Browsing(bool Browse)
        {
            if (Browse == true)
            {
                // A true Browse shows the success text when the last load succeeded and the
                // loading text otherwise.
                if (directorySubmitUI.LastLoadSuccess == true)
                {
                    ribbonLabelStatus.Text = Properties.Resources.PAGE_LOADING_SUCCESS;
                }
                else
                {
                    ribbonLabelStatus.Text = Properties.Resources.PAGE_LOADING;
                }
            }
            else
            {
                ribbonLabelStatus.Text = "";
            }
        }

        private void ribbonButtonDeleteDirectory_Click(object sender, EventArgs e)
        {
            // Passes the same data folder that Startup gave LoadDeletedDirs, so deletions are
            // stored where they are read back from.
            directorySubmitUI.DeleteDirectory(mPath);
        }

        /// <summary>
        /// The user's data lives under the Personal folder in DATA_PATH, which is created when
        /// missing. Any failure returns false, and no sites or directories are loaded then.
        /// </summary>
        private bool Startup()
        {
            bool bOK = true;

            try
            {
                // The path is joined with a backslash, so DATA_PATH is taken relative to the
                // Personal folder.
                mPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + Properties.Resources.DATA_PATH;
                if (Directory.Exists(mPath) == false)
                {
                    try
                    {
                        Directory.CreateDirectory(mPath);
                    }
                    catch (Exception)
                    {
                        // A failed create sets bOK, but the rest of this try block still runs.
                        // Only the loaders below are skipped.
                        bOK = false;
                    }
                }
                // Runs before the directory pages are loaded and assigned to the editor.
                directorySubmitUI.LoadDeletedDirs(mPath);
                mInstalledDirectoryPath = Path.Combine(Application.StartupPath, Properties.Resources.DIRECTORY_FOLDER);
            }
            catch (Exception)
            {
                bOK = false;
            }
            if (bOK == true)
            {
                // The loader reads both the user's data folder and the installed directory folder.
                CDirectoryInfoLoader DirectoryLoad = new CDirectoryInfoLoader(mPath, mInstalledDirectoryPath);
                // The stored AutoNext choice is applied to both the checkbox and the editor.
                ribbonCheckBoxAutoNext.Checked = Properties.Settings.Default.AutoNextDirectory;
                directorySubmitUI.AutoNext = ribbonCheckBoxAutoNext.Checked;
                mPagesWithFields = DirectoryLoad.Pages;
                // directorySubmitUI always receives a non-null collection, even when loading
                // yields nothing.
                if (mPagesWithFields == null)
                {
                    mPagesWithFields = new CPagesWithFields();
                }
                directorySubmitUI.Pages = mPagesWithFields;

                // The site list is read here only after the pages, and the constructor then builds
                // the menu from it.
                LoadSiteFiles();
            }
            return (bOK);
        }

        /// <summary>
        /// mSites is never null after this. A failed load gives an empty list, which makes
        /// FillSiteCombo create a new site.
        /// </summary>
        private void LoadSiteFiles()
        {
            CSiteInfoLoader Loader = new CSiteInfoLoader(mPath);

            // A fresh loader on each call yields new CSiteData objects every time, which is why
            // selection elsewhere matches by PathName.
            mSites = Loader.Sites;
            if (mSites == null)
            {
                mSites = new List<CSiteData>();
            }
        }

        /// <summary>
        /// Leading and trailing spaces are removed, and a blank URL gets placeholder text so the
        /// menu entry is never empty.
        /// </summary>
        private string ButtonText(string URL)
        {
            // For "  site " the result is "site". For "   " it is the NO_URL_SPECIFIED_YET text.
            string sTemp = URL.Trim();
            if (sTemp == "")
            {
                return (Properties.Resources.NO_URL_SPECIFIED_YET);
            }
            return (sTemp);
        }

        /// <summary>
        /// Rebuilds the site menu from mSites and selects a site by its file path. Selection
        /// compares PathName rather than object references, because LoadSiteFiles creates fresh
        /// CSiteData objects.
        /// </summary>
        private void FillSiteCombo(string SelectedFilePath)
        {
            // Handlers are detached before Clear so the discarded buttons no longer point back at
            // this form.
            foreach (C1.Win.C1Ribbon.RibbonButton button in ribbonMenuSites.Items)
            {
                // A new delegate for the same method on this form compares equal to the one added,
                // so -= removes it.
                button.Click -= new System.EventHandler(Button_Click);
            }
            ribbonMenuSites.Items.Clear();
            CSiteData SelectedSite = null;
            // Each site gets a button tagged with its own object. If two sites share a path, the
            // last one becomes the selection.
            foreach (CSiteData SiteData in mSites)
            {
                C1.Win.C1Ribbon.RibbonButton button = new C1.Win.C1Ribbon.RibbonButton(ButtonText(SiteData.URL));
                button.Tag = SiteData;
                ribbonMenuSites.Items.Add(button);
                button.Click += new System.EventHandler(Button_Click);
                // An empty SelectedFilePath never matches, so the first site is chosen instead.
                if (SelectedFilePath != "" && SiteData.PathName.Equals(SelectedFilePath))
                {// the last site selected is set
                    SelectedSite = SiteData;
                }
            }

            if (ribbonMenuSites.Items.Count > 0)
            {
                // With no match, the first entry becomes the selection and is recorded as
                // LastSite. A deleted or missing last site therefore falls back here.
                if (SelectedSite == null)
                {// set first
                    // This caption comes from ButtonText, so a blank URL shows the placeholder
                    // text. The matched branch below shows the raw URL instead.
                    ribbonMenuSites.Text = ((C1.Win.C1Ribbon.RibbonButton)ribbonMenuSites.Items[0]).Text;
                    CSiteData SiteData = ((C1.Win.C1Ribbon.RibbonButton)ribbonMenuSites.Items[0]).Tag as CSiteData;
                    // Storing LastSite here means the next start goes straight to this site.
                    Properties.Settings.Default.LastSite = SiteData.PathName;
                    Properties.Settings.Default.Save();
                    directorySubmitUI.Load(SiteData, false);
                }
                else
                {
                    ribbonMenuSites.Text = SelectedSite.URL;
                    Properties.Settings.Default.LastSite = SelectedSite.PathName;
                    Properties.Settings.Default.Save();
                    directorySubmitUI.Load(SelectedSite, false);
                }
            }
            else
            {
                // An empty list always gets a placeholder site. New saves it and calls back into
                // this method with its path.
                New();
            }
        }

        /// <summary>
        /// Builds a site file path in mPath from the data file's base name plus the day, month and
        /// year. Day and month are not zero-padded, so day 1 of month 11 and day 11 of month 1 give
        /// the same stem. The existence loop keeps names distinct by trying the plain stem first,
        /// then stem+"0", stem+"1" and so on, with the digit placed straight after the year.
        /// </summary>
        private string UniqueFileName()
        {
            // Only the base name of DATA_FILE_NAME is used. SITE_FILE_EXTENSION supplies the
            // extension.
            string sFile = Path.GetFileNameWithoutExtension(Properties.Resources.DATA_FILE_NAME);

            string sTest = sFile + DateTime.Today.Date.Day.ToString() + DateTime.Today.Date.Month.ToString() + DateTime.Today.Date.Year.ToString();

            // Keeps the stem without an extension, so each retry appends the counter to the stem
            // rather than to the previous attempt.
            string startTest = sTest;

            sTest = sTest + Properties.Resources.SITE_FILE_EXTENSION;
            sTest = Path.Combine(mPath, sTest);

            int i = 0;
            // The first free name wins. For stem S with S and S0 already taken, the result is S1,
            // each with the site extension.
            while (File.Exists(sTest) == true)
            {
                sTest = startTest + i.ToString();
                i++;
                sTest = sTest + Properties.Resources.SITE_FILE_EXTENSION;
                sTest = Path.Combine(mPath, sTest);
            }

            return (sTest);
        }

        /// <summary>
        /// Gives the site a file path on its first save, so every later save reuses the same file.
        /// A write error is reported to the user, and PathName stays set even when nothing was
        /// written.
        /// </summary>
        private void Save(CSiteData SiteData)
        {
            // An empty PathName marks a site that was never saved. The delete handler relies on
            // the same rule.
            if (SiteData.PathName == "")
            {
                SiteData.PathName = UniqueFileName();
            }
            bool bSaved = false;
            try
            {
                // The site writes itself under a SITE root element, and SaveTo then reports
                // success as a bool.
                CSimpleXmlElement XmlSiteDataParent = new CSimpleXmlElement("SITE");
                SiteData.AddToData(XmlSiteDataParent);
                bSaved = XmlSiteDataParent.SaveTo(SiteData.PathName, true);
            }
            catch (Exception)
            { }
            // A false result and an exception both lead to the same message naming the path.
            if (bSaved == false)
            {
                MessageBox.Show(string.Format(Properties.Resources.FAILED_TO_SAVE_SITE, SiteData.PathName), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Switching to another site first saves the current one's edits. Reselecting the current
        /// site reloads it without saving. Either way it becomes LastSite.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            // Only the site menu buttons are wired to this handler, so sender is one of them.
            C1.Win.C1Ribbon.RibbonButton button = sender as C1.Win.C1Ribbon.RibbonButton;
            CSiteData p;
            directorySubmitUI.Save(out p);
            // This is a reference comparison: only the editor's own object counts as the current
            // site, not a copy with equal fields.
            if (button.Tag as CSiteData != p)
            {
                 if (directorySubmitUI.SiteDataEdited == true)
                {
                    Save(p);
                }
                p = button.Tag as CSiteData;
                if (p.URL != "")
                {
                    ribbonMenuSites.Text = p.URL;
                }
                else
                {
                    ribbonMenuSites.Text = Properties.Resources.LIST_OF_EXISTING_SITES;
                }
                Properties.Settings.Default.LastSite = p.PathName;
                Properties.Settings.Default.Save();
                // Both branches load with true, unlike the false used by FillSiteCombo and
                // SaveChangedData.
                directorySubmitUI.Load(p, true);
            }
            else
            {
                Properties.Settings.Default.LastSite = p.PathName;
                Properties.Settings.Default.Save();
                directorySubmitUI.Load(p, true);
            }
        }
    }
}
