/*
 * Wraps a borderless TextBox in a user control with a left icon, a right image button and a
 * placeholder label laid over the input. Text, images, placeholder text and colour, and password
 * masking are passed straight to the inner controls. The placeholder hides when the input gains
 * focus and shows again when it loses focus while empty. The right button toggles masking, and
 * Enter in the input raises EnterKeyPressed. Layout comes from the designer, then OnLoad moves the
 * children and hooks the focus handlers, so placeholder hiding on focus starts only after the
 * control loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// A specific textbox
    /// </summary>
    public partial class TextField : UserControl
    {
        #region Properties.

        /// <summary>
        /// The getter reads the inner box, but the setter also stores the value in base.Text, so
        /// both copies match after a set. Typing updates only the inner box.
        /// </summary>
        public override string Text
        {
            get { return TXTB_input.Text; }
            set { base.Text = TXTB_input.Text = value; }
        }

        /// <summary>
        /// Getter and setter of <see cref="Icon"/> property
        /// </summary>
        public Image Icon
        {
            get { return PB_icon.Image; }
            set { PB_icon.Image = value; }
        }

        public Image ButtonImage
        {
            get { return PB_button.Image; }
            set
            {
                PB_button.Image = value;

                // This applies the show/hide and input-width rule below on every assignment,
                // including null.
                OnButtonImageChanged();
            }
        }

        /// <summary>
        /// Getter and setter of <see cref="Placeholder"/> property
        /// </summary>
        public string Placeholder
        {
            get { return LBL_placeholder.Text; }
            set { LBL_placeholder.Text = value; }
        }

        /// <summary>
        /// Getter and Setter of <see cref="PlaceholderColor"/>
        /// </summary>
        public Color PlaceholderColor
        {
            get { return LBL_placeholder.ForeColor; }
            set { LBL_placeholder.ForeColor = value; }
        }

        /// <summary>
        /// Getter and Setter of <see cref="UseSystemPasswordChar"/> property
        /// </summary>
        public bool UseSystemPasswordChar
        {
            get { return TXTB_input.UseSystemPasswordChar; }
            set { TXTB_input.UseSystemPasswordChar = value; }
        }

        #endregion

        #region Event.

        public event EventHandler EnterKeyPressed;

        #endregion

        #region Constructor.

        public TextField()
        {
            InitializeComponent();
        }

        #endregion

        #region Event.

        protected override void OnLoad(EventArgs e)
        {
            // Init runs after base.OnLoad has raised Load, and it moves the input and placeholder
            // from the designer's (73, 29) to (92, 25).
            base.OnLoad(e);
            Init();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // Only the input follows ForeColor; the placeholder keeps its own PlaceholderColor.
            this.TXTB_input.ForeColor= this.ForeColor;
            base.OnForeColorChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            this.TXTB_input.Font = this.Font;
            this.LBL_placeholder.Font = this.Font;

            // This layout uses the with-button width whatever ButtonImage holds, and puts the
            // input and placeholder back at (73, 29), not Init's (92, 25).
            this.TXTB_input.Size = new Size(this.Width - 145, 40);
            this.TXTB_input.Location = new Point(73, 29);
            this.LBL_placeholder.Location = new Point(73, 29);

            base.OnFontChanged(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // This is checked again on every visibility change, so the placeholder returns when a
            // hidden control is shown again with an empty input.
            this.LBL_placeholder.Visible = string.IsNullOrEmpty(this.TXTB_input.Text);
        }

        private void PB_button_Click(object sender, EventArgs e)
        {
            this.TXTB_input.UseSystemPasswordChar = !this.TXTB_input.UseSystemPasswordChar;
        }

        private void TXTB_input_GotFocus(object sender, EventArgs e)
        {
            LBL_placeholder.Visible = false;
        }

        private void TXTB_input_LostFocus(object sender, EventArgs e)
        {
            if(string.IsNullOrEmpty(TXTB_input.Text))
            {
                LBL_placeholder.Visible = true;
            }
        }
        private void TXTB_input_KeyPress(object sender, KeyPressEventArgs e)
        {
            // to avoid the beep
            if (e.KeyChar == (char)Keys.Enter)
            {
                // KeyDown fires before KeyPress, so EnterKeyPressed has already been raised for
                // this Enter; marking it handled only stops the TextBox from processing the
                // character.
                e.Handled = true;
            }
        }

        private void TXTB_input_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Enter)
            {
                OnEnterKeyPressed();
            }
        }

        private void LBL_placeholder_MouseDown(object sender, MouseEventArgs e)
        {
            // Focusing the input raises its GotFocus, which hides the label once Init has hooked
            // that handler.
            TXTB_input.Focus();
        }

        #endregion

        #region Method.

        private void Init()
        {
            // panel icon
            PB_icon.Location = new Point(26, 25);
            PB_icon.Size = new Size(40, 40);
            PB_button.Location = new Point(534, 25);
            PB_button.Size = new Size(40, 40);

            LBL_placeholder.Location = new Point(92, 25);

            // input
            TXTB_input.Location = new Point(92, 25);
            TXTB_input.Size = new Size(Width - 145, 40);
            // The focus handlers are attached here rather than in the designer, so each call to
            // Init adds another subscription.
            TXTB_input.GotFocus += TXTB_input_GotFocus;
            TXTB_input.LostFocus += TXTB_input_LostFocus;
        }

        /// <summary>
        /// The button's visibility follows whether an image is set, and the input is narrower while
        /// the button shows: at Width 600 it is 455 px with an image and 505 px without one.
        /// </summary>
        private void OnButtonImageChanged()
        {
            if (PB_button.Image == null)
            {
                PB_button.Enabled = PB_button.Visible = false;
                TXTB_input.Size = new Size(Width - 95, 40);
            }
            else
            {
                PB_button.Enabled = PB_button.Visible = true;
                TXTB_input.Size = new Size(Width - 145, 40);
            }
        }

        private void OnEnterKeyPressed()
        {
            if(this.EnterKeyPressed != null)
            {
                this.EnterKeyPressed(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
