/*
 * Shows a certificate's domain, issuer and expiration date in a borderless popup with rounded
 * corners that closes on OK. The three-argument constructor fills the labels after Init has
 * rescaled the fonts, and it puts fixed English prefixes before the issuer and the date. The
 * parameterless constructor keeps the designer's sample text. Font scaling and region shaping work
 * as in AlertForm.
 */
using CaldeVan;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    public partial class CertificateForm : Popup
    {
        private int m_BorderRadius = 20;
        public CertificateForm()
        {
            InitializeComponent();
            Init();
        }

        public CertificateForm(string domain, string issuer, string expdate)
        {
            InitializeComponent();
            Init();
            LBL_domain.Text = domain;
            LBL_issuer.Text = "Issued by: " + issuer;
            LBL_expiration.Text = "Expiration Date: " + expdate;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        private void BTN_ok_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Init()
        {
            Font = new Font(Font.FontFamily, Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f));
            LBL_domain.Font = new Font(LBL_domain.Font.FontFamily, LBL_domain.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            LBL_issuer.Font = new Font(LBL_issuer.Font.FontFamily, LBL_issuer.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            LBL_expiration.Font = new Font(LBL_expiration.Font.FontFamily, LBL_expiration.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Regular);
            // OK stays bold after rescaling while the three labels are regular; at a scaling
            // factor of 125, 18pt becomes 14.4pt.
            BTN_ok.Font = new Font(BTN_ok.Font.FontFamily, BTN_ok.Font.Size / (CaldeVan.SystemUtility.GetScalingFactor() / 100f), FontStyle.Bold);
            Size = new Size(800, 500);
        }

        private Rectangle RealWindowRectangle()
        {
            Win32.RECT clientRect = new();
            Win32.GetWindowRect(Handle, ref clientRect);

            return new Rectangle(0, 0, (clientRect.right - clientRect.left), (clientRect.bottom - clientRect.top));
        }

        private void UpdateRegion()
        {
            if (WindowState != FormWindowState.Maximized)
            {
                // With m_BorderRadius 20 and the 800x500 size set by Init, the region is an
                // 800x500 rectangle whose corners are cut by 20x20 ellipses.
                IntPtr roundedRegion = Win32.CreateRoundRectRgn(0, 0, Width, Height, m_BorderRadius, m_BorderRadius);
                if (roundedRegion != IntPtr.Zero)
                {
                    Region = Region.FromHrgn(roundedRegion);
                    Win32.DeleteObject(roundedRegion);
                }
            }
            else
            {
                // When maximized, the region is a plain rectangle as large as the window's screen
                // bounds.
                Region = new Region(RealWindowRectangle());
            }
        }
    }
}
