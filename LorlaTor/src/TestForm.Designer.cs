using CaldeVan;

namespace LorlaTor
{
    partial class TestForm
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            BTN_add = new System.Windows.Forms.Button();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            imageButton1 = new ImageButton();
            button1 = new System.Windows.Forms.Button();
            button2 = new System.Windows.Forms.Button();
            macDropDown1 = new MacDropDown();
            tabHeader1 = new LorlaTor.TabHeader();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // BTN_add
            // 
            BTN_add.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            BTN_add.Location = new System.Drawing.Point(851, 0);
            BTN_add.Name = "BTN_add";
            BTN_add.Size = new System.Drawing.Size(30, 30);
            BTN_add.TabIndex = 1;
            BTN_add.Text = "+";
            BTN_add.UseVisualStyleBackColor = true;
            BTN_add.Click += BTN_add_Click;
            // 
            // splitContainer1
            // 
            splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            splitContainer1.BackColor = System.Drawing.Color.FromArgb(67, 67, 67);
            splitContainer1.Location = new System.Drawing.Point(12, 247);
            splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            splitContainer1.Panel1.Controls.Add(imageButton1);
            splitContainer1.Size = new System.Drawing.Size(869, 203);
            splitContainer1.SplitterDistance = 260;
            splitContainer1.TabIndex = 2;
            // 
            // imageButton1
            // 
            imageButton1.AutoScale = true;
            imageButton1.BackColor = System.Drawing.Color.Black;
            imageButton1.Image = Properties.Resources.icons8_sidebar_96_A6A6A6;
            imageButton1.ImageSize = new System.Drawing.Size(35, 35);
            imageButton1.Location = new System.Drawing.Point(113, 81);
            imageButton1.MouseHoverImage = Properties.Resources.icons8_sidebar_96_EEEEEE;
            imageButton1.MousePressedImage = Properties.Resources.icons8_home_96;
            imageButton1.Name = "imageButton1";
            imageButton1.Size = new System.Drawing.Size(40, 40);
            imageButton1.SizeDifference = new System.Drawing.Size(5, 5);
            imageButton1.TabIndex = 4;
            imageButton1.Text = "imageButton1";
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(12, 36);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 23);
            button1.TabIndex = 3;
            button1.Text = ApplicationLanguage.GetValue("sidePanel");
            button1.UseVisualStyleBackColor = true;
            button1.Click += button1_Click;
            // 
            // button2
            // 
            button2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            button2.Location = new System.Drawing.Point(625, 39);
            button2.Name = "button2";
            button2.Size = new System.Drawing.Size(75, 23);
            button2.TabIndex = 4;
            button2.Text = ApplicationLanguage.GetValue("downloads");
            button2.UseVisualStyleBackColor = true;
            button2.Click += button2_Click;
            // 
            // macDropDown1
            // 
            macDropDown1.ArrowColor = System.Drawing.Color.White;
            macDropDown1.ArrowFont = new System.Drawing.Font("Marlett", 18F);
            macDropDown1.BackColor = System.Drawing.Color.WhiteSmoke;
            macDropDown1.BorderRadius = 20;
            macDropDown1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            macDropDown1.DropdownBackColor = System.Drawing.Color.White;
            macDropDown1.DropdownForeColor = System.Drawing.Color.Black;
            macDropDown1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            macDropDown1.FillColor = System.Drawing.Color.FromArgb(255, 255, 255);
            macDropDown1.Font = new System.Drawing.Font("Verdana", 20F);
            macDropDown1.ForeColor = System.Drawing.Color.Black;
            macDropDown1.FormattingEnabled = true;
            macDropDown1.HighlightBackColor = System.Drawing.Color.FromArgb(171, 171, 171);
            macDropDown1.HighlightForeColor = System.Drawing.Color.White;
            macDropDown1.Items.AddRange(new object[] { "One", "Two", "Three" });
            macDropDown1.Location = new System.Drawing.Point(192, 87);
            macDropDown1.Name = "macDropDown1";
            macDropDown1.Size = new System.Drawing.Size(212, 41);
            macDropDown1.TabIndex = 5;
            // 
            // tabHeader1
            // 
            tabHeader1.ActiveTabBackColor = System.Drawing.Color.FromArgb(99, 99, 99);
            tabHeader1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabHeader1.BackColor = System.Drawing.Color.Silver;
            tabHeader1.InactiveTabBackColor = System.Drawing.Color.FromArgb(33, 33, 33);
            tabHeader1.Location = new System.Drawing.Point(0, 0);
            tabHeader1.Name = "tabHeader1";
            tabHeader1.Size = new System.Drawing.Size(845, 30);
            tabHeader1.TabIndex = 0;
            tabHeader1.Text = "tabHeader1";
            // 
            // TestForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(884, 462);
            Controls.Add(macDropDown1);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(splitContainer1);
            Controls.Add(BTN_add);
            Controls.Add(tabHeader1);
            Name = "TestForm";
            Text = "TestForm";
            splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private LorlaTor.TabHeader tabHeader1;
        private System.Windows.Forms.Button BTN_add;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button button1;
        private ImageButton imageButton1;
        private System.Windows.Forms.Button button2;
        private MacDropDown macDropDown1;
    }
}
