/*
 * Drives the signed-in main window against the fixture's server and pages, reaching private
 * controls through UiTests.Field and clicking them with UiTests.Click. Each test first runs Open,
 * which signs in with a passcode that picks the account, shows the form and waits until the
 * account's tabs have all loaded a page. The accounts differ as the tests show: 123456 opens two
 * tabs and may open more, 654321 opens one and may not, and 111111 opens none and logs no device
 * events. Events reported to the server are read back through Fixture.Events and matched on the
 * account's token, and every test ends by closing or locking the form.
 */
using CaldeVan;
using Microsoft.Web.WebView2.WinForms;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static LorlaTor.Tests.UiTests;

namespace LorlaTor.Tests
{
    public class MainFormTests
    {
        static async Task<MainForm> Open(string passcode, int tabs)
        {
            // Mono keeps its registry as folders, so creating this path makes the key exist for
            // any registry lookup the form makes while it starts.
            Directory.CreateDirectory("/etc/mono/registry/LocalMachine/software/clients/startmenuinternet/Microsoft Edge");
            await Fixture.SignIn(passcode);
            MainForm form = new MainForm();
            form.Show();
            TabHeader header = Field<TabHeader>(form, "tabHeader1");
            // A tab counts as loaded once its browser exists and has a title; the ?. covers tabs
            // whose browser is still starting, so the wait just polls again.
            await Fixture.Until(() => header.TabCount == tabs && Enumerable.Range(0, tabs).All(i => Page(form, i)?.DocumentTitle.Length > 0));
            return form;
        }

        static Microsoft.Web.WebView2.Core.CoreWebView2 Page(MainForm form, int index)
        {
            var tabs = Field<System.Collections.Generic.List<TabPage>>(Field<TabHeader>(form, "tabHeader1"), "m_Tabs");
            // CoreWebView2 stays null until the control's browser has started, so callers must
            // allow for null.
            return Field<WebView2>(tabs[index].Content, "WV_browser").CoreWebView2;
        }

        /// <summary>
        /// Opens a tab with the new tab button, once its page can load.
        /// </summary>
        static async Task<BrowserTab> NewTab(MainForm form)
        {
            TabHeader header = Field<TabHeader>(form, "tabHeader1");
            await Click(Field<ImageButton>(form, "BTN_newtab"));
            // A new tab's browser starts asynchronously, so the tab is only returned once it can
            // navigate.
            await Fixture.Until(() => Field<WebView2>(header.ActiveTab.Content, "WV_browser").CoreWebView2 != null);
            return (BrowserTab)header.ActiveTab.Content;
        }

        [Fact]
        public void TheMainWindowOpensTheAccountsTabsNewTabsHomeTheSidePanelAndLocks()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("123456", 2);
                TabHeader header = Field<TabHeader>(form, "tabHeader1");
                // The last tab opened is active, while the first stays in the background with its
                // own page loaded.
                Assert.Equal("Tab mail", header.ActiveTab.Text);
                Assert.Equal("Tab intranet", Page(form, 0).DocumentTitle);

                // Two closes leave one tab, so one of the account's tabs is kept open; the new tab
                // and Home buttons then add a tab each, bringing the count to three.
                header.CloseTab(header.ActiveTab);
                header.CloseTab(header.ActiveTab);
                Assert.Equal(1, header.TabCount);

                await Click(Field<ImageButton>(form, "BTN_newtab"));
                await Click(Field<ImageButton>(form, "BTN_home"));
                await Fixture.Until(() => header.TabCount == 3 && header.ActiveTab.Text == "Home");

                await Click(Field<ImageButton>(form, "BTN_sidepanel"));
                WebView2 side = Field<WebView2>(form, "WV_sidepanel");
                // With no query the side panel's search page is titled just "Search:", and opening
                // it un-collapses the split container's first panel.
                await Fixture.Until(() => side.CoreWebView2?.DocumentTitle == "Search:");
                Assert.False(Field<SplitContainer>(form, "splitContainer1").Panel1Collapsed);

                DownloadsPanel downloads = Field<DownloadsPanel>(form, "m_DownloadsPanel");
                await Click(Field<ImageButton>(form, "BTN_downloads"));
                // The notch is shown together with the downloads panel.
                Assert.True(downloads.Visible && Field<PictureBox>(form, "PB_notch").Visible);

                // Locking sets Lock and disposes the window itself, so this test never closes it.
                await Click(Field<ImageButton>(form, "BTN_lock"));
                Assert.True(form.Lock);
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void AnAccountThatMayNotOpenTabsNorTheSidePanelIsToldSo()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("654321", 1);
                // For this account both buttons answer with an alert instead of acting, and the
                // single tab stays the only one.
                await Click(Field<ImageButton>(form, "BTN_newtab"));
                Assert.Equal(ApplicationLanguage.GetValue("canOpenNewTabError"), await CloseAlert());
                await Click(Field<ImageButton>(form, "BTN_sidepanel"));
                Assert.Equal(ApplicationLanguage.GetValue("canOpenSearchPanelError"), await CloseAlert());
                Assert.Equal(1, Field<TabHeader>(form, "tabHeader1").TabCount);
                form.Close();
            });
        }

        [Fact]
        public void AManualTabChecksEachAddressOpensNewWindowsAndShowsThePagesAlerts()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("123456", 2);
                TabHeader header = Field<TabHeader>(form, "tabHeader1");
                BrowserTab tab = await NewTab(form);
                var page = Field<WebView2>(tab, "WV_browser").CoreWebView2;

                // Posted, as the user's Enter is: the check may answer before Navigate returns, and
                // its alert is modal.
                tab.BeginInvoke(new Action(() => tab.Navigate(Fixture.API + "site/phishing")));
                // The address is refused before the tab loads it: the tab keeps its New tab title
                // and the side panel opens a search for that address instead.
                Assert.Equal(ApplicationLanguage.GetValue("phishingURL"), await CloseAlert());
                WebView2 side = Field<WebView2>(form, "WV_sidepanel");
                await Fixture.Until(() => side.CoreWebView2?.DocumentTitle == "Search: " + Fixture.API + "site/phishing");
                Assert.Equal("New tab", header.ActiveTab.Text);

                tab.Navigate(Fixture.API + "site/news");
                await Fixture.Until(() => header.ActiveTab.Text == "Company News");
                // Neither the tab's start page nor the refused address entered the history, so the
                // news page is the first entry and CanGoBack is false.
                Assert.True(page.CanGoBack == false && page.Source == Fixture.API + "site/news");

                // A link opened in a new window becomes a fourth tab: the account's two, the
                // manual tab and this one.
                page.FollowLink(Fixture.API + "site/weather", true);
                await Fixture.Until(() => header.TabCount == 4 && header.ActiveTab.Text == "Weather Today");

                // Index 2 is the manual tab again; its page's own alert is shown in the
                // application's AlertForm, so its text is read like any other alert.
                header.SelectTab(2);
                tab.BeginInvoke(new Action(() => tab.Navigate(Fixture.API + "site/alert")));
                Assert.Equal("Hello from the page with an alert", await CloseAlert());
                form.Close();
            });
        }

        [Fact]
        public void BackAndForwardMoveThroughATabsPagesWithoutAddingAny()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("123456", 2);
                TabHeader header = Field<TabHeader>(form, "tabHeader1");
                BrowserTab tab = await NewTab(form);
                var page = Field<WebView2>(tab, "WV_browser").CoreWebView2;
                tab.Navigate(Fixture.API + "site/news");
                await Fixture.Until(() => header.ActiveTab.Text == "Company News");
                tab.Navigate(Fixture.API + "site/weather");
                await Fixture.Until(() => header.ActiveTab.Text == "Weather Today");

                // Back and forward move between existing history entries, so afterwards the tab is
                // on the weather page again with nothing left to go forward to.
                await Click(Field<ImageButton>(tab, "BTN_back"));
                await Fixture.Until(() => header.ActiveTab.Text == "Company News");
                Assert.True(page.CanGoForward);
                await Click(Field<ImageButton>(tab, "BTN_forward"));
                await Fixture.Until(() => header.ActiveTab.Text == "Weather Today");
                Assert.True(page.CanGoBack && !page.CanGoForward);
                form.Close();
            });
        }

        [Fact]
        public void AnAddressTypedIntoAServerTabIsCheckedToo()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("654321", 1);
                BrowserTab tab = (BrowserTab)Field<TabHeader>(form, "tabHeader1").ActiveTab.Content;
                MacDropDown address = Field<MacDropDown>(tab, "DD_address");
                // The address is typed into the drop-down and Enter is raised through OnKeyDown by
                // reflection, posted as the key's message would be because the refusal alert is
                // modal.
                address.Text = Fixture.API + "site/weather";
                address.BeginInvoke(new Action(() => typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(address, new object[] { new KeyEventArgs(Keys.Enter) })));
                Assert.Equal(ApplicationLanguage.GetValue("notAllowedURL"), await CloseAlert());
                // The refused address leaves the server tab on the page it had.
                Assert.Equal("Tab intranet", Page(form, 0).DocumentTitle);
                form.Close();
            });
        }

        [Fact]
        public void ADownloadIsSavedShownAndReportedAndAFailedOneIsNot()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("123456", 2);
                DownloadsPanel downloads = Field<DownloadsPanel>(form, "m_DownloadsPanel");
                var page = Page(form, 1);
                string token = User.PasscodeResult.Token;

                // Following a file link on the second tab starts a download; once the panel shows
                // it Done, the file is expected under the profile's Downloads folder.
                page.FollowLink(Fixture.API + "files/report.txt", false);
                await Fixture.Until(() => downloads.Downloads.Count == 1 && downloads.Downloads[0].State == DownloadState.Done);
                string saved = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", "report.txt");
                Assert.True(File.Exists(saved));
                // The download is reported as an event carrying the user's token and the MD5 of
                // the saved file, so a changed or partial file would not match.
                await Fixture.Until(() => Fixture.Events().Any(l => l.Contains(token) && l.Contains("\"download\"")));
                Assert.Contains("\"file_hash\":\"" + FileUtility.CalculateMD5(saved) + "\"", Fixture.Events().Last(l => l.Contains(token)));

                page.FollowLink(Fixture.API + "files/private.txt", false);
                // Newest downloads come first, so index 0 is the failed private.txt while
                // report.txt moves to index 1.
                await Fixture.Until(() => downloads.Downloads.Count == 2 && downloads.Downloads[0].State == DownloadState.Failed);
                Assert.Equal("private.txt", downloads.Downloads[0].FileName);
                // A missing event can't be awaited, so a fixed half second passes before checking
                // that only the first download was reported.
                await Task.Delay(500);
                Assert.Single(Fixture.Events(), l => l.Contains(token) && l.Contains("\"download\""));
                form.Close();
            });
        }

        /// <summary>
        /// Plugging in a device is simulated by adding a Win32_PnPEntity instance file to the
        /// fixture's WMI folder, and deleting it unplugs the device. Every device gets the same
        /// vendor and product IDs, so only its name and file tell one from another.
        /// </summary>
        static string Device(string file, string name)
        {
            string path = Path.Combine(Fixture.Wmi("Win32_PnPEntity"), file);
            File.WriteAllText(path, "DeviceID=USB\\VID_0781&PID_5567\\" + file + "\nName=" + name + "\nDescription=Disk drive");
            return path;
        }

        [Fact]
        public void ABlockedDeviceLocksTheWindowAndAnAllowedOneIsOnlyLogged()
        {
            Fixture.OnUiThread(async () =>
            {
                MainForm form = await Open("654321", 1);
                string token = User.PasscodeResult.Token;

                string allowed = Device("allowed", "Other Stick");
                // An allowed device is logged on connect and on disconnect but leaves the window
                // unlocked.
                await Fixture.Until(() => Fixture.Events().Any(l => l.Contains(token) && l.Contains("\"connect\"")));
                File.Delete(allowed);
                await Fixture.Until(() => Fixture.Events().Any(l => l.Contains(token) && l.Contains("\"disconnect\"")));
                Assert.False(form.Lock);

                string blocked = Device("blocked", "Blocked USB Stick");
                // A blocked device raises an alert, after which the window locks and disposes
                // itself.
                Assert.Equal(ApplicationLanguage.GetValue("connectedDeviceNotAllowed"), await CloseAlert());
                await Fixture.Until(() => form.IsDisposed);
                Assert.True(form.Lock);
                File.Delete(blocked);

                // The three events keep their order, with lock 0 for the allowed device and lock 1
                // for the blocked one.
                string[] events = Fixture.Events().Where(l => l.Contains(token)).ToArray();
                Assert.Contains("\"device_name\":\"Other Stick\",\"lock\":\"0\"", events[0]);
                Assert.Contains("\"disconnect\"", events[1]);
                Assert.Contains("\"device_name\":\"Blocked USB Stick\",\"lock\":\"1\"", events[2]);
            });
        }

        [Fact]
        public void WithNoTabEscapeStillClosesThePanelAndWithLoggingOffADeviceIsNeitherLoggedNorBlocked()
        {
            Fixture.OnUiThread(async () =>
            {
                // This account opens no tab, so Escape must close the downloads panel with no
                // active tab to pass the key to.
                MainForm form = await Open("111111", 0);
                await Click(Field<ImageButton>(form, "BTN_downloads"));
                form.HandleShortcuts(new KeyEventArgs(Keys.Escape));
                Assert.False(Field<DownloadsPanel>(form, "m_DownloadsPanel").Visible);

                string token = User.PasscodeResult.Token;
                string blocked = Device("unlogged", "Blocked USB Stick");
                // Nothing should happen, so a fixed five seconds passes; afterwards the window
                // must be neither locked nor disposed and no event may carry the token.
                await Task.Delay(5000);
                File.Delete(blocked);
                Assert.False(form.Lock || form.IsDisposed);
                Assert.DoesNotContain(Fixture.Events(), l => l.Contains(token));
                form.Close();
            });
        }
    }
}
