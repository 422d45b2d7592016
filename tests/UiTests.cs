/*
 * Shared UI helpers for the window tests, plus tests of the tab header, title truncation and
 * sign-in. Field reads private fields by name, Click posts a control's OnClick to the message
 * loop, and CloseAlert waits for the next AlertForm, returns its message and closes it;
 * MainFormTests imports these statically. Each test runs through Fixture.OnUiThread, which takes
 * an async lambda, so tests with nothing to await end on Task.CompletedTask.
 */
using CaldeVan;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace LorlaTor.Tests
{
    public class UiTests
    {
        /// <summary>
        /// A bare tab body whose CanClose can be set, so a refused close can be tried without a
        /// browser tab.
        /// </summary>
        class Content : Control, ITabContent
        {
            public bool CanClose { get; set; } = true;
        }

        internal static T Field<T>(object owner, string name)
        {
            // GetField with NonPublic only finds private fields declared on the type itself, so
            // the loop walks up the base types; a name found on none of them throws
            // MissingFieldException.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(name);
        }

        /// <summary>
        /// A click as the control raises it for a left-button release inside it, posted as the
        /// mouse's message is, so that a modal popup it opens does not block the test.
        /// </summary>
        internal static async Task Click(Control control)
        {
            control.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty })));
            // Awaiting the delay hands the UI thread back to its message loop, where the posted
            // click runs; results that take longer are still awaited with Fixture.Until.
            await Task.Delay(100);
        }

        internal static async Task<string> CloseAlert()
        {
            AlertForm alert = await Fixture.Popup<AlertForm>();
            string message = Field<Label>(alert, "LBL_message").Text;
            alert.Close();
            // Waiting until the alert is hidden keeps a later CloseAlert from finding this same
            // form again.
            await Fixture.Until(() => !alert.Visible);
            return message;
        }

        [Fact]
        public void ClosingATabActivatesItsNeighbourAndATabThatMayNotCloseStays()
        {
            Fixture.OnUiThread(async () =>
            {
                Form form = new Form();
                TabHeader header = new TabHeader { Size = new Size(600, 40) };
                form.Controls.Add(header);
                form.Show();
                // The third tab refuses to close.
                Content[] contents = { new Content(), new Content(), new Content { CanClose = false } };
                TabPage[] tabs = contents.Select((c, i) => header.AddTab("Tab " + i, c)).ToArray();

                // Closing the active middle tab activates its left neighbour, closing that first
                // tab activates the only one left, tabs[2], which then refuses to close; an index
                // past the end leaves the active tab unchanged.
                header.SelectTab(1);
                header.CloseTab(tabs[1]);
                Assert.Same(tabs[0], header.ActiveTab);
                header.CloseTab(tabs[0]);
                Assert.Same(tabs[2], header.ActiveTab);
                header.CloseTab(tabs[2]);
                Assert.Equal(1, header.TabCount);
                header.SelectTab(5);
                Assert.Same(tabs[2], header.ActiveTab);
                await Task.CompletedTask;
            });
        }

        /// <summary>
        /// The windows on the display, as the X server counts them.
        /// </summary>
        static int XWindows()
        {
            Process tree = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { RedirectStandardOutput = true, UseShellExecute = false });
            // xwininfo's tree prints each window on a line starting with its hex id, so counting
            // those lines counts the windows.
            int count = tree.StandardOutput.ReadToEnd().Split('\n').Count(line => line.TrimStart().StartsWith("0x"));
            tree.WaitForExit();
            return count;
        }

        [Fact]
        public void TruncateKeepsTextThatFitsAndEndsLongerTextInAnEllipsis()
        {
            Font font = new Font("Verdana", 10F);
            // On the UI thread, where tabs measure their titles, so that no other window comes or
            // goes meanwhile.
            Fixture.OnUiThread(async () =>
            {
                Assert.Equal("Tab", "Tab".Truncate(font, 500, false));
                // Measuring the title must open no window, so the window count is the same before
                // and after truncating.
                int windows = XWindows();
                string cut = "A long title of a page that does not fit".Truncate(font, 120, false);
                Assert.Equal(windows, XWindows());
                Assert.EndsWith("…", cut);
                Assert.StartsWith("A long", cut);
                // With the last argument true the ellipsis goes at the start instead of the end.
                Assert.StartsWith("…", "A long title of a page that does not fit".Truncate(font, 120, true));
                // A width of 2 is expected to throw IndexOutOfRangeException rather than return
                // text.
                Assert.Throws<IndexOutOfRangeException>(() => "Title".Truncate(font, 2, false));
                await Task.CompletedTask;
            });
        }

        [Fact]
        public void SignInRefusesAnEmptyAndAWrongPasscodeThenAcceptsTheRightOne()
        {
            Fixture.OnUiThread(async () =>
            {
                StartForm form = new StartForm();
                form.Show();
                TextField passcode = Field<TextField>(form, "TXTB_passcode");
                RoundedButton signIn = Field<RoundedButton>(form, "BTN_signin");

                // An empty and a wrong passcode each raise their own alert and leave the form open
                // and unauthenticated; only the right one closes it.
                await Click(signIn);
                Assert.Equal(ApplicationLanguage.GetValue("emptyPasscode"), await CloseAlert());
                passcode.Text = "999999";
                await Click(signIn);
                Assert.Equal(ApplicationLanguage.GetValue("wrongPasscode"), await CloseAlert());
                Assert.False(form.UserSuccessfullyAuthenticated);

                passcode.Text = "654321";
                await Click(signIn);
                await Fixture.Until(() => form.IsDisposed);
                Assert.True(form.UserSuccessfullyAuthenticated);
                // The account behind 654321 may not open new tabs, which MainFormTests relies on.
                Assert.False(User.PasscodeResult.CanOpenNewTab);
            });
        }
    }
}
