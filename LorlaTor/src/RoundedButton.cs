/*
 * Paints a custom button: each repaint clears to BackColor, fills a rounded path in one of two
 * colours and draws the text centred over the whole client area. Mouse enter and leave toggle a
 * hover flag that OnPaint reads to choose the fill. Every property setter and every text change
 * calls Invalidate, so a new value shows on the next paint. The corner shape comes from
 * GraphicsUtility.RoundRectangle, given the Radius value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// A button drawn as a rounded rectangle in FillColor, HoverFillColor under the mouse, with
    /// its text centred in ForeColor.
    /// </summary>
    public class RoundedButton : Control
    {
        #region Member.

        private Color m_FillColor = Color.FromArgb(49, 118, 221);
        private Color m_HoverFillColor = Color.Silver;
        private int m_Radius = 20;
        /// <summary>
        /// Set only by OnMouseEnter and OnMouseLeave; OnPaint fills with HoverFillColor while it is
        /// true and with FillColor otherwise.
        /// </summary>
        private bool m_MouseHovering;
        private StringFormat m_StringFormat;

        #endregion

        #region Constructor.

        public RoundedButton()
        {
            // Opaque: OnPaint clears with BackColor, so the corners take the parent's colour.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Built once and reused on every paint to centre the text both horizontally and
            // vertically.
            m_StringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
        }

        #endregion

        #region Properties.

        public Color FillColor
        {
            get { return m_FillColor; }
            set
            {
                m_FillColor = value;
                Invalidate();
            }
        }

        public Color HoverFillColor
        {
            get { return m_HoverFillColor; }
            set
            {
                m_HoverFillColor = value;
                Invalidate();
            }
        }

        public int Radius
        {
            get { return m_Radius; }
            set
            {
                m_Radius = value;
                Invalidate();
            }
        }

        #endregion

        #region Event.

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.Clear(BackColor);
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            // The path is one pixel smaller than the control, so its right and bottom edges land
            // on the last pixel column and row rather than past them; a 600 by 64 button gives the
            // rectangle 0,0,599,63.
            using (GraphicsPath path = GraphicsUtility.RoundRectangle(new Rectangle(0, 0, Width - 1, Height - 1), m_Radius))
            using (SolidBrush fillBrush = new SolidBrush(m_MouseHovering ? m_HoverFillColor : m_FillColor))
            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            {
                graph.FillPath(fillBrush, path);
                graph.DrawString(Text, Font, textBrush, ClientRectangle, m_StringFormat);
            }
            base.OnPaint(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // OnPaint reads the flag, so Invalidate is needed; without it the fill would change
            // only at some later, unrelated repaint.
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

        #endregion
    }
}
