/*
 * Sets the language, DPI awareness and visual styles once, then alternates a StartForm and a
 * MainForm. A failed authentication ends the loop, and a MainForm closed with Lock set sends the
 * user back to a new StartForm.
 */
using System;
using System.Windows.Forms;

using CaldeVan;

using Great.EmvTags;
using PCSC.Iso7816;

namespace LorlaTor
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ApplicationLanguage.Load(SystemUtility.GetSystemLanguage);

            if (Environment.OSVersion.Version.Major >= 6)
                Win32.SetProcessDPIAware();

            Application.EnableVisualStyles();
            // This must run before the first window is created, because WinForms throws once one
            // exists.
            Application.SetCompatibleTextRenderingDefault(false);

            MainForm mainForm;
            do
            {
                StartForm startForm = new StartForm();
                Application.Run(startForm);
                if (!startForm.UserSuccessfullyAuthenticated)
                {
                    break;
                }
                mainForm = new MainForm();
                Application.Run(mainForm);
            } while (mainForm.Lock);
        }
    }
}
