namespace WebBrowserApp
{
    partial class DirectoryListControl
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
            this.DirectoryListView = new DalnoTra.SLList();
            this.SuspendLayout();
            //
            // DirectoryListView
            //
            this.DirectoryListView.AllowColumnResize = true;
            this.DirectoryListView.AllowMultiselect = false;
            this.DirectoryListView.AlternateBackground = System.Drawing.Color.DarkGreen;
            this.DirectoryListView.AlternatingColors = false;
            this.DirectoryListView.AutoHeight = true;
            this.DirectoryListView.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.DirectoryListView.BackgroundStretchToFit = true;
            this.DirectoryListView.ControlStyle = DalnoTra.GLControlStyles.SuperFlat;
            this.DirectoryListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DirectoryListView.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.DirectoryListView.FullRowSelect = true;
            this.DirectoryListView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(170)))), ((int)(((byte)(215)))));
            this.DirectoryListView.GridLines = DalnoTra.GLGridLines.gridBoth;
            this.DirectoryListView.GridLineStyle = DalnoTra.GLGridLineStyles.gridSolid;
            this.DirectoryListView.GridTypes = DalnoTra.GLGridTypes.gridOnExists;
            this.DirectoryListView.HeaderHeight = 22;
            this.DirectoryListView.HeaderVisible = true;
            this.DirectoryListView.HeaderWordWrap = false;
            this.DirectoryListView.HotColumnTracking = true;
            this.DirectoryListView.HotItemTracking = true;
            this.DirectoryListView.HotTrackingColor = System.Drawing.Color.LightGray;
            this.DirectoryListView.HoverEvents = false;
            this.DirectoryListView.HoverTime = 1;
            this.DirectoryListView.ImageList = null;
            this.DirectoryListView.ItemHeight = 18;
            this.DirectoryListView.ItemWordWrap = false;
            this.DirectoryListView.Location = new System.Drawing.Point(0, 0);
            this.DirectoryListView.Name = "DirectoryListView";
            this.DirectoryListView.Selectable = true;
            this.DirectoryListView.SelectedTextColor = System.Drawing.Color.White;
            this.DirectoryListView.SelectionColor = System.Drawing.Color.SteelBlue;
            this.DirectoryListView.ShowBorder = true;
            this.DirectoryListView.ShowFocusRect = false;
            this.DirectoryListView.Size = new System.Drawing.Size(810, 173);
            this.DirectoryListView.SortType = DalnoTra.SortTypes.QuickSort;
            this.DirectoryListView.SuperFlatHeaderColor = System.Drawing.Color.WhiteSmoke;
            this.DirectoryListView.TabIndex = 0;
            this.DirectoryListView.Text = "slList1";
            this.DirectoryListView.DoubleClick += new System.EventHandler(this.DirectoryListView_DoubleClick);
            //
            // DirectoryListControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DirectoryListView);
            this.Name = "DirectoryListControl";
            this.Size = new System.Drawing.Size(810, 173);
            this.ResumeLayout(false);
        }

        #endregion

        private DalnoTra.SLList DirectoryListView;
    }
}
