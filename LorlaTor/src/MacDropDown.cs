/*
 * Draws a ComboBox itself. UserPaint makes OnPaint paint the closed box, and OwnerDrawFixed makes
 * the open list call OnDrawItem for each row. OnPaint clears to the parent's colour, fills a
 * rounded shape, then draws the arrow in a square at the right end and the current Text in the
 * space to its left. Every colour, font and radius property repaints the control when set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// An owner-drawn ComboBox: a rounded box in FillColor with the arrow glyph, and list items in
    /// the dropdown colours, the highlighted one in the highlight colours.
    /// </summary>
    public class MacDropDown : ComboBox
    {
        #region Member.

        private Color m_ArrowColor = Color.White;
        /// <summary>
        /// Used for the arrow glyph only; the text uses the control's Font.
        /// </summary>
        private Font m_ArrowFont = new Font("Marlett", 18F);
        private int m_BorderRadius = 20;
        private Color m_DropdownBackColor = Color.White;
        private Color m_DropdownForeColor = Color.Black;
        private Color m_FillColor = Color.White;
        /// <summary>
        /// Background of the row under the mouse or keyboard selection while the list is open.
        /// </summary>
        private Color m_HighlightBackColor = Color.FromArgb(171, 171, 171);
        private Color m_HighlightForeColor = Color.White;

        #endregion

        #region Constructor.

        public MacDropDown()
        {
            // Without UserPaint, OnPaint is not called for a ComboBox and the native box would be
            // shown instead.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        #endregion

        #region Properties.

        public Color ArrowColor
        {
            get { return m_ArrowColor; }
            set { m_ArrowColor = value; Invalidate(); }
        }

        public Font ArrowFont
        {
            get { return m_ArrowFont; }
            set { m_ArrowFont = value; Invalidate(); }
        }

        public int BorderRadius
        {
            get { return m_BorderRadius; }
            set { m_BorderRadius = value; Invalidate(); }
        }

        public Color DropdownBackColor
        {
            get { return m_DropdownBackColor; }
            set { m_DropdownBackColor = value; Invalidate(); }
        }

        public Color DropdownForeColor
        {
            get { return m_DropdownForeColor; }
            set { m_DropdownForeColor = value; Invalidate(); }
        }

        public Color FillColor
        {
            get { return m_FillColor; }
            set { m_FillColor = value; Invalidate(); }
        }

        public Color HighlightBackColor
        {
            get { return m_HighlightBackColor; }
            set { m_HighlightBackColor = value; Invalidate(); }
        }

        public Color HighlightForeColor
        {
            get { return m_HighlightForeColor; }
            set { m_HighlightForeColor = value; Invalidate(); }
        }

        #endregion

        #region Event.

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.Clear(Parent?.BackColor ?? BackColor);
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            // The radius is capped at Height - 1: in a 32-high box, a BorderRadius of 40 becomes
            // 31.
            using (GraphicsPath path = GraphicsUtility.RoundRectangle(new Rectangle(0, 0, Width - 1, Height - 1), Math.Min(m_BorderRadius, Height - 1)))
            using (SolidBrush fillBrush = new SolidBrush(m_FillColor))
            using (SolidBrush textBrush = new SolidBrush(ForeColor))
            using (SolidBrush arrowBrush = new SolidBrush(m_ArrowColor))
            {
                graph.FillPath(fillBrush, path);
                // The arrow area is a square as wide as the box is high. In a 584x32 box it covers
                // x 552 to 584.
                Rectangle arrow = new Rectangle(Width - Height, 0, Height, Height);
                StringFormat centred = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                // "u" is Marlett's downward triangle.
                graph.DrawString("u", m_ArrowFont, arrowBrush, arrow, centred);
                // The text starts half a radius in and ends where the arrow square begins. With
                // radius 20 in a 584x32 box, it spans x 10 to 552.
                graph.DrawString(Text, Font, textBrush, new Rectangle(m_BorderRadius / 2, 0, Width - Height - m_BorderRadius / 2, Height), new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap });
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // A negative index means there is no item to draw, such as in an empty list, so
            // nothing is painted.
            if (e.Index < 0)
                return;

            // Selected marks the row under the mouse or keyboard cursor in the open list.
            bool highlighted = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            using (SolidBrush backBrush = new SolidBrush(highlighted ? m_HighlightBackColor : m_DropdownBackColor))
            using (SolidBrush textBrush = new SolidBrush(highlighted ? m_HighlightForeColor : m_DropdownForeColor))
            {
                e.Graphics.FillRectangle(backBrush, e.Bounds);
                e.Graphics.DrawString(GetItemText(Items[e.Index]), Font, textBrush, e.Bounds, new StringFormat { LineAlignment = StringAlignment.Center });
            }
        }

        #endregion
    }
}
