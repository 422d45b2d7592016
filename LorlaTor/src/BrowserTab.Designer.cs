namespace LorlaTor
{
    partial class BrowserTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            PNL_bar = new System.Windows.Forms.Panel();
            BTN_back = new ImageButton();
            BTN_forward = new ImageButton();
            BTN_reload = new ImageButton();
            DD_address = new MacDropDown();
            BTN_certificate = new ImageButton();
            WV_browser = new Microsoft.Web.WebView2.WinForms.WebView2();
            PNL_bar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)WV_browser).BeginInit();
            SuspendLayout();
            // 
            // PNL_bar
            // 
            PNL_bar.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            PNL_bar.Controls.Add(BTN_back);
            PNL_bar.Controls.Add(BTN_forward);
            PNL_bar.Controls.Add(BTN_reload);
            PNL_bar.Controls.Add(DD_address);
            PNL_bar.Controls.Add(BTN_certificate);
            PNL_bar.Dock = System.Windows.Forms.DockStyle.Top;
            PNL_bar.Name = "PNL_bar";
            PNL_bar.Size = new System.Drawing.Size(800, 60);
            // 
            // BTN_back
            // 
            BTN_back.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            BTN_back.Image = Properties.Resources.thumb_icons8_back_52_7F7F7F;
            BTN_back.Location = new System.Drawing.Point(12, 12);
            BTN_back.Name = "BTN_back";
            BTN_back.Size = new System.Drawing.Size(36, 36);
            BTN_back.Click += BTN_back_Click;
            // 
            // BTN_forward
            // 
            BTN_forward.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            BTN_forward.Image = Properties.Resources.thumb_icons8_next_52_7F7F7F;
            BTN_forward.Location = new System.Drawing.Point(56, 12);
            BTN_forward.Name = "BTN_forward";
            BTN_forward.Size = new System.Drawing.Size(36, 36);
            BTN_forward.Click += BTN_forward_Click;
            // 
            // BTN_reload
            // 
            BTN_reload.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            BTN_reload.Image = Properties.Resources.icons8_replay_90;
            BTN_reload.MousePressedImage = Properties.Resources.icons8_replay_90_7F7F7F;
            BTN_reload.Location = new System.Drawing.Point(100, 12);
            BTN_reload.Name = "BTN_reload";
            BTN_reload.Size = new System.Drawing.Size(36, 36);
            BTN_reload.Click += BTN_reload_Click;
            // 
            // DD_address
            // 
            DD_address.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            DD_address.ArrowColor = System.Drawing.Color.Gray;
            DD_address.BorderRadius = 20;
            DD_address.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            DD_address.Font = new System.Drawing.Font("Verdana", 12F);
            DD_address.Location = new System.Drawing.Point(148, 14);
            DD_address.Name = "DD_address";
            DD_address.Size = new System.Drawing.Size(584, 32);
            DD_address.KeyDown += DD_address_KeyDown;
            DD_address.TextUpdate += DD_address_TextUpdate;
            DD_address.SelectionChangeCommitted += DD_address_SelectionChangeCommitted;
            // 
            // BTN_certificate
            // 
            BTN_certificate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_certificate.BackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            BTN_certificate.Image = Properties.Resources.icons8_certificate_64_7F7F7F;
            BTN_certificate.Location = new System.Drawing.Point(748, 12);
            BTN_certificate.Name = "BTN_certificate";
            BTN_certificate.Size = new System.Drawing.Size(36, 36);
            BTN_certificate.Click += BTN_certificate_Click;
            // 
            // WV_browser
            // 
            WV_browser.Dock = System.Windows.Forms.DockStyle.Fill;
            WV_browser.Name = "WV_browser";
            // 
            // BrowserTab
            // 
            Controls.Add(WV_browser);
            Controls.Add(PNL_bar);
            Name = "BrowserTab";
            Size = new System.Drawing.Size(800, 500);
            PNL_bar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)WV_browser).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PNL_bar;
        private ImageButton BTN_back;
        private ImageButton BTN_forward;
        private ImageButton BTN_reload;
        private MacDropDown DD_address;
        private ImageButton BTN_certificate;
        private Microsoft.Web.WebView2.WinForms.WebView2 WV_browser;
    }
}
