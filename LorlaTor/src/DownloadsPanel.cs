/*
 * Shows downloads in a custom-painted panel. AddDownload inserts a DownloadEntry at index 0 and
 * hands it back. The caller then updates its State, and the entry's link back to the panel makes
 * each change repaint. OnPaint draws a title, then one row per entry until the height runs out,
 * and OnMouseUp removes the entry whose cancel icon was clicked. Painting and hit testing share
 * CancelRectangle, so the icon drawn and the area clicked always match.
 */
using CaldeVan;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// Only Failed is painted in a different colour; Running and Done differ only in their text.
    /// </summary>
    public enum DownloadState
    {
        Running,
        Done,
        Failed
    }

    /// <summary>
    /// One file in the downloads panel; setting its State repaints the panel.
    /// </summary>
    public class DownloadEntry
    {
        private DownloadState m_State;

        /// <summary>
        /// Set by AddDownload. While it is null, State changes repaint nothing.
        /// </summary>
        internal DownloadsPanel Panel { get; set; }

        public string FileName { get; internal set; }

        public DownloadState State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                Panel?.Invalidate();
            }
        }
    }

    /// <summary>
    /// A rounded white panel listing the downloads of every tab, newest first: the file icon, the
    /// name and state, and the cancel icon that takes the entry off the list.
    /// </summary>
    public class DownloadsPanel : Control
    {
        #region Member.

        /// <summary>
        /// Row i starts at TITLE_HEIGHT + i * ROW_HEIGHT, so the third row (i = 2) begins at y =
        /// 178.
        /// </summary>
        private const int ROW_HEIGHT = 64;
        private const int TITLE_HEIGHT = 50;

        private List<DownloadEntry> m_Downloads = new List<DownloadEntry>();
        private int m_Radius = 30;
        /// <summary>
        /// Shared by every DrawString, so a long name ends in an ellipsis on one line instead of
        /// running into the next row.
        /// </summary>
        private StringFormat m_StringFormat = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap };

        #endregion

        #region Constructor.

        public DownloadsPanel()
        {
            // The control is opaque and repaints fully. OnPaint clears to the parent's colour
            // first, so the corners outside the rounded shape blend in.
            SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Size = new Size(420, 360);
            // The size is divided by the scaling factor over 100: at 125, 10 / 1.25 gives 8
            // points.
            Font = new Font("Verdana", 10F / (SystemUtility.GetScalingFactor() / 100f));
        }

        #endregion

        #region Properties.

        public IReadOnlyList<DownloadEntry> Downloads
        {
            get { return m_Downloads; }
        }

        #endregion

        #region Method.

        /// <summary>
        /// Puts a running download at the top of the list.
        /// </summary>
        public DownloadEntry AddDownload(string fileName)
        {
            DownloadEntry entry = new DownloadEntry { FileName = fileName, Panel = this };
            // Newest first: index 0 is the top row, and every older row moves down one.
            m_Downloads.Insert(0, entry);
            Invalidate();
            return entry;
        }

        private Rectangle CancelRectangle(int row)
        {
            // A 28-pixel square 50 pixels from the right edge and 18 below the row top. In a
            // 420-wide panel, row 0's icon spans x 370 to 398 and y 68 to 96.
            return new Rectangle(Width - 50, TITLE_HEIGHT + row * ROW_HEIGHT + 18, 28, 28);
        }

        #endregion

        #region Event.

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            graph.Clear(Parent?.BackColor ?? BackColor);
            graph.SmoothingMode = SmoothingMode.AntiAlias;

            using (GraphicsPath path = GraphicsUtility.RoundRectangle(new Rectangle(0, 0, Width - 1, Height - 1), m_Radius))
                graph.FillPath(Brushes.White, path);

            using (Font bold = new Font(Font, FontStyle.Bold))
                graph.DrawString(ApplicationLanguage.GetValue("downloads"), bold, Brushes.Black, new Rectangle(20, 15, Width - 40, TITLE_HEIGHT - 15), m_StringFormat);

            // Rows stop once their top reaches the bottom edge, so entries past the visible height
            // stay in the list but are not drawn.
            for (int i = 0; i < m_Downloads.Count && TITLE_HEIGHT + i * ROW_HEIGHT < Height; i++)
            {
                int y = TITLE_HEIGHT + i * ROW_HEIGHT;
                DownloadEntry entry = m_Downloads[i];
                string state = ApplicationLanguage.GetValue(entry.State == DownloadState.Running ? "downloadRunning" : entry.State == DownloadState.Done ? "downloadDone" : "downloadFailed");

                graph.DrawImage(Properties.Resources.icons8_file_96px, new Rectangle(15, y + 12, 40, 40));
                graph.DrawString(entry.FileName, Font, Brushes.Black, new Rectangle(65, y + 10, Width - 125, 22), m_StringFormat);
                graph.DrawString(state, Font, entry.State == DownloadState.Failed ? Brushes.Firebrick : Brushes.Gray, new Rectangle(65, y + 34, Width - 125, 22), m_StringFormat);
                graph.DrawImage(Properties.Resources.icons8_cancel_96px, CancelRectangle(i));
            }
            base.OnPaint(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only a left click on a cancel icon removes an entry. The entry the caller holds
            // still points here, so later State changes still repaint this panel.
            for (int i = 0; i < m_Downloads.Count; i++)
            {
                if (e.Button == MouseButtons.Left && CancelRectangle(i).Contains(e.Location))
                {
                    m_Downloads.RemoveAt(i);
                    Invalidate();
                    break;
                }
            }
            base.OnMouseUp(e);
        }

        #endregion
    }
}
