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
            if (!File.Exists(EventLog))
                return new string[0];
            // The server stand-in appends to the log meanwhile; a reader that shares no writing would refuse its append.
            using (StreamReader reader = new StreamReader(new FileStream(EventLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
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

        static Form s_Host;
        static Exception s_UiError;

        /// <summary>
        /// Runs the body on the one UI thread of the tests (Mono's WinForms has one), with its
        /// message loop, as the program's UI thread; awaits inside it come back to that thread.
        /// </summary>
        public static void OnUiThread(Func<Task> body, int milliseconds = 60000)
        {
            if (s_Host == null)
            {
                Exception startError = null;
                ManualResetEventSlim ready = new ManualResetEventSlim();
                Thread thread = new Thread(() =>
                {
                    try
                    {
                        s_Host = new Form { ShowInTaskbar = false, Size = new System.Drawing.Size(10, 10) };
                        s_Host.Load += (s, e) => ready.Set();
                        // An exception in the program's message loop fails the test that runs.
                        Application.ThreadException += (s, e) => s_UiError = e.Exception;
                        Application.Run(s_Host);
                    }
                    catch (Exception e)
                    {
                        // Such as Mono's "Could not open display": the waiting test throws it.
                        startError = e;
                        ready.Set();
                    }
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                if (!ready.Wait(milliseconds))
                    throw new TimeoutException("The UI thread did not start.");
                if (startError != null)
                    throw startError;
            }

            Exception error = null;
            s_UiError = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            s_Host.BeginInvoke(new Action(() => body().ContinueWith(t =>
            {
                error = t.Exception?.InnerException;
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != s_Host).ToList())
                    form.Dispose();
                done.Set();
            }, TaskScheduler.FromCurrentSynchronizationContext())));
            if (!done.Wait(milliseconds))
                throw new TimeoutException("The UI test did not finish.");
            if ((error ?? s_UiError) != null)
                throw error ?? s_UiError;
        }

        /// <summary>
        /// The open popup of a type, once it has been shown.
        /// </summary>
        public static async Task<T> Popup<T>() where T : Form
        {
            T popup = null;
            await Until(() => (popup = Application.OpenForms.Cast<Form>().OfType<T>().FirstOrDefault(f => f.Visible)) != null);
            return popup;
        }
    }
}
