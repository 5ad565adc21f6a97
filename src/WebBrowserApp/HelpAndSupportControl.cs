/*
 * Builds the Help tab's body: a titled panel filling the control, holding a bold line with the
 * application's name and version and a block of operating system details read from
 * Environment.OSVersion, with captions taken from resources.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaskPanelLibrary;
using WebBrowserApp.Properties;

namespace WebBrowserApp
{
    /// <summary>
    /// The Help tab's body: the application's name and version and the system's details.
    /// </summary>
    public class HelpAndSupportControl : UserControl
    {
        private IContainer components = null;
        private TitledPanel titledPanelHelp;
        private Label labelApplication;
        private Label labelSystem;

        public HelpAndSupportControl()
        {
            // Must run first: the panel and labels are null until it creates them.
            InitializeComponent();

            OperatingSystem OS = Environment.OSVersion;
            this.titledPanelHelp.Title = Resources.APPLICATION_NAME;
            this.labelApplication.Text = Resources.APPLICATION_NAME + " " + Resources.APPLICATION_VERSION;
            // Four lines of resource caption, colon and value, joined by Environment.NewLine;
            // labelSystem is 80 pixels tall to show them.
            this.labelSystem.Text =
                Resources.OS_PLATFORM + ": " + OS.Platform + Environment.NewLine +
                Resources.OS_SERVICE_PACK + ": " + OS.ServicePack + Environment.NewLine +
                Resources.OS_VERSION + ": " + OS.Version + Environment.NewLine +
                Resources.OS_VSTRING + ": " + OS.VersionString;
        }

        /// <summary>
        /// InitializeComponent never sets components, so only the base disposal runs here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.titledPanelHelp = new TitledPanel();
            this.labelApplication = new Label();
            this.labelSystem = new Label();
            this.titledPanelHelp.SuspendLayout();
            this.SuspendLayout();
            // 
            // titledPanelHelp
            // 
            this.titledPanelHelp.Controls.Add(this.labelSystem);
            this.titledPanelHelp.Controls.Add(this.labelApplication);
            this.titledPanelHelp.Dock = DockStyle.Fill;
            this.titledPanelHelp.Location = new Point(0, 0);
            this.titledPanelHelp.Name = "titledPanelHelp";
            this.titledPanelHelp.Radius = 10;
            this.titledPanelHelp.TopPadding = 20;
            this.titledPanelHelp.Size = new Size(600, 400);
            this.titledPanelHelp.TabIndex = 0;
            // 
            // labelApplication
            // 
            this.labelApplication.BackColor = Color.Transparent;
            this.labelApplication.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.labelApplication.Location = new Point(20, 40);
            this.labelApplication.Name = "labelApplication";
            this.labelApplication.Size = new Size(540, 24);
            this.labelApplication.TabIndex = 0;
            // 
            // labelSystem
            // 
            this.labelSystem.BackColor = Color.Transparent;
            this.labelSystem.Location = new Point(20, 80);
            this.labelSystem.Name = "labelSystem";
            this.labelSystem.Size = new Size(540, 80);
            this.labelSystem.TabIndex = 1;
            // 
            // HelpAndSupportControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.titledPanelHelp);
            this.Name = "HelpAndSupportControl";
            this.Size = new Size(600, 400);
            this.titledPanelHelp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
