namespace WebBrowserApp
{
    partial class SiteDataControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlSite = new System.Windows.Forms.TabControl();
            this.tabPageMain = new System.Windows.Forms.TabPage();
            this.tabPageDetails = new System.Windows.Forms.TabPage();
            this.labelTitles = new System.Windows.Forms.Label();
            this.textBoxTitles = new System.Windows.Forms.TextBox();
            this.labelURL = new System.Windows.Forms.Label();
            this.textBoxURL = new System.Windows.Forms.TextBox();
            this.labelDescriptions = new System.Windows.Forms.Label();
            this.textBoxDescriptions = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelEmail = new System.Windows.Forms.Label();
            this.textBoxEmail = new System.Windows.Forms.TextBox();
            this.labelReciprocal = new System.Windows.Forms.Label();
            this.textBoxReciprocal = new System.Windows.Forms.TextBox();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.textBoxKeywords = new System.Windows.Forms.TextBox();
            this.checkBoxUseDescriptionForMeta = new System.Windows.Forms.CheckBox();
            this.labelMetaDescriptions = new System.Windows.Forms.Label();
            this.textBoxMetaDescriptions = new System.Windows.Forms.TextBox();
            this.labelCategories = new System.Windows.Forms.Label();
            this.textBoxCategories = new System.Windows.Forms.TextBox();
            this.tabControlSite.SuspendLayout();
            this.tabPageMain.SuspendLayout();
            this.tabPageDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlSite
            // 
            this.tabControlSite.Controls.Add(this.tabPageMain);
            this.tabControlSite.Controls.Add(this.tabPageDetails);
            this.tabControlSite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlSite.Location = new System.Drawing.Point(0, 0);
            this.tabControlSite.Name = "tabControlSite";
            this.tabControlSite.SelectedIndex = 0;
            this.tabControlSite.Size = new System.Drawing.Size(356, 374);
            this.tabControlSite.TabIndex = 0;
            // 
            // tabPageMain
            // 
            this.tabPageMain.Controls.Add(this.labelTitles);
            this.tabPageMain.Controls.Add(this.textBoxTitles);
            this.tabPageMain.Controls.Add(this.labelURL);
            this.tabPageMain.Controls.Add(this.textBoxURL);
            this.tabPageMain.Controls.Add(this.labelDescriptions);
            this.tabPageMain.Controls.Add(this.textBoxDescriptions);
            this.tabPageMain.Controls.Add(this.labelName);
            this.tabPageMain.Controls.Add(this.textBoxName);
            this.tabPageMain.Controls.Add(this.labelEmail);
            this.tabPageMain.Controls.Add(this.textBoxEmail);
            this.tabPageMain.AutoScroll = true;
            this.tabPageMain.Location = new System.Drawing.Point(4, 22);
            this.tabPageMain.Name = "tabPageMain";
            this.tabPageMain.Size = new System.Drawing.Size(348, 348);
            this.tabPageMain.TabIndex = 0;
            this.tabPageMain.Text = "Site";
            this.tabPageMain.UseVisualStyleBackColor = true;
            // 
            // tabPageDetails
            // 
            this.tabPageDetails.Controls.Add(this.labelReciprocal);
            this.tabPageDetails.Controls.Add(this.textBoxReciprocal);
            this.tabPageDetails.Controls.Add(this.labelKeywords);
            this.tabPageDetails.Controls.Add(this.textBoxKeywords);
            this.tabPageDetails.Controls.Add(this.checkBoxUseDescriptionForMeta);
            this.tabPageDetails.Controls.Add(this.labelMetaDescriptions);
            this.tabPageDetails.Controls.Add(this.textBoxMetaDescriptions);
            this.tabPageDetails.Controls.Add(this.labelCategories);
            this.tabPageDetails.Controls.Add(this.textBoxCategories);
            this.tabPageDetails.AutoScroll = true;
            this.tabPageDetails.Location = new System.Drawing.Point(4, 22);
            this.tabPageDetails.Name = "tabPageDetails";
            this.tabPageDetails.Size = new System.Drawing.Size(348, 348);
            this.tabPageDetails.TabIndex = 1;
            this.tabPageDetails.Text = "Details";
            this.tabPageDetails.UseVisualStyleBackColor = true;
            // 
            // labelTitles
            // 
            this.labelTitles.AutoSize = true;
            this.labelTitles.Location = new System.Drawing.Point(8, 8);
            this.labelTitles.Name = "labelTitles";
            this.labelTitles.TabIndex = 0;
            this.labelTitles.Text = "Titles (one a line)";
            // 
            // textBoxTitles
            // 
            this.textBoxTitles.AcceptsReturn = true;
            this.textBoxTitles.Multiline = true;
            this.textBoxTitles.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxTitles.Location = new System.Drawing.Point(8, 24);
            this.textBoxTitles.Name = "textBoxTitles";
            this.textBoxTitles.Size = new System.Drawing.Size(320, 60);
            this.textBoxTitles.TabIndex = 1;
            this.textBoxTitles.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelURL
            // 
            this.labelURL.AutoSize = true;
            this.labelURL.Location = new System.Drawing.Point(8, 92);
            this.labelURL.Name = "labelURL";
            this.labelURL.TabIndex = 2;
            this.labelURL.Text = "URL";
            // 
            // textBoxURL
            // 
            this.textBoxURL.Location = new System.Drawing.Point(8, 108);
            this.textBoxURL.Name = "textBoxURL";
            this.textBoxURL.Size = new System.Drawing.Size(320, 20);
            this.textBoxURL.TabIndex = 3;
            this.textBoxURL.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelDescriptions
            // 
            this.labelDescriptions.AutoSize = true;
            this.labelDescriptions.Location = new System.Drawing.Point(8, 136);
            this.labelDescriptions.Name = "labelDescriptions";
            this.labelDescriptions.TabIndex = 4;
            this.labelDescriptions.Text = "Descriptions (one a line)";
            // 
            // textBoxDescriptions
            // 
            this.textBoxDescriptions.AcceptsReturn = true;
            this.textBoxDescriptions.Multiline = true;
            this.textBoxDescriptions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDescriptions.Location = new System.Drawing.Point(8, 152);
            this.textBoxDescriptions.Name = "textBoxDescriptions";
            this.textBoxDescriptions.Size = new System.Drawing.Size(320, 90);
            this.textBoxDescriptions.TabIndex = 5;
            this.textBoxDescriptions.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(8, 250);
            this.labelName.Name = "labelName";
            this.labelName.TabIndex = 6;
            this.labelName.Text = "Name";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(8, 266);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(320, 20);
            this.textBoxName.TabIndex = 7;
            this.textBoxName.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Location = new System.Drawing.Point(8, 294);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.TabIndex = 8;
            this.labelEmail.Text = "Email";
            // 
            // textBoxEmail
            // 
            this.textBoxEmail.Location = new System.Drawing.Point(8, 310);
            this.textBoxEmail.Name = "textBoxEmail";
            this.textBoxEmail.Size = new System.Drawing.Size(320, 20);
            this.textBoxEmail.TabIndex = 9;
            this.textBoxEmail.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelReciprocal
            // 
            this.labelReciprocal.AutoSize = true;
            this.labelReciprocal.Location = new System.Drawing.Point(8, 8);
            this.labelReciprocal.Name = "labelReciprocal";
            this.labelReciprocal.TabIndex = 10;
            this.labelReciprocal.Text = "Reciprocal link";
            // 
            // textBoxReciprocal
            // 
            this.textBoxReciprocal.Location = new System.Drawing.Point(8, 24);
            this.textBoxReciprocal.Name = "textBoxReciprocal";
            this.textBoxReciprocal.Size = new System.Drawing.Size(320, 20);
            this.textBoxReciprocal.TabIndex = 11;
            this.textBoxReciprocal.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelKeywords
            // 
            this.labelKeywords.AutoSize = true;
            this.labelKeywords.Location = new System.Drawing.Point(8, 52);
            this.labelKeywords.Name = "labelKeywords";
            this.labelKeywords.TabIndex = 12;
            this.labelKeywords.Text = "Keywords";
            // 
            // textBoxKeywords
            // 
            this.textBoxKeywords.Location = new System.Drawing.Point(8, 68);
            this.textBoxKeywords.Name = "textBoxKeywords";
            this.textBoxKeywords.Size = new System.Drawing.Size(320, 20);
            this.textBoxKeywords.TabIndex = 13;
            this.textBoxKeywords.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // checkBoxUseDescriptionForMeta
            // 
            this.checkBoxUseDescriptionForMeta.AutoSize = true;
            this.checkBoxUseDescriptionForMeta.Location = new System.Drawing.Point(8, 96);
            this.checkBoxUseDescriptionForMeta.Name = "checkBoxUseDescriptionForMeta";
            this.checkBoxUseDescriptionForMeta.TabIndex = 14;
            this.checkBoxUseDescriptionForMeta.Text = "Use the descriptions for meta descriptions";
            this.checkBoxUseDescriptionForMeta.UseVisualStyleBackColor = true;
            this.checkBoxUseDescriptionForMeta.CheckedChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelMetaDescriptions
            // 
            this.labelMetaDescriptions.AutoSize = true;
            this.labelMetaDescriptions.Location = new System.Drawing.Point(8, 124);
            this.labelMetaDescriptions.Name = "labelMetaDescriptions";
            this.labelMetaDescriptions.TabIndex = 15;
            this.labelMetaDescriptions.Text = "Meta descriptions (one a line)";
            // 
            // textBoxMetaDescriptions
            // 
            this.textBoxMetaDescriptions.AcceptsReturn = true;
            this.textBoxMetaDescriptions.Multiline = true;
            this.textBoxMetaDescriptions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMetaDescriptions.Location = new System.Drawing.Point(8, 140);
            this.textBoxMetaDescriptions.Name = "textBoxMetaDescriptions";
            this.textBoxMetaDescriptions.Size = new System.Drawing.Size(320, 70);
            this.textBoxMetaDescriptions.TabIndex = 16;
            this.textBoxMetaDescriptions.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // labelCategories
            // 
            this.labelCategories.AutoSize = true;
            this.labelCategories.Location = new System.Drawing.Point(8, 218);
            this.labelCategories.Name = "labelCategories";
            this.labelCategories.TabIndex = 17;
            this.labelCategories.Text = "Categories (one a line, names joined by |)";
            // 
            // textBoxCategories
            // 
            this.textBoxCategories.AcceptsReturn = true;
            this.textBoxCategories.Multiline = true;
            this.textBoxCategories.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxCategories.Location = new System.Drawing.Point(8, 234);
            this.textBoxCategories.Name = "textBoxCategories";
            this.textBoxCategories.Size = new System.Drawing.Size(320, 70);
            this.textBoxCategories.TabIndex = 18;
            this.textBoxCategories.TextChanged += new System.EventHandler(this.Editor_Changed);
            // 
            // SiteDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControlSite);
            this.Name = "SiteDataControl";
            this.Size = new System.Drawing.Size(356, 374);
            this.Resize += new System.EventHandler(this.SiteDataControl_Resize);
            this.tabControlSite.ResumeLayout(false);
            this.tabPageMain.ResumeLayout(false);
            this.tabPageMain.PerformLayout();
            this.tabPageDetails.ResumeLayout(false);
            this.tabPageDetails.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControlSite;
        private System.Windows.Forms.TabPage tabPageMain;
        private System.Windows.Forms.TabPage tabPageDetails;
        private System.Windows.Forms.Label labelTitles;
        private System.Windows.Forms.TextBox textBoxTitles;
        private System.Windows.Forms.Label labelURL;
        private System.Windows.Forms.TextBox textBoxURL;
        private System.Windows.Forms.Label labelDescriptions;
        private System.Windows.Forms.TextBox textBoxDescriptions;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.TextBox textBoxEmail;
        private System.Windows.Forms.Label labelReciprocal;
        private System.Windows.Forms.TextBox textBoxReciprocal;
        private System.Windows.Forms.Label labelKeywords;
        private System.Windows.Forms.TextBox textBoxKeywords;
        private System.Windows.Forms.CheckBox checkBoxUseDescriptionForMeta;
        private System.Windows.Forms.Label labelMetaDescriptions;
        private System.Windows.Forms.TextBox textBoxMetaDescriptions;
        private System.Windows.Forms.Label labelCategories;
        private System.Windows.Forms.TextBox textBoxCategories;
    }
}
