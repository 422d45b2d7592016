using CaldeVan;

namespace LorlaTor
{
    partial class StartForm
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
            PNL_control = new System.Windows.Forms.Panel();
            PB_logo = new System.Windows.Forms.PictureBox();
            TXTB_passcode = new TextField();
            BTN_signin = new RoundedButton();
            LBL_companion = new System.Windows.Forms.Label();
            PB_qrAndroid = new System.Windows.Forms.PictureBox();
            PB_qriOS = new System.Windows.Forms.PictureBox();
            PB_storeAndroid = new System.Windows.Forms.PictureBox();
            PB_storeiOS = new System.Windows.Forms.PictureBox();
            SuspendLayout();
            // 
            // PNL_control
            // 
            PNL_control.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            PNL_control.Name = "PNL_control";
            PNL_control.Size = new System.Drawing.Size(800, 30);
            // 
            // PB_logo
            // 
            PB_logo.Image = Properties.Resources.Lorlator_logo_final_file_06;
            PB_logo.Location = new System.Drawing.Point(250, 50);
            PB_logo.Name = "PB_logo";
            PB_logo.Size = new System.Drawing.Size(300, 150);
            PB_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // TXTB_passcode
            // 
            TXTB_passcode.Font = new System.Drawing.Font("Verdana", 20F);
            TXTB_passcode.Icon = Properties.Resources.icons8_lock_64;
            TXTB_passcode.Location = new System.Drawing.Point(100, 230);
            TXTB_passcode.Name = "TXTB_passcode";
            TXTB_passcode.Size = new System.Drawing.Size(600, 90);
            TXTB_passcode.UseSystemPasswordChar = true;
            TXTB_passcode.EnterKeyPressed += TXTB_passcode_EnterKeyPressed;
            // 
            // BTN_signin
            // 
            BTN_signin.BackColor = System.Drawing.Color.FromArgb(52, 53, 53);
            BTN_signin.FillColor = System.Drawing.Color.FromArgb(49, 118, 221);
            BTN_signin.Font = new System.Drawing.Font("Verdana", 18F);
            BTN_signin.ForeColor = System.Drawing.Color.White;
            BTN_signin.HoverFillColor = System.Drawing.Color.Silver;
            BTN_signin.Location = new System.Drawing.Point(100, 340);
            BTN_signin.Name = "BTN_signin";
            BTN_signin.Radius = 20;
            BTN_signin.Size = new System.Drawing.Size(600, 64);
            BTN_signin.Text = ApplicationLanguage.GetValue("signIn");
            BTN_signin.Click += BTN_signin_Click;
            // 
            // LBL_companion
            // 
            LBL_companion.Font = new System.Drawing.Font("Verdana", 12F);
            LBL_companion.ForeColor = System.Drawing.Color.White;
            LBL_companion.Location = new System.Drawing.Point(100, 430);
            LBL_companion.Name = "LBL_companion";
            LBL_companion.Size = new System.Drawing.Size(600, 30);
            LBL_companion.Text = ApplicationLanguage.GetValue("companionApp");
            LBL_companion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PB_qrAndroid
            // 
            PB_qrAndroid.Image = Properties.Resources.qrCode_Android;
            PB_qrAndroid.Location = new System.Drawing.Point(220, 470);
            PB_qrAndroid.Name = "PB_qrAndroid";
            PB_qrAndroid.Size = new System.Drawing.Size(140, 140);
            PB_qrAndroid.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // PB_qriOS
            // 
            PB_qriOS.Image = Properties.Resources.qrCode_iOS;
            PB_qriOS.Location = new System.Drawing.Point(440, 470);
            PB_qriOS.Name = "PB_qriOS";
            PB_qriOS.Size = new System.Drawing.Size(140, 140);
            PB_qriOS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // PB_storeAndroid
            // 
            PB_storeAndroid.Image = Properties.Resources.AppStore_Android;
            PB_storeAndroid.Location = new System.Drawing.Point(220, 620);
            PB_storeAndroid.Name = "PB_storeAndroid";
            PB_storeAndroid.Size = new System.Drawing.Size(140, 42);
            PB_storeAndroid.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // PB_storeiOS
            // 
            PB_storeiOS.Image = Properties.Resources.AppStore_iOS;
            PB_storeiOS.Location = new System.Drawing.Point(440, 620);
            PB_storeiOS.Name = "PB_storeiOS";
            PB_storeiOS.Size = new System.Drawing.Size(140, 42);
            PB_storeiOS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // StartForm
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(52, 53, 53);
            ClientSize = new System.Drawing.Size(800, 690);
            Controls.Add(PNL_control);
            Controls.Add(PB_logo);
            Controls.Add(TXTB_passcode);
            Controls.Add(BTN_signin);
            Controls.Add(LBL_companion);
            Controls.Add(PB_qrAndroid);
            Controls.Add(PB_qriOS);
            Controls.Add(PB_storeAndroid);
            Controls.Add(PB_storeiOS);
            Name = "StartForm";
            Text = "LorlaTor";
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PNL_control;
        private System.Windows.Forms.PictureBox PB_logo;
        private TextField TXTB_passcode;
        private RoundedButton BTN_signin;
        private System.Windows.Forms.Label LBL_companion;
        private System.Windows.Forms.PictureBox PB_qrAndroid;
        private System.Windows.Forms.PictureBox PB_qriOS;
        private System.Windows.Forms.PictureBox PB_storeAndroid;
        private System.Windows.Forms.PictureBox PB_storeiOS;
    }
}
