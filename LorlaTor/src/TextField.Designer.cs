using CaldeVan;

namespace LorlaTor
{
    partial class TextField
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            PB_icon = new System.Windows.Forms.PictureBox();
            TXTB_input = new System.Windows.Forms.TextBox();
            PB_button = new System.Windows.Forms.PictureBox();
            LBL_placeholder = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)PB_icon).BeginInit();
            ((System.ComponentModel.ISupportInitialize)PB_button).BeginInit();
            SuspendLayout();
            // 
            // PB_icon
            // 
            PB_icon.Anchor = System.Windows.Forms.AnchorStyles.Left;
            PB_icon.Image = Properties.Resources.icons8_person_64;
            PB_icon.Location = new System.Drawing.Point(26, 25);
            PB_icon.Name = "PB_icon";
            PB_icon.Size = new System.Drawing.Size(40, 40);
            PB_icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PB_icon.TabIndex = 0;
            PB_icon.TabStop = false;
            // 
            // TXTB_input
            // 
            TXTB_input.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TXTB_input.BackColor = System.Drawing.Color.White;
            TXTB_input.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TXTB_input.Font = new System.Drawing.Font("Verdana", 20F);
            TXTB_input.Location = new System.Drawing.Point(73, 29);
            TXTB_input.Name = "TXTB_input";
            TXTB_input.Size = new System.Drawing.Size(455, 33);
            TXTB_input.TabIndex = 1;
            TXTB_input.UseSystemPasswordChar = true;
            TXTB_input.WordWrap = false;
            TXTB_input.KeyDown += TXTB_input_KeyDown;
            TXTB_input.KeyPress += TXTB_input_KeyPress;
            // 
            // PB_button
            // 
            PB_button.Anchor = System.Windows.Forms.AnchorStyles.Right;
            PB_button.Image = Properties.Resources.icons8_eye_96;
            PB_button.Location = new System.Drawing.Point(534, 25);
            PB_button.Name = "PB_button";
            PB_button.Size = new System.Drawing.Size(40, 40);
            PB_button.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            PB_button.TabIndex = 2;
            PB_button.TabStop = false;
            PB_button.Click += PB_button_Click;
            // 
            // LBL_placeholder
            // 
            LBL_placeholder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBL_placeholder.AutoSize = true;
            LBL_placeholder.BackColor = System.Drawing.Color.White;
            LBL_placeholder.Font = new System.Drawing.Font("Verdana", 20F);
            LBL_placeholder.ForeColor = System.Drawing.Color.FromArgb(193, 195, 195);
            LBL_placeholder.Location = new System.Drawing.Point(73, 29);
            LBL_placeholder.Name = "LBL_placeholder";
            LBL_placeholder.Size = new System.Drawing.Size(169, 32);
            LBL_placeholder.TabIndex = 3;
            LBL_placeholder.Text = ApplicationLanguage.GetValue("placeHolder");
            LBL_placeholder.MouseDown += LBL_placeholder_MouseDown;
            // 
            // TextField
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(LBL_placeholder);
            Controls.Add(PB_button);
            Controls.Add(TXTB_input);
            Controls.Add(PB_icon);
            Name = "TextField";
            Size = new System.Drawing.Size(600, 90);
            ((System.ComponentModel.ISupportInitialize)PB_icon).EndInit();
            ((System.ComponentModel.ISupportInitialize)PB_button).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox PB_icon;
        private System.Windows.Forms.TextBox TXTB_input;
        private System.Windows.Forms.PictureBox PB_button;
        private System.Windows.Forms.Label LBL_placeholder;
    }
}
