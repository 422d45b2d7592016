/*
 * Shows a form as a popup centred over a half-opaque, borderless overlay that covers its parent,
 * inset 8 pixels on each side. Parent size and location changes re-fit the overlay, and each move
 * of the overlay re-centres the popup on it, so the pair track the parent together. Closing the
 * popup closes and disposes the overlay, whose Disposed handler unhooks the parent handlers.
 * LoadingForm is such a popup with rounded corners and fonts divided by the system scaling factor.
 */
using CaldeVan;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LorlaTor
{
    public class Popup : Form
    {
        /// <summary>
        /// Overlay created by ShowPopup; OnClosing relies on it being set, so the popup is expected
        /// to be shown through one of the ShowPopup overloads.
        /// </summary>
        private Form m_FadedForm;

        public Popup()
        {
            // The form sees key presses before its child controls, so Return closes the popup
            // whichever control has focus.
            this.KeyPreview = true;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Detaching first keeps the overlay's close and dispose from acting on this popup
            // while it is already closing.
            m_FadedForm.RemoveOwnedForm(this);
            m_FadedForm.Close();
            m_FadedForm.Dispose();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Marking the key handled and suppressed stops Return from also reaching the focused
            // control.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;

                this.Close();
            }
        }

        public void ShowPopup(Form parent)
        {
            // Each call attaches a pair of handlers to the parent, which are removed when the
            // overlay is disposed as this popup closes.
            EventHandler sizeChanged = new EventHandler((s, e) =>
            {
                if (m_FadedForm != null && m_FadedForm.Visible)
                {
                    m_FadedForm.Size = new Size(parent.Width - 16, parent.Height - 16);

                    foreach (var form in m_FadedForm.OwnedForms)
                    {
                        // Centres each owned form on the overlay, e.g. overlay 784x584 at (108,58)
                        // and a 300x250 form gives (108+392-150, 58+292-125) = (350,225).
                        form.Location = new Point((m_FadedForm.Location.X + (m_FadedForm.Width / 2)) - (form.Width / 2),
                                                 (m_FadedForm.Location.Y + (m_FadedForm.Height / 2)) - (form.Height / 2));
                    }
                }
            });
            parent.SizeChanged += sizeChanged;

            EventHandler locationChanged = new EventHandler((s, e) =>
            {
                if (m_FadedForm != null && m_FadedForm.Visible)
                {
                    m_FadedForm.Location = new Point(parent.Location.X + 8, parent.Location.Y + 8);
                }
            });
            parent.LocationChanged += locationChanged;

            m_FadedForm = new Form();
            m_FadedForm.BackColor = Color.Black;
            m_FadedForm.FormBorderStyle = FormBorderStyle.None;
            m_FadedForm.Opacity = .5;
            m_FadedForm.ShowInTaskbar = false;
            // The overlay is 16 pixels smaller than the parent, matching the 8-pixel offset set
            // below, e.g. an 800x600 parent at (100,50) gives a 784x584 overlay at (108,58).
            m_FadedForm.Size = new Size(parent.Width - 16, parent.Height - 16);
            m_FadedForm.Disposed += (s, e) =>
            {
                parent.SizeChanged -= sizeChanged;
                parent.LocationChanged -= locationChanged;
            };
            m_FadedForm.LocationChanged += new EventHandler((s, arg) =>
            {
                // Any move of the overlay, including the initial placement below, re-centres this
                // popup on it.
                this.Location = new Point((m_FadedForm.Location.X + (m_FadedForm.Width / 2)) - (Width / 2),
                                         (m_FadedForm.Location.Y + (m_FadedForm.Height / 2)) - (Height / 2));
            });

            m_FadedForm.MouseDown += new MouseEventHandler((s,e) =>
            {
                // Clicking the dimmed area dismisses the popup, which in turn disposes the
                // overlay.
                Close();
            });
                
            m_FadedForm.Show(parent);

            // Placed after Show so the final position applies to the shown overlay and its
            // LocationChanged handler centres the popup.
            m_FadedForm.Location = new Point(parent.Location.X + 8, parent.Location.Y + 8);

            // Modal over the overlay, so this call blocks until the popup closes.
            this.ShowDialog(m_FadedForm);
        }

        /// <summary>
        /// Same overlay set-up as the first overload, but with a chosen overlay colour and an
        /// optional non-modal mode.
        /// </summary>
        public Task ShowPopup(Form parent, Color back, bool isDialog = false)
        {
            EventHandler sizeChanged = new EventHandler((s, e) =>
            {
                if (m_FadedForm != null && m_FadedForm.Visible)
                {
                    m_FadedForm.Size = new Size(parent.Width - 16, parent.Height - 16);

                    foreach (var form in m_FadedForm.OwnedForms)
                    {
                        form.Location = new Point((m_FadedForm.Location.X + (m_FadedForm.Width / 2)) - (form.Width / 2),
                                                 (m_FadedForm.Location.Y + (m_FadedForm.Height / 2)) - (form.Height / 2));
                    }
                }
            });
            parent.SizeChanged += sizeChanged;

            EventHandler locationChanged = new EventHandler((s, e) =>
            {
                if (m_FadedForm != null && m_FadedForm.Visible)
                {
                    m_FadedForm.Location = new Point(parent.Location.X + 8, parent.Location.Y + 8);
                }
            });
            parent.LocationChanged += locationChanged;

            m_FadedForm = new Form();
            m_FadedForm.BackColor = back;
            m_FadedForm.FormBorderStyle = FormBorderStyle.None;
            m_FadedForm.Opacity = .5;
            m_FadedForm.ShowInTaskbar = false;
            m_FadedForm.Size = new Size(parent.Width - 16, parent.Height - 16);
            m_FadedForm.Disposed += (s, e) =>
            {
                parent.SizeChanged -= sizeChanged;
                parent.LocationChanged -= locationChanged;
            };
            m_FadedForm.LocationChanged += new EventHandler((s, arg) =>
            {
                this.Location = new Point((m_FadedForm.Location.X + (m_FadedForm.Width / 2)) - (Width / 2),
                                         (m_FadedForm.Location.Y + (m_FadedForm.Height / 2)) - (Height / 2));
            });

            // Unlike the first overload, clicks on the overlay here do not close the popup.
            m_FadedForm.MouseDown += new MouseEventHandler((s, e) =>
            {
            });

            m_FadedForm.Show(parent);

            m_FadedForm.Location = new Point(parent.Location.X + 8, parent.Location.Y + 8);

            if (isDialog)
            {
                this.ShowDialog(m_FadedForm);
                
                // ShowDialog has already returned after the popup closed, so the task is complete.
                return Task.CompletedTask;
            }
            else
            {
                this.Show(m_FadedForm);

                // Shown non-modally; the returned 200 ms delay lets a caller await a short pause
                // after showing.
                return Task.Delay(200);
            }
        }
    }

    public partial class LoadingForm : Popup
    {
        /// <summary>
        /// Corner ellipse size passed for both width and height to the rounded-region call.
        /// </summary>
        private int m_BorderRadius = 15;

        public LoadingForm()
        {
            this.InitializeComponent();

            Init();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The region is rebuilt on every resize so its shape follows the new size.
            UpdateRegion();
        }

        private void Init()
        {
            // Divides by the scaling percentage, e.g. a factor of 150 turns a 14pt font into about
            // 9.33pt.
            this.Font = new Font(this.Font.FontFamily, this.Font.Size / (SystemUtility.GetScalingFactor() / 100.00f));

            this.LBL_message.Font = new Font(this.LBL_message.Font.FontFamily, this.LBL_message.Font.Size / (SystemUtility.GetScalingFactor() / 100.00f), this.LBL_message.Font.Style);

            // Restores the designed 300x250 size after the font changes, which under font-based
            // auto-scaling can resize the form.
            this.Size = new Size(300, 250);
        }

        private System.Drawing.Rectangle RealWindowRectangle()
        {
            Win32.RECT r = new Win32.RECT();
            Win32.GetWindowRect(this.Handle, ref r);
            // Only the width and height are kept; the rectangle starts at (0,0) because a Region
            // is in window coordinates.
            return new System.Drawing.Rectangle(0, 0, r.right - r.left, r.bottom - r.top);
        }

        private void UpdateRegion()
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                // Rounded corners apply only when not maximized; a maximized window gets a plain
                // rectangle below.
                IntPtr r = Win32.CreateRoundRectRgn(0, 0, this.Width, this.Height, this.m_BorderRadius, this.m_BorderRadius);
                if (r != IntPtr.Zero)
                {
                    this.Region = System.Drawing.Region.FromHrgn(r);
                    // The GDI handle is freed once the Region has been built from it.
                    Win32.DeleteObject(r);
                }
            }
            else
            {
                this.Region = new Region(RealWindowRectangle());
            }
        }
    }
}
