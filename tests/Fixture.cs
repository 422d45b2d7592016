using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorlaTor.Tests
{
    /// <summary>
    /// The server stand-in on loopback and the stand-ins' folders, set before CaldeVan reads them.
    /// </summary>
    static class Fixture
    {
        public const string API = "http://127.0.0.1:18765/";
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "lorlator-tests-" + Process.GetCurrentProcess().Id);
        public static readonly string EventLog = Path.Combine(Folder, "events.log");
        static readonly LorlaTorServer.Server s_Server;

        static Fixture()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "wmi"));
            Directory.CreateDirectory(Path.Combine(Folder, "cards"));
            Environment.SetEnvironmentVariable("LORLATOR_API", API);
            Environment.SetEnvironmentVariable("LORLATOR_WMI", Path.Combine(Folder, "wmi"));
            Environment.SetEnvironmentVariable("LORLATOR_PCSC", Path.Combine(Folder, "cards"));
            Environment.SetEnvironmentVariable("USERPROFILE", Folder);
            Environment.SetEnvironmentVariable("HOME", Folder);
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            s_Server = new LorlaTorServer.Server(API, Path.Combine(stubs, "Server", "accounts.json"), EventLog);
            s_Server.Start();
            CaldeVan.ApplicationLanguage.Load("en");
        }

        public static string Wmi(string className)
        {
            string folder = Path.Combine(Folder, "wmi", className);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static async Task SignIn(string passcode = "123456")
        {
            Assert.True(await CaldeVan.User.SignIn(passcode));
        }

        public static string[] Events()
        {
            return File.Exists(EventLog) ? File.ReadAllLines(EventLog) : new string[0];
        }

        public static async Task Until(Func<bool> condition, int milliseconds = 15000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    throw new TimeoutException("The condition was not met in time.");
                await Task.Delay(20);
            }
        }

        /// <summary>
        /// Runs the body on its own STA thread with a WinForms message loop, as the program's UI
        /// thread; awaits inside it come back to that thread.
        /// </summary>
        public static void OnUiThread(Func<Task> body, int milliseconds = 60000)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                bool done = false;
                body().ContinueWith(t => { error = t.Exception?.InnerException; done = true; }, TaskScheduler.FromCurrentSynchronizationContext());
                Stopwatch watch = Stopwatch.StartNew();
                while (!done && watch.ElapsedMilliseconds < milliseconds)
                {
                    Application.DoEvents();
                    Thread.Sleep(5);
                }
                if (!done)
                    error = new TimeoutException("The UI test did not finish.");
                foreach (Form form in new System.Collections.Generic.List<Form>(Application.OpenForms.Cast()))
                    form.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw error;
        }

        static System.Collections.Generic.IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms)
                yield return form;
        }

        /// <summary>
        /// The open popup of a type, once it has been shown.
        /// </summary>
        public static async Task<T> Popup<T>() where T : Form
        {
            T popup = null;
            await Until(() => (popup = Application.OpenForms.Cast().OfType<T>().FirstOrDefault(f => f.Visible)) != null);
            return popup;
        }
    }
}
