/*
 * Shows a borderless, rounded popup with a message and either one Close button or an OK/Cancel
 * pair, for plain messages and for WebView2 script dialogs. Every constructor runs
 * InitializeComponent and then Init before setting any text. OnLoad picks the button set, OK
 * accepts the stored script dialog if there is one, and each resize reshapes the window region.
 */
using Microsoft.Web.WebView2.Core;
using CaldeVan;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    public partial class AlertForm : Popup
    {
        /// <summary>
        /// Set only by the script-dialog constructor and null otherwise, so for plain messages OK
        /// just closes.
        /// </summary>
        private CoreWebView2ScriptDialogOpeningEventArgs? m_Alert;
        private bool m_CloseOnly;
        private int m_BorderRadius = 20;
        public AlertForm()
        {
            InitializeComponent();
            Init();
        }

        public AlertForm(string message)
        {
            InitializeComponent();
            Init();
            LBL_message.Text = message;
        }

        public AlertForm(string message, bool closeonly)
        {
            InitializeComponent();
            Init();
            LBL_message.Text = message;
            m_CloseOnly = closeonly;
        }

        public AlertForm(string message, bool closeonly, string okbuttontext)
        {
            InitializeComponent();
            Init();
            LBL_message.Text = message;
            m_CloseOnly = closeonly;
            BTN_ok.Text = okbuttontext;
        }

        public AlertForm(ref CoreWebView2ScriptDialogOpeningEventArgs alert)
        {
            InitializeComponent();
            Init();
            m_Alert = alert;
            LBL_message.Text = alert.Message;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A script dialog of kind Alert only needs acknowledging, so it gets the same single
            // Close button as closeonly; other dialog kinds and plain messages keep OK and Cancel.
            if (m_CloseOnly || (m_Alert is not null && m_Alert.Kind == CoreWebView2ScriptDialogKind.Alert))
            {
                BTN_ok.Enabled = BTN_ok.Visible = false;
                BTN_cancel.Enabled = BTN_cancel.Visible = false;
            }
            else
            {
                BTN_close.Enabled = BTN_close.Visible = false;
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        private void BTN_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void BTN_ok_Click(object sender, EventArgs e)
        {
            if (m_Alert is not null)
            {
                // Cancel and Close never call Accept, so WebView2 treats the dialog as dismissed.
                m_Alert.Accept();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void BTN_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Init()
        {
            // Sizes are divided by the scaling percentage over 100, so at 150 the designer's 18pt
            // becomes 18 / 1.5 = 12pt.
            Font = new Font(Font.FontFamily, Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f));
            LBL_message.Font = new Font(LBL_message.Font.FontFamily, LBL_message.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Bold);
            BTN_close.Font = new Font(BTN_close.Font.FontFamily, BTN_close.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            BTN_ok.Font = new Font(BTN_ok.Font.FontFamily, BTN_ok.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            BTN_cancel.Font = new Font(BTN_cancel.Font.FontFamily, BTN_cancel.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            // Any size change here raises OnSizeChanged, which builds the first rounded region.
            Size = new Size(550, 400);
        }

        private Rectangle RealWindowRectangle()
        {
            Win32.RECT clientRect = new();
            Win32.GetWindowRect(Handle, ref clientRect);

            // A Region uses window coordinates, so only the width and height of the screen
            // rectangle are kept.
            return new Rectangle(0, 0, (clientRect.right - clientRect.left), (clientRect.bottom - clientRect.top));
        }

        private void UpdateRegion()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                IntPtr roundedRegion = Win32.CreateRoundRectRgn(0, 0, Width, Height, m_BorderRadius, m_BorderRadius);
                if (roundedRegion != IntPtr.Zero)
                {
                    Region = Region.FromHrgn(roundedRegion);
                    // Deleting the handle once Region is built from it stops repeated resizes from
                    // piling up GDI regions.
                    Win32.DeleteObject(roundedRegion);
                }
            }
            else
            {
                // A maximized window gets a plain rectangle without rounded corners.
                Region = new Region(RealWindowRectangle());
            }
        }
    }
}
