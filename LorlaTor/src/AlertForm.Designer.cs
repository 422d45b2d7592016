using CaldeVan;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    partial class AlertForm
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
            LBL_message = new Label();
            PB_image = new PictureBox();
            BTN_cancel = new RoundedButton();
            BTN_ok = new RoundedButton();
            BTN_close = new RoundedButton();
            ((System.ComponentModel.ISupportInitialize)PB_image).BeginInit();
            SuspendLayout();
            // 
            // LBL_message
            // 
            LBL_message.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LBL_message.BackColor = Color.FromArgb(52, 53, 53);
            LBL_message.Font = new Font("Verdana", 18F, FontStyle.Bold, GraphicsUnit.Point);
            LBL_message.ForeColor = Color.White;
            LBL_message.Location = new Point(20, 186);
            LBL_message.Name = "LBL_message";
            LBL_message.Size = new Size(510, 120);
            LBL_message.TabIndex = 2;
            LBL_message.Text = "Issued by:";
            LBL_message.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PB_image
            // 
            PB_image.Anchor = AnchorStyles.Top;
            PB_image.Image = Properties.Resources.AppIcon;
            PB_image.Location = new Point(210, 42);
            PB_image.Name = "PB_image";
            PB_image.Size = new Size(130, 130);
            PB_image.SizeMode = PictureBoxSizeMode.StretchImage;
            PB_image.TabIndex = 0;
            PB_image.TabStop = false;
            // 
            // BTN_cancel
            // 
            BTN_cancel.Anchor = AnchorStyles.Bottom;
            BTN_cancel.BackColor = Color.FromArgb(52, 53, 53);
            BTN_cancel.FillColor = Color.FromArgb(114, 114, 115);
            BTN_cancel.Font = new Font("Verdana", 18F);
            BTN_cancel.ForeColor = Color.White;
            BTN_cancel.HoverFillColor = Color.Silver;
            BTN_cancel.Location = new Point(47, 316);
            BTN_cancel.Name = "BTN_cancel";
            BTN_cancel.Radius = 20;
            BTN_cancel.Size = new Size(220, 56);
            BTN_cancel.TabIndex = 5;
            BTN_cancel.Text = ApplicationLanguage.GetValue("cancel");
            BTN_cancel.Click += BTN_cancel_Click;
            // 
            // BTN_ok
            // 
            BTN_ok.Anchor = AnchorStyles.Bottom;
            BTN_ok.BackColor = Color.FromArgb(52, 53, 53);
            BTN_ok.FillColor = Color.FromArgb(49, 118, 221);
            BTN_ok.Font = new Font("Verdana", 18F);
            BTN_ok.ForeColor = Color.White;
            BTN_ok.HoverFillColor = Color.Silver;
            BTN_ok.Location = new Point(283, 316);
            BTN_ok.Name = "BTN_ok";
            BTN_ok.Radius = 20;
            BTN_ok.Size = new Size(220, 56);
            BTN_ok.TabIndex = 4;
            BTN_ok.Text = ApplicationLanguage.GetValue("ok");
            BTN_ok.Click += BTN_ok_Click;
            // 
            // BTN_close
            // 
            BTN_close.Anchor = AnchorStyles.Bottom;
            BTN_close.BackColor = Color.FromArgb(52, 53, 53);
            BTN_close.FillColor = Color.FromArgb(49, 118, 221);
            BTN_close.Font = new Font("Verdana", 18F);
            BTN_close.ForeColor = Color.White;
            BTN_close.HoverFillColor = Color.Silver;
            BTN_close.Location = new Point(47, 316);
            BTN_close.Name = "BTN_close";
            BTN_close.Radius = 20;
            BTN_close.Size = new Size(456, 56);
            BTN_close.TabIndex = 3;
            BTN_close.Text = ApplicationLanguage.GetValue("close");
            BTN_close.Click += BTN_close_Click;
            // 
            // AlertForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(52, 53, 53);
            ClientSize = new Size(550, 400);
            Controls.Add(BTN_cancel);
            Controls.Add(BTN_ok);
            Controls.Add(BTN_close);
            Controls.Add(LBL_message);
            Controls.Add(PB_image);
            FormBorderStyle = FormBorderStyle.None;
            Name = "AlertForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "AlertForm";
            ((System.ComponentModel.ISupportInitialize)PB_image).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private Label LBL_message;
        private PictureBox PB_image;
        private RoundedButton BTN_close;
        private RoundedButton BTN_ok;
        private RoundedButton BTN_cancel;
    }
}
