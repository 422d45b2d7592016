/*
 * Paints one of three images centred in the control, chosen from hover and press flags that the
 * mouse events set. Standard click handling is turned off, so the base class never raises Click on
 * its own, and OnMouseUp raises it instead. The image size either follows the control size minus
 * SizeDifference while AutoScale is on, or stays at what ImageSize was last set to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// A button that draws the image of its state (normal, hovered, pressed) centred on BackColor.
    /// Like CircleButton, Click is raised only for a left-button release inside the bounds.
    /// </summary>
    public class ImageButton : Control
    {
        #region Member.

        /// <summary>
        /// On by default, so each resize recomputes m_ImageSize.
        /// </summary>
        private bool m_AutoScale = true;
        private Size m_ImageSize;
        /// <summary>
        /// Subtracted from the control size. Negative values draw the image larger than the
        /// control.
        /// </summary>
        private Size m_SizeDifference;
        private Image m_Image;
        private Image m_MouseHoverImage;
        private Image m_MousePressedImage;
        private bool m_MouseHovering;
        private bool m_MousePressed;

        #endregion

        #region Constructor.

        public ImageButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            BackColor = Color.Black;
            Size = new Size(20, 20);
            // The image size starts equal to the control size, so nothing is scaled until
            // properties change.
            m_ImageSize = new Size(20, 20);
        }

        #endregion

        #region Properties.

        public bool AutoScale
        {
            get { return m_AutoScale; }
            set
            {
                m_AutoScale = value;
                // Setting AutoScale recomputes the image size at once, even when it is being
                // turned off.
                UpdateImageSize();
            }
        }

        public Size SizeDifference
        {
            get { return m_SizeDifference; }
            set
            {
                m_SizeDifference = value;
                // Applied at once, whatever AutoScale is.
                UpdateImageSize();
            }
        }

        /// <summary>
        /// While AutoScale is true, a value set here is replaced on the next resize.
        /// </summary>
        public Size ImageSize
        {
            get { return m_ImageSize; }
            set
            {
                m_ImageSize = value;
                Invalidate();
            }
        }

        public Image Image
        {
            get { return m_Image; }
            set
            {
                m_Image = value;
                Invalidate();
            }
        }

        public Image MouseHoverImage
        {
            get { return m_MouseHoverImage; }
            set
            {
                m_MouseHoverImage = value;
                Invalidate();
            }
        }

        public Image MousePressedImage
        {
            get { return m_MousePressedImage; }
            set
            {
                m_MousePressedImage = value;
                Invalidate();
            }
        }

        #endregion

        #region Event.

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.Clear(BackColor);
            graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // Pressed wins over hovering, and each falls back to Image when its own image is null.
            // With Image also null, only the background is drawn.
            Image image = m_MousePressed && m_MousePressedImage != null ? m_MousePressedImage : m_MouseHovering && m_MouseHoverImage != null ? m_MouseHoverImage : m_Image;
            if (image != null)
                graph.DrawImage(image, new Rectangle((Width / 2) - (m_ImageSize.Width / 2), (Height / 2) - (m_ImageSize.Height / 2), m_ImageSize.Width, m_ImageSize.Height));
            base.OnPaint(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnBackColorChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A right or middle press clears the pressed flag instead of setting it.
            m_MousePressed = e.Button == MouseButtons.Left;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_MousePressed = false;
            Invalidate();
            // Releasing the button outside the bounds after a press raises nothing.
            if (e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location))
            {
                // Raised here by hand because StandardClick is off.
                OnClick(EventArgs.Empty);
                OnMouseClick(e);
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            m_MouseHovering = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            m_MouseHovering = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // With AutoScale off, the image keeps its set size when the control is resized.
            if (m_AutoScale)
                UpdateImageSize();
            base.OnSizeChanged(e);
        }

        #endregion

        #region Method.

        private void UpdateImageSize()
        {
            // A 44x44 button with a -2x-2 difference draws a 46x46 image, slightly past its edges.
            m_ImageSize = new Size(Size.Width - m_SizeDifference.Width, Size.Height - m_SizeDifference.Height);
            Invalidate();
        }

        #endregion
    }
}
