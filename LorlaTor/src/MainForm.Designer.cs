namespace LorlaTor
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel PNL_control;
        private System.Windows.Forms.SplitContainer splitContainer1;
        
        private TabHeader tabHeader1;
        
        private ImageButton BTN_lock;
        private ImageButton BTN_newtab;
        private ImageButton BTN_downloads;
        private ImageButton BTN_home;

        private System.Management.ManagementEventWatcher insertWatcher;
        private System.Management.ManagementEventWatcher removeWatcher;
        private Microsoft.Web.WebView2.WinForms.WebView2 WV_sidepanel;
        private System.Windows.Forms.PictureBox PB_notch;
        private ImageButton BTN_sidepanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            RemoveDeviceWatchers();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            PNL_control = new System.Windows.Forms.Panel();
            BTN_sidepanel = new ImageButton();
            PB_notch = new System.Windows.Forms.PictureBox();
            BTN_newtab = new ImageButton();
            BTN_downloads = new ImageButton();
            BTN_home = new ImageButton();
            BTN_lock = new ImageButton();
            tabHeader1 = new TabHeader();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            WV_sidepanel = new Microsoft.Web.WebView2.WinForms.WebView2();
            PNL_control.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PB_notch).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)WV_sidepanel).BeginInit();
            SuspendLayout();
            // 
            // PNL_control
            // 
            PNL_control.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            PNL_control.Controls.Add(BTN_sidepanel);
            PNL_control.Controls.Add(PB_notch);
            PNL_control.Controls.Add(BTN_newtab);
            PNL_control.Controls.Add(BTN_downloads);
            PNL_control.Controls.Add(BTN_home);
            PNL_control.Controls.Add(BTN_lock);
            PNL_control.Controls.Add(tabHeader1);
            PNL_control.Location = new System.Drawing.Point(0, 0);
            PNL_control.Name = "PNL_control";
            PNL_control.Size = new System.Drawing.Size(800, 80);
            PNL_control.TabIndex = 0;
            // 
            // BTN_sidepanel
            // 
            BTN_sidepanel.AutoScale = true;
            BTN_sidepanel.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            BTN_sidepanel.Image = Properties.Resources.icons8_sidebar_96_A6A6A6;
            BTN_sidepanel.ImageSize = new System.Drawing.Size(44, 44);
            BTN_sidepanel.Location = new System.Drawing.Point(16, 16);
            BTN_sidepanel.MouseHoverImage = Properties.Resources.icons8_sidebar_96_EEEEEE;
            BTN_sidepanel.MousePressedImage = Properties.Resources.icons8_sidebar_96_EEEEEE;
            BTN_sidepanel.Name = "BTN_sidepanel";
            BTN_sidepanel.Size = new System.Drawing.Size(44, 44);
            BTN_sidepanel.SizeDifference = new System.Drawing.Size(0, 0);
            BTN_sidepanel.TabIndex = 20;
            BTN_sidepanel.Text = "imageButton4";
            BTN_sidepanel.Click += BTN_sidepanel_Click;
            // 
            // PB_notch
            // 
            PB_notch.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            PB_notch.Image = (System.Drawing.Image)Properties.Resources.notch;
            PB_notch.Location = new System.Drawing.Point(544, 60);
            PB_notch.Name = "PB_notch";
            PB_notch.Size = new System.Drawing.Size(40, 20);
            PB_notch.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PB_notch.TabIndex = 19;
            PB_notch.TabStop = false;
            // 
            // BTN_newtab
            // 
            BTN_newtab.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_newtab.AutoScale = true;
            BTN_newtab.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            BTN_newtab.Image = Properties.Resources.plus;
            BTN_newtab.ImageSize = new System.Drawing.Size(44, 44);
            BTN_newtab.Location = new System.Drawing.Point(464, 16);
            BTN_newtab.MouseHoverImage = Properties.Resources.plus;
            BTN_newtab.MousePressedImage = Properties.Resources.plus;
            BTN_newtab.Name = "BTN_newtab";
            BTN_newtab.Size = new System.Drawing.Size(44, 44);
            BTN_newtab.SizeDifference = new System.Drawing.Size(0, 0);
            BTN_newtab.TabIndex = 14;
            BTN_newtab.Text = "imageButton4";
            BTN_newtab.Click += BTN_newtab_Click;
            // 
            // BTN_downloads
            // 
            BTN_downloads.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_downloads.AutoScale = true;
            BTN_downloads.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            BTN_downloads.Image = Properties.Resources.icons8_scroll_down_96;
            BTN_downloads.ImageSize = new System.Drawing.Size(46, 46);
            BTN_downloads.Location = new System.Drawing.Point(542, 16);
            BTN_downloads.MouseHoverImage = Properties.Resources.icons8_scroll_down_96;
            BTN_downloads.MousePressedImage = Properties.Resources.icons8_scroll_down_96;
            BTN_downloads.Name = "BTN_downloads";
            BTN_downloads.Size = new System.Drawing.Size(44, 44);
            BTN_downloads.SizeDifference = new System.Drawing.Size(-2, -2);
            BTN_downloads.TabIndex = 13;
            BTN_downloads.Text = "imageButton3";
            BTN_downloads.LocationChanged += BTN_downloads_LocationChanged;
            BTN_downloads.Click += BTN_downloads_Click;
            // 
            // BTN_home
            // 
            BTN_home.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_home.AutoScale = true;
            BTN_home.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            BTN_home.Image = Properties.Resources.icons8_home_96;
            BTN_home.ImageSize = new System.Drawing.Size(46, 46);
            BTN_home.Location = new System.Drawing.Point(620, 16);
            BTN_home.MouseHoverImage = Properties.Resources.icons8_home_96;
            BTN_home.MousePressedImage = Properties.Resources.icons8_home_96;
            BTN_home.Name = "BTN_home";
            BTN_home.Size = new System.Drawing.Size(44, 44);
            BTN_home.SizeDifference = new System.Drawing.Size(-2, -2);
            BTN_home.TabIndex = 12;
            BTN_home.Text = "imageButton2";
            BTN_home.Click += BTN_home_Click;
            // 
            // BTN_lock
            // 
            BTN_lock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_lock.AutoScale = true;
            BTN_lock.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            BTN_lock.Image = Properties.Resources.icons8_lock_96;
            BTN_lock.ImageSize = new System.Drawing.Size(46, 46);
            BTN_lock.Location = new System.Drawing.Point(698, 16);
            BTN_lock.MouseHoverImage = Properties.Resources.icons8_lock_96;
            BTN_lock.MousePressedImage = Properties.Resources.icons8_lock_96;
            BTN_lock.Name = "BTN_lock";
            BTN_lock.Size = new System.Drawing.Size(44, 44);
            BTN_lock.SizeDifference = new System.Drawing.Size(-2, -2);
            BTN_lock.TabIndex = 11;
            BTN_lock.Text = "imageButton1";
            BTN_lock.Click += BTN_lock_Click;
            // 
            // tabHeader1
            // 
            tabHeader1.ActiveTabBackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            tabHeader1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabHeader1.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            tabHeader1.InactiveTabBackColor = System.Drawing.Color.FromArgb(33, 33, 33);
            tabHeader1.Location = new System.Drawing.Point(80, 0);
            tabHeader1.Name = "tabHeader1";
            tabHeader1.Size = new System.Drawing.Size(350, 80);
            tabHeader1.TabIndex = 10;
            tabHeader1.Text = "tabHeader1";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 80);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            splitContainer1.Panel1.Controls.Add(WV_sidepanel);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Margin = new System.Windows.Forms.Padding(3);
            splitContainer1.Size = new System.Drawing.Size(934, 332);
            splitContainer1.SplitterDistance = 300;
            splitContainer1.SplitterWidth = 8;
            splitContainer1.TabIndex = 1;
            splitContainer1.SplitterMoved += splitContainer1_SplitterMoved;
            // 
            // WV_sidepanel
            // 
            WV_sidepanel.AllowExternalDrop = true;
            WV_sidepanel.CreationProperties = null;
            WV_sidepanel.DefaultBackgroundColor = System.Drawing.Color.White;
            WV_sidepanel.Dock = System.Windows.Forms.DockStyle.Fill;
            WV_sidepanel.Location = new System.Drawing.Point(0, 0);
            WV_sidepanel.Name = "WV_sidepanel";
            WV_sidepanel.Size = new System.Drawing.Size(300, 332);
            WV_sidepanel.TabIndex = 0;
            WV_sidepanel.ZoomFactor = 1D;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            ClientSize = new System.Drawing.Size(934, 412);
            Controls.Add(PNL_control);
            Controls.Add(splitContainer1);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "MainForm";
            Controls.SetChildIndex(splitContainer1, 0);
            Controls.SetChildIndex(PNL_control, 0);
            PNL_control.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PB_notch).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)WV_sidepanel).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
