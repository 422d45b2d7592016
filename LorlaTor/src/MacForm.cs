using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// The program's window style: borderless with rounded corners, and three circle buttons at
    /// the top right that close, minimise and maximise or restore the window.
    /// </summary>
    public class MacForm : Form
    {
        private CircleButton BTN_close;
        private CircleButton BTN_minimize;
        private CircleButton BTN_maximize;
        private FormWindowState m_WindowState = FormWindowState.Normal;
        private int m_BorderRadius = 20;

        public MacForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            // The top 80 pixels are the title area, where the window is dragged from and these
            // buttons sit: docked content starts below it.
            Padding = new Padding(0, 80, 0, 0);

            // Marlett glyphs: "r" close, "0" minimise, "1" maximise and "2" restore.
            BTN_close = CreateButton("r", Color.FromArgb(255, 95, 87));
            BTN_minimize = CreateButton("0", Color.FromArgb(254, 188, 46));
            BTN_maximize = CreateButton("1", Color.FromArgb(40, 200, 64));

            BTN_close.Click += (s, e) => Close();
            BTN_minimize.Click += (s, e) => WindowState = FormWindowState.Minimized;
            BTN_maximize.Click += (s, e) => WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The derived form's controls were added after these, so the buttons are brought in
            // front of them once all exist.
            BTN_close.BringToFront();
            BTN_minimize.BringToFront();
            BTN_maximize.BringToFront();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Placed here rather than anchored, since the derived form sets its size after these
            // buttons exist.
            BTN_close.Location = new Point(ClientSize.Width - 56, 6);
            BTN_minimize.Location = new Point(ClientSize.Width - 37, 6);
            BTN_maximize.Location = new Point(ClientSize.Width - 18, 6);

            if (WindowState != m_WindowState)
            {
                m_WindowState = WindowState;
                BTN_maximize.Text = WindowState == FormWindowState.Maximized ? "2" : "1";
                OnWindowStateChanged();
            }
            UpdateRegion();
        }

        /// <summary>
        /// Called whenever WindowState changes.
        /// </summary>
        protected virtual void OnWindowStateChanged()
        {
        }

        private CircleButton CreateButton(string glyph, Color color)
        {
            // Three 16x16 buttons 3 pixels apart fill the 56 pixels at the right of the top edge.
            CircleButton button = new CircleButton();
            button.Size = new Size(16, 16);
            button.SizeDifference = new Size(2, 2);
            button.CircleColor = color;
            button.ForeColor = Color.FromArgb(77, 0, 0);
            button.Font = new Font("Marlett", 7F);
            button.Text = glyph;
            Controls.Add(button);
            return button;
        }

        private void UpdateRegion()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                IntPtr roundedRegion = Win32.CreateRoundRectRgn(0, 0, Width, Height, m_BorderRadius, m_BorderRadius);
                if (roundedRegion != IntPtr.Zero)
                {
                    Region = Region.FromHrgn(roundedRegion);
                    // FromHrgn copies the region, so the GDI handle is freed at once.
                    Win32.DeleteObject(roundedRegion);
                }
            }
            else
            {
                // Maximised, the window keeps square corners over its whole size.
                Region = null;
            }
        }
    }
}
