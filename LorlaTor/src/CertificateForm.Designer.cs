using CaldeVan;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    partial class CertificateForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            LBL_domain = new Label();
            LBL_issuer = new Label();
            LBL_expiration = new Label();
            BTN_ok = new RoundedButton();
            SuspendLayout();
            // 
            // LBL_domain
            // 
            LBL_domain.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            LBL_domain.BackColor = Color.FromArgb(31, 31, 33);
            LBL_domain.Font = new Font("Verdana", 18F, FontStyle.Regular, GraphicsUnit.Point);
            LBL_domain.ForeColor = Color.White;
            LBL_domain.Location = new Point(0, 94);
            LBL_domain.Name = "LBL_domain";
            LBL_domain.Size = new Size(800, 40);
            LBL_domain.TabIndex = 0;
            LBL_domain.Text = "www.bing.com";
            LBL_domain.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LBL_issuer
            // 
            LBL_issuer.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            LBL_issuer.BackColor = Color.FromArgb(31, 31, 33);
            LBL_issuer.Font = new Font("Verdana", 18F, FontStyle.Regular, GraphicsUnit.Point);
            LBL_issuer.ForeColor = Color.White;
            LBL_issuer.Location = new Point(0, 186);
            LBL_issuer.Name = "LBL_issuer";
            LBL_issuer.Size = new Size(800, 40);
            LBL_issuer.TabIndex = 1;
            LBL_issuer.Text = "Issued by:";
            LBL_issuer.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LBL_expiration
            // 
            LBL_expiration.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            LBL_expiration.BackColor = Color.FromArgb(31, 31, 33);
            LBL_expiration.Font = new Font("Verdana", 18F, FontStyle.Regular, GraphicsUnit.Point);
            LBL_expiration.ForeColor = Color.White;
            LBL_expiration.Location = new Point(0, 280);
            LBL_expiration.Name = "LBL_expiration";
            LBL_expiration.Size = new Size(800, 40);
            LBL_expiration.TabIndex = 2;
            LBL_expiration.Text = "Expiration Date:";
            LBL_expiration.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BTN_ok
            // 
            BTN_ok.FillColor = Color.FromArgb(174, 174, 175);
            BTN_ok.Font = new Font("Verdana", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            BTN_ok.ForeColor = Color.White;
            BTN_ok.Location = new Point(367, 360);
            BTN_ok.Name = "BTN_ok";
            BTN_ok.Radius = 20;
            BTN_ok.Size = new Size(66, 40);
            BTN_ok.TabIndex = 3;
            BTN_ok.Text = ApplicationLanguage.GetValue("ok");
            BTN_ok.Click += BTN_ok_Click;
            // 
            // CertificateForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(31, 31, 33);
            ClientSize = new Size(800, 500);
            Controls.Add(BTN_ok);
            Controls.Add(LBL_expiration);
            Controls.Add(LBL_issuer);
            Controls.Add(LBL_domain);
            FormBorderStyle = FormBorderStyle.None;
            Name = "CertificateForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "CertificateForm";
            ResumeLayout(false);
        }

        #endregion

        private Label LBL_domain;
        private Label LBL_issuer;
        private Label LBL_expiration;
        private RoundedButton BTN_ok;
    }
}
