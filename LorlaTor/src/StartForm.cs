using CaldeVan;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// The sign-in window: a passcode opens the session, and the companion app's QR codes are
    /// shown below.
    /// </summary>
    public partial class StartForm : MacForm
    {
        private bool m_UserSuccessfullyAuthenticated;

        /// <summary>
        /// Set only when the server accepted the passcode; any other close leaves it false.
        /// </summary>
        public bool UserSuccessfullyAuthenticated
        {
            get { return m_UserSuccessfullyAuthenticated; }
        }

        public StartForm()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            // As in AlertForm.Init, fonts are divided by the scaling factor as a fraction.
            TXTB_passcode.Font = new Font(TXTB_passcode.Font.FontFamily, TXTB_passcode.Font.Size / (SystemUtility.GetScalingFactor() / 100f));
            BTN_signin.Font = new Font(BTN_signin.Font.FontFamily, BTN_signin.Font.Size / (SystemUtility.GetScalingFactor() / 100f), FontStyle.Bold);
            LBL_companion.Font = new Font(LBL_companion.Font.FontFamily, LBL_companion.Font.Size / (SystemUtility.GetScalingFactor() / 100f));
            PNL_control.MouseDown += PNL_control_MouseDown;
        }

        private void PNL_control_MouseDown(object sender, MouseEventArgs e)
        {
            Win32.ReleaseCapture();
            Win32.SendMessage(this.Handle, 274u, 61458u, 0u);
        }

        private void BTN_signin_Click(object sender, EventArgs e)
        {
            SignIn();
        }

        private void TXTB_passcode_EnterKeyPressed(object sender, EventArgs e)
        {
            SignIn();
        }

        /// <summary>
        /// An empty passcode is not sent. A refused one, or a server that does not answer, leaves
        /// the form open with an alert.
        /// </summary>
        private async void SignIn()
        {
            if (string.IsNullOrEmpty(TXTB_passcode.Text))
            {
                new AlertForm(ApplicationLanguage.GetValue("emptyPasscode"), true).ShowPopup(this);
                return;
            }

            LoadingForm loading = new LoadingForm();
            await loading.ShowPopup(this, Color.Black);

            string error = "wrongPasscode";
            try
            {
                m_UserSuccessfullyAuthenticated = await User.SignIn(TXTB_passcode.Text);
            }
            catch (Exception)
            {
                error = "serverNotAnswering";
            }
            loading.Close();

            if (m_UserSuccessfullyAuthenticated)
                Close();
            else
                new AlertForm(ApplicationLanguage.GetValue(error), true).ShowPopup(this);
        }
    }
}
