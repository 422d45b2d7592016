/*
 * Draws a filled circle centered in the control and, only while the mouse is over it, a text glyph
 * rotated about the control's center, so the control works as a button. While AutoScale is on, the
 * circle follows the control size minus SizeDifference on every resize. Otherwise the circle can
 * be sized directly. Clicks are raised from OnMouseUp instead of the standard click handling. The
 * back color, enabled state and visible state are copied from the parent whenever these change on
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    public class CircleButton : Control
    {
        private bool m_AutoScale = true;
        private Color m_CircleColor = Color.White;
        /// <summary>
        /// This is the bounding box of the drawn ellipse; its width and height may differ, which
        /// gives an oval.
        /// </summary>
        private Size m_CircleSize;
        /// <summary>
        /// Subtracted from Size to get CircleSize: 5x5 on a 40x30 control gives a 35x25 ellipse.
        /// </summary>
        private Size m_SizeDifference;
        private Point m_TextOffset;
        private float m_RotationAngle;
        private bool m_MouseHovering;
        private StringFormat m_StringFormat;
        public bool AutoScale
        {
            get { return m_AutoScale; }
            set
            {
                m_AutoScale = value;
                // Setting this to either value recomputes CircleSize from Size minus
                // SizeDifference, replacing any CircleSize set earlier.
                UpdateCircleSize();
            }
        }
        public Color CircleColor
        {
            get { return m_CircleColor; }
            set
            {
                m_CircleColor = value;
                Invalidate();
            }
        }
        public Size CircleSize
        {
            get { return m_CircleSize; }
            // A value set here lasts only until the next resize while AutoScale is on.
            set
            {
                m_CircleSize = value;
                Invalidate();
            }
        }
        public Size SizeDifference
        {
            get { return m_SizeDifference; }
            set
            {
                m_SizeDifference = value;
                // Recomputes CircleSize even when AutoScale is off.
                UpdateCircleSize();
            }
        }
        public Point TextOffset
        {
            get { return m_TextOffset; }
            set
            {
                m_TextOffset = value;
                Invalidate();
            }
        }
        public float RotationAngle
        {
            get { return m_RotationAngle; }
            set
            {
                m_RotationAngle = value;
                Invalidate();
            }
        }
        public CircleButton()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Standard click handling is turned off, and OnMouseUp raises the click itself.
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            BackColor = Color.Black;
            Size = new(20, 20);
            Font = new Font("Marlett", 18, FontStyle.Regular);
            // This is assigned after Size, so it replaces the circle that the resize above
            // computed while SizeDifference was still zero.
            m_CircleSize = new(15, 15);
            m_SizeDifference = new(5, 5);
            m_StringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.Clear(BackColor);
            graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            graph.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            graph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (SolidBrush circleBrush = new(m_CircleColor))
            {
                // Centering uses integer division: on a 40x30 control with a 35x25 circle, the box
                // starts at 20 - 17 = 3 and 15 - 12 = 3.
                graph.FillEllipse(circleBrush, new Rectangle((Width / 2) - (m_CircleSize.Width / 2), (Height / 2) - (m_CircleSize.Height / 2), m_CircleSize.Width, m_CircleSize.Height));
            }
            if (m_MouseHovering)
            {
                using (SolidBrush textBrush = new(ForeColor))
                {
                    using (System.Drawing.Drawing2D.Matrix transform = new())
                    {
                        // The rotation pivots on the control's center, and TextOffset shifts the
                        // text's layout box before the rotation is applied to it.
                        transform.RotateAt(m_RotationAngle, new PointF(Width / 2f, Height / 2f));
                        graph.Transform = transform;
                        graph.DrawString(Text, Font, textBrush, new Rectangle(m_TextOffset.X, m_TextOffset.Y, Width, Height), m_StringFormat);
                        // Resetting the transform keeps base.OnPaint and any later drawing on this
                        // Graphics from being rotated.
                        graph.ResetTransform();
                    }
                }
            }
            base.OnPaint(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnForeColorChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            Invalidate();
            base.OnFontChanged(e);
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            // Each time the parent's back color changes, the parent's color replaces any BackColor
            // set on the button.
            BackColor = Parent.BackColor;
            base.OnParentBackColorChanged(e);
        }

        protected override void OnParentEnabledChanged(EventArgs e)
        {
            Enabled = Parent.Enabled;
            base.OnParentEnabledChanged(e);
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            Visible = Parent.Visible;
            base.OnParentVisibleChanged(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A press that is dragged off the control before release produces no click.
                if (ClientRectangle.Contains(e.Location))
                {
                    OnClick(EventArgs.Empty);
                    // OnClick fires before OnMouseClick, and each fires once per left-button
                    // release inside the bounds.
                    OnMouseClick(e);
                }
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
            // Without AutoScale, a resize keeps the current CircleSize.
            if (m_AutoScale)
            {
                UpdateCircleSize();
            }
            base.OnSizeChanged(e);
        }

        private void UpdateCircleSize()
        {
            m_CircleSize = new Size(Size.Width - m_SizeDifference.Width, Size.Height - m_SizeDifference.Height);
            Invalidate();
        }
    }
}
