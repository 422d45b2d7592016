/*
 * Runs the main browser window: OnLoad checks for Edge, starts the side panel's WebView2 and opens
 * one BrowserTab per saved tab in User.PasscodeResult, and the toolbar buttons and keyboard
 * shortcuts open, close or reload tabs and toggle the downloads and search panels. Every tab is a
 * BrowserTab docked into the right pane of splitContainer1 and registered with tabHeader1, and all
 * tabs share the single m_DownloadsPanel. Two WMI watchers report USB plug and unplug events; a
 * plugged device that the passcode's restrictions do not allow sets m_Lock and closes the form.
 * The tab strip is moved and resized whenever the side panel opens, closes or its splitter moves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using CaldeVan;

namespace LorlaTor
{
    public partial class MainForm : MacForm
    {
        /// <summary>
        /// One panel shared by every tab: each new BrowserTab gets this instance through its
        /// DownloadsPanel property, and the downloads button shows, hides and positions it.
        /// </summary>
        private DownloadsPanel m_DownloadsPanel;

        /// <summary>
        /// Set to true only by the lock button and by a blocked USB device, right before the form
        /// closes.
        /// </summary>
        private bool m_Lock;

        /// <summary>
        /// Read-only view of m_Lock, so code that reads it after the form closes can tell a lock
        /// close from a plain close.
        /// </summary>
        public bool Lock
        {
            get { return m_Lock; }
        }

        /// <summary>
        /// Designer controls must exist before Init, which changes them, and the device watchers
        /// start last.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            Init();
            InitDeviceWatchers();
        }

        /// <summary>
        /// Async void, so the form is already shown while the WebView2 environment and the tabs are
        /// still being set up.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Without Edge there is no WebView2 runtime, so the app shows the error and quits
            // before any WebView2 call is made.
            if (!CaldeVan.SystemUtility.IsEdgeInstalled())
            {
                MessageBox.Show(ApplicationLanguage.GetValue("edgeBrowserNotFound"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return;
            }

            // The user data folder is LorlaTor under the app data folder; this environment is used
            // here only for the side panel's WebView2.
            var env = await CoreWebView2Environment.CreateAsync(null, SystemUtility.GetAppDataFolder + "\\LorlaTor");
            await WV_sidepanel.EnsureCoreWebView2Async(env);

            // Restores the passcode's saved tabs in order; each is an Automatic tab that takes its
            // token and data from the saved entry and goes to its stored URL.
            for (int i = 0; i < User.PasscodeResult.Tabs.Count; i++)
            {
                var browser = new BrowserTab();
                browser.TabType = BrowserTabType.Automatic;
                browser.TabData = User.PasscodeResult.Tabs[i];
                browser.Token = User.PasscodeResult.Tabs[i].Token;
                browser.Dock = DockStyle.Fill;
                splitContainer1.Panel2.Controls.Add(browser);

                browser.Tab = tabHeader1.AddTab(ApplicationLanguage.GetValue("newTab"), browser);
                browser.DownloadsPanel = m_DownloadsPanel;
                // Navigation waits until the tab's own WebView2 has finished initializing.
                await browser.InitializeAsync();
                browser.AutoNavigate(User.PasscodeResult.Tabs[i].URL);
                browser.Focus();

                browser.NewLink += Browser_NewLink;
                browser.InvalidLink += Browser_InvalidLink;
            }

            // Tab 0 is selected first as a default, then the loop below switches to the first
            // saved tab marked Selected, if there is one.
            tabHeader1.SelectTab(0);

            for (int i = 0; i < User.PasscodeResult.Tabs.Count; i++)
            {
                if (User.PasscodeResult.Tabs[i].Selected)
                {
                    tabHeader1.SelectTab(i);
                    break;
                }
            }


        }

        /// <summary>
        /// Keeps each splitter pane at about a third of the form; for a width of 1200 the left pane
        /// minimum is 390 and the right is 400.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // While minimized the width is not the real window width, so the minimums are left as
            // they are.
            if (WindowState == FormWindowState.Minimized)
                return;

            // The check matters because this override can run before InitializeComponent has
            // created splitContainer1.
            if (splitContainer1 != null)
            {
                splitContainer1.Panel1MinSize = this.Width / 3 - 10;
                splitContainer1.Panel2MinSize = this.Width / 3;
            }
        }

        /// <summary>
        /// Runs alongside HandleShortcuts: Ctrl+T is handled in OnKeyDown, and this stops the
        /// matching character from also being typed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            // This swallows the Ctrl+T character, the control code 0x14, so it is not typed into a
            // focused control. The tab itself is opened in HandleShortcuts.
            if ((ModifierKeys == Keys.Control) && (e.KeyChar == '\u0014'))
            {
                e.Handled = true;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);


            HandleShortcuts(e);
        }

        /// <summary>
        /// The four right-hand buttons sit 78 pixels apart from the panel's right edge; for a panel
        /// width of 934 lock is at X 832, home 754, downloads 676 and new tab 598. When maximized
        /// they sit at Y 20, otherwise at Y 16.
        /// </summary>
        protected override void OnWindowStateChanged()
        {
            if (WindowState == FormWindowState.Maximized)
            {
                BTN_lock.Location = new Point(PNL_control.Width - 102, 20);
                BTN_home.Location = new Point(PNL_control.Width - 180, 20);
                BTN_downloads.Location = new Point(PNL_control.Width - 258, 20);
                BTN_newtab.Location = new Point(PNL_control.Width - 336, 20);
                BTN_sidepanel.Location = new Point(16, 20);
            }
            else
            {
                BTN_lock.Location = new Point(PNL_control.Width - 102, 16);
                BTN_home.Location = new Point(PNL_control.Width - 180, 16);
                BTN_downloads.Location = new Point(PNL_control.Width - 258, 16);
                BTN_newtab.Location = new Point(PNL_control.Width - 336, 16);
                BTN_sidepanel.Location = new Point(16, 16);
            }
        }

        private void BTN_close_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Any state other than Normal, including Minimized, goes back to Normal.
        /// </summary>
        private void BTN_maximize_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
                WindowState = FormWindowState.Maximized;
            else
                WindowState = FormWindowState.Normal;
        }

        private void BTN_minimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Same steps as Ctrl+T in HandleShortcuts: a Manual tab using the passcode's web token and
        /// no saved tab data, or an alert when new tabs are not allowed.
        /// </summary>
        private void BTN_newtab_Click(object sender, EventArgs e)
        {
            if (User.PasscodeResult.CanOpenNewTab)
            {
                // AddNewTab adds the tab to tabHeader1 before its first await and so returns with
                // it already added, which is why ActiveTab.Content is read right after the call.
                AddNewTab(BrowserTabType.Manual);
                ((BrowserTab)tabHeader1.ActiveTab.Content).Token = User.PasscodeResult.WebToken;
                ((BrowserTab)tabHeader1.ActiveTab.Content).TabData = null;
            }
            else new AlertForm(ApplicationLanguage.GetValue("canOpenNewTabError"), true).ShowPopup(this);
        }

        /// <summary>
        /// Toggles the downloads panel below the button, centred on it and shifted 35 pixels left:
        /// with the button at (542, 16), size 44, and a 300-wide panel, the panel goes to (379, 80)
        /// and the notch to (544, 60).
        /// </summary>
        private void BTN_downloads_Click(object sender, EventArgs e)
        {
            if (!m_DownloadsPanel.Visible)
            {
                m_DownloadsPanel.Show();
                // The panel is a direct child of the form, so BringToFront puts it over the
                // browser panes.
                m_DownloadsPanel.BringToFront();
                m_DownloadsPanel.Location = new Point(BTN_downloads.Location.X - m_DownloadsPanel.Width / 2 + BTN_downloads.Width / 2 - 35, BTN_downloads.Location.Y + BTN_downloads.Height + 20);
                PB_notch.Show();
                PB_notch.Location = new Point(BTN_downloads.Location.X + 2, BTN_downloads.Location.Y + BTN_downloads.Height);
            }
            else
                m_DownloadsPanel.Hide();
        }

        /// <summary>
        /// Opens the passcode's home URL in a new Home tab, then swaps in the home token and clears
        /// the tab data on the tab that AddNewTab just added.
        /// </summary>
        private void BTN_home_Click(object sender, EventArgs e)
        {
            AddNewTab(BrowserTabType.Home, User.PasscodeResult.HomeURL);
            ((BrowserTab)tabHeader1.ActiveTab.Content).Token = User.PasscodeResult.HomeURLToken;
            ((BrowserTab)tabHeader1.ActiveTab.Content).TabData = null;
        }

        /// <summary>
        /// m_Lock is set before Close so that it is already true when the form closes.
        /// </summary>
        private void BTN_lock_Click(object sender, EventArgs e)
        {
            m_Lock = true;
            base.Close();
        }

        /// <summary>
        /// Toggles the left search pane only when the passcode allows it. When it opens, the pane
        /// loads the API search page for this session and the tab strip moves right of the
        /// splitter: with SplitterDistance 300, SplitterWidth 8 and a 934-wide panel, it goes to X
        /// 323 with width 244. When it closes, the strip goes back to X 80 with width 484.
        /// </summary>
        private void BTN_sidepanel_Click(object sender, EventArgs e)
        {
            if (User.PasscodeResult.CanOpenSearchPanel)
            {
                if (splitContainer1.Panel1Collapsed)
                {
                    splitContainer1.Panel1Collapsed = false;
                    splitContainer1.Panel1.Show();
                    WV_sidepanel.Source = new Uri(Globals.API + "?cmd=searchKeywords&session=" + User.PasscodeResult.Token);

                    tabHeader1.Location = new Point(splitContainer1.SplitterDistance + splitContainer1.SplitterWidth + 15, 0);
                    tabHeader1.Width = PNL_control.Width - 450 - splitContainer1.SplitterDistance + 60;
                }
                else
                {
                    splitContainer1.Panel1Collapsed = true;
                    splitContainer1.Panel1.Hide();
                    tabHeader1.Location = new Point(80, 0);
                    tabHeader1.Width = PNL_control.Width - 450;
                }
            }
            else new AlertForm(ApplicationLanguage.GetValue("canOpenSearchPanelError"), true).ShowPopup(this);

        }

        /// <summary>
        /// Keeps the open downloads panel and notch attached to the button when anchoring moves it
        /// on resize, using the same offsets as BTN_downloads_Click.
        /// </summary>
        private void BTN_downloads_LocationChanged(object sender, EventArgs e)
        {
            if (m_DownloadsPanel != null && m_DownloadsPanel.Visible)
            {
                m_DownloadsPanel.Location = new Point(BTN_downloads.Location.X - m_DownloadsPanel.Width / 2 + BTN_downloads.Width / 2 - 35, BTN_downloads.Location.Y + BTN_downloads.Height + 20);
                PB_notch.Location = new Point(BTN_downloads.Location.X + 2, BTN_downloads.Location.Y + BTN_downloads.Height);
            }
        }

        /// <summary>
        /// Keeps the tab strip lined up with the splitter while the search pane is open, using the
        /// same formula as BTN_sidepanel_Click.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!splitContainer1.Panel1Collapsed)
            {
                tabHeader1.Location = new Point(splitContainer1.SplitterDistance + splitContainer1.SplitterWidth + 15, 0);
                tabHeader1.Width = PNL_control.Width - 450 - splitContainer1.SplitterDistance + 60;
            }
        }

        /// <summary>
        /// Called from OnKeyDown; since KeyPreview is set in the designer, the form sees keys
        /// before the focused control does. Ctrl checks need Control alone, so Ctrl+Shift+T does
        /// nothing here.
        /// </summary>
        public void HandleShortcuts(KeyEventArgs e)
        {
            // Escape closes both the downloads panel and the active tab's dropdown, if a tab is
            // open.
            if (e.KeyCode == Keys.Escape)
            {
                m_DownloadsPanel.Visible = false;
                e.Handled = true;
                ((BrowserTab)tabHeader1.ActiveTab?.Content)?.CloseDropDown();
            }

            // Ctrl+T opens a Manual tab, Ctrl+W closes the active tab, Ctrl+D toggles the search
            // pane and Ctrl+R reloads the active tab; W and R are marked handled even when there
            // is no tab.
            if (ModifierKeys == Keys.Control)
            {
                if (e.KeyCode == Keys.T)
                {
                    if (User.PasscodeResult.CanOpenNewTab)
                    {
                        AddNewTab(BrowserTabType.Manual);
                        ((BrowserTab)tabHeader1.ActiveTab.Content).Token = User.PasscodeResult.WebToken;
                        ((BrowserTab)tabHeader1.ActiveTab.Content).TabData = null;
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else new AlertForm(ApplicationLanguage.GetValue("canOpenNewTabError"), true).ShowPopup(this);
                }
                if (e.KeyCode == Keys.W)
                {
                    if (tabHeader1.ActiveTab != null)
                        tabHeader1.CloseTab(tabHeader1.ActiveTab);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
                if (e.KeyCode == Keys.D)
                {
                    if (User.PasscodeResult.CanOpenSearchPanel)
                    {
                        this.BTN_sidepanel_Click(this.BTN_sidepanel, EventArgs.Empty);
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else new AlertForm(ApplicationLanguage.GetValue("canOpenSearchPanelError"), true).ShowPopup(this);
                }
                if (e.KeyCode == Keys.R)
                {
                    ((BrowserTab)tabHeader1.ActiveTab?.Content)?.Reload();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }
            }
        }

        /// <summary>
        /// Runs once from the constructor, after InitializeComponent.
        /// </summary>
        private void Init()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SuspendLayout();
            // The downloads panel is added to the form's own Controls, not to a splitter pane, so
            // it can float over the tab content.
            m_DownloadsPanel = new DownloadsPanel();

            m_DownloadsPanel.Visible = false;
            // Through DownloadsPanel_VisibleChanged, the notch follows the panel however it is
            // hidden, such as by Escape.
            m_DownloadsPanel.VisibleChanged += DownloadsPanel_VisibleChanged;

            Controls.Add(m_DownloadsPanel);
            ResumeLayout(false);

            PB_notch.Visible = false;

            // Divides the font size by the display scaling: at 150 percent a 9 point font becomes
            // 6 points.
            Font = new Font(Font.FontFamily, Font.Size / (SystemUtility.GetScalingFactor() / 100f));


            // Must come before SplitterDistance is set below, because that value is taken from the
            // form width that InitSize sets.
            InitSize();

            // The header panel and the tab strip share one MouseDown handler.
            PNL_control.MouseDown += PNL_control_MouseDown;
            tabHeader1.MouseDown += PNL_control_MouseDown;

            tabHeader1.TabClosed += TabClosed;

            // The search pane starts collapsed and the tab strip starts at X 80, matching the
            // closed layout in BTN_sidepanel_Click.
            splitContainer1.Panel1Collapsed = true;
            splitContainer1.Panel1.Hide();

            // These three handlers replace the built-in splitter drag; see splitCont_MouseMove.
            splitContainer1.MouseDown += splitCont_MouseDown;
            splitContainer1.MouseMove += splitCont_MouseMove;
            splitContainer1.MouseUp += splitCont_MouseUp;

            splitContainer1.SplitterDistance = this.Width / 3 - 150;
            tabHeader1.Location = new Point(80, 0);
            tabHeader1.Width = PNL_control.Width - 450;

            // NewWindowRequested can only be subscribed after CoreWebView2 exists, which is why it
            // is done in this handler.
            WV_sidepanel.CoreWebView2InitializationCompleted += WV_sidepanel_CoreWebView2InitializationCompleted;
        }

        /// <summary>
        /// WMI queries that poll every 2 seconds for Plug and Play devices being added or removed;
        /// the events arrive off the UI thread.
        /// </summary>
        private void InitDeviceWatchers()
        {
            WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent " + "WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");
            insertWatcher = new ManagementEventWatcher(insertQuery);
            insertWatcher.EventArrived += new EventArrivedEventHandler(DeviceInsertedEvent);
            insertWatcher.Start();


            WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent " + "WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity'");

            removeWatcher = new ManagementEventWatcher(removeQuery);
            removeWatcher.EventArrived += new EventArrivedEventHandler(DeviceRemovedEvent);
            removeWatcher.Start();
        }

        /// <summary>
        /// Called from Dispose; it unsubscribes and stops both watchers that InitDeviceWatchers
        /// started.
        /// </summary>
        private void RemoveDeviceWatchers()
        {
            insertWatcher.EventArrived -= new EventArrivedEventHandler(DeviceInsertedEvent);
            insertWatcher.Stop();

            removeWatcher.EventArrived -= new EventArrivedEventHandler(DeviceRemovedEvent);
            removeWatcher.Stop();
        }

        /// <summary>
        /// Logs a disconnect for devices whose ID contains USB, only when the passcode asks for
        /// hardware events; removal never locks the form.
        /// </summary>
        private void DeviceRemovedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject pdo = e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject;
            string name = pdo.GetPropertyValue("Name")?.ToString();
            string id = pdo.GetPropertyValue("DeviceID")?.ToString();

            if (id.Contains("USB") && User.PasscodeResult.LogHardwareEvents)
            {
                Log.RegisterDeviceStateChangedEvent("disconnect", name, false);
            }
        }

        private void DeviceInsertedEvent(object sender, EventArrivedEventArgs e)
        {
            ManagementBaseObject pdo = e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject;
            string name = pdo.GetPropertyValue("Name")?.ToString();
            string id = pdo.GetPropertyValue("DeviceID")?.ToString();

            // Devices are only checked when their ID contains USB and hardware logging is on, so
            // with logging off no device is ever blocked.
            if (id.Contains("USB") && User.PasscodeResult.LogHardwareEvents)
            {
                // noRestrictions allows everything, allowDevices allows only names in
                // AllowDevices, blockDevices allows every name not in BlockDevices, and any other
                // value blocks the device.
                bool blocked = !(User.PasscodeResult.DeviceRestrictions == "noRestrictions" ||
                    (User.PasscodeResult.DeviceRestrictions == "allowDevices" && User.PasscodeResult.AllowDevices.Contains(name)) ||
                    (User.PasscodeResult.DeviceRestrictions == "blockDevices" && !User.PasscodeResult.BlockDevices.Contains(name)));

                Log.RegisterDeviceStateChangedEvent("connect", name, blocked);

                Console.WriteLine("DeviceInsertedEvent " + id);
                if (blocked)
                {
                    AlertForm popup = new AlertForm(ApplicationLanguage.GetValue("connectedDeviceNotAllowed"), true);

                    // Invoke moves the alert and the lock close onto the UI thread; without a
                    // window handle nothing is shown and the form stays open.
                    if (IsHandleCreated)
                        this.Invoke(new Action(() =>
                        {
                            popup.StartPosition = FormStartPosition.CenterParent;
                            popup.ShowPopup(this, Color.White, true);
                            m_Lock = true;
                            Close();
                        }));
                }
            }
        }

        /// <summary>
        /// The form size scales a 2560 by 1920 base by the primary screen's size relative to the
        /// reference resolution, so a screen half as wide as the reference gives a width of 1280.
        /// </summary>
        private void InitSize()
        {
            int scale = (int)(SystemUtility.GetScalingFactor() / 100f);
            this.m_DownloadsPanel.Size = new Size(this.m_DownloadsPanel.Width * scale, this.m_DownloadsPanel.Height * scale);
            this.Size = new Size(2560 * Screen.PrimaryScreen.Bounds.Width / ScallingUtility.ReferenceResolution.Width, 1920 * Screen.PrimaryScreen.Bounds.Height / ScallingUtility.ReferenceResolution.Height);
        }

        /// <summary>
        /// Releases mouse capture and sends a message to the form's own window whenever the header
        /// panel or the tab strip is pressed.
        /// </summary>
        private void PNL_control_MouseDown(object sender, MouseEventArgs e)
        {
            Win32.ReleaseCapture();
            Win32.SendMessage(this.Handle, 274u, 61458u, 0u);
        }

        /// <summary>
        /// Undoes what the AddNewTab methods set up: unhooks the link handlers, removes the
        /// BrowserTab from the right pane and disposes it.
        /// </summary>
        private void TabClosed(object sender, TabClosedEventArgs e)
        {
            ((BrowserTab)e.Tab.Content).NewLink -= Browser_NewLink;
            ((BrowserTab)e.Tab.Content).InvalidLink -= Browser_InvalidLink;
            splitContainer1.Panel2.Controls.Remove(e.Tab.Content);
            e.Tab.Content.Dispose();

            // With no tabs left, focus goes back to the form, which handles the keyboard
            // shortcuts.
            if (tabHeader1.TabCount == 0)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Async void, so callers get control back at the first await, after the tab is already in
        /// tabHeader1 but before its browser is ready.
        /// </summary>
        private async void AddNewTab(BrowserTabType type)
        {
            var browser = new BrowserTab();
            browser.TabType = type;
            browser.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add(browser);

            browser.Tab = tabHeader1.AddTab(ApplicationLanguage.GetValue("newTab"), browser);
            browser.DownloadsPanel = m_DownloadsPanel;
            await browser.InitializeAsync();
            browser.Focus();

            // The link events are hooked only after initialization, so they cannot fire before the
            // tab is ready.
            browser.NewLink += Browser_NewLink;
            browser.InvalidLink += Browser_InvalidLink;
        }

        /// <summary>
        /// Same as the overload above, and then it navigates to url once the browser is ready.
        /// </summary>
        private async void AddNewTab(BrowserTabType type, string url)
        {
            var browser = new BrowserTab();
            browser.TabType = type;
            browser.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add(browser);

            browser.Tab = tabHeader1.AddTab(ApplicationLanguage.GetValue("newTab"), browser);
            browser.DownloadsPanel = m_DownloadsPanel;
            await browser.InitializeAsync();
            browser.Navigate(url);
            browser.Focus();

            browser.NewLink += Browser_NewLink;
            browser.InvalidLink += Browser_InvalidLink;
        }

        /// <summary>
        /// Opens a link that a tab sends out in a new Manual tab, which only subscribes to NewLink.
        /// </summary>
        private async void Browser_NewLink(object sender, NewLinkEventArgs e)
        {
            var browser = new BrowserTab(e.Uri);
            browser.TabType = BrowserTabType.Manual;
            browser.Dock = DockStyle.Fill;
            splitContainer1.Panel2.Controls.Add(browser);

            browser.Tab = tabHeader1.AddTab(ApplicationLanguage.GetValue("newTab"), browser);
            browser.DownloadsPanel = m_DownloadsPanel;
            await browser.InitializeAsync();
            browser.Navigate(e.Uri);

            browser.NewLink += Browser_NewLink;
        }

        /// <summary>
        /// Opens the search pane with the rejected link encrypted under the session key as the q
        /// parameter, and then moves the tab strip right of the splitter.
        /// </summary>
        private void Browser_InvalidLink(object sender, InvalidLinkEventArgs e)
        {
            splitContainer1.Panel1Collapsed = false;
            splitContainer1.Panel1.Show();
            WV_sidepanel.Source = new Uri(Globals.API + "?cmd=searchKeywords&session=" + User.PasscodeResult.Token + "&q=" + CaldeVan.SecurityUtility.Encrypt(e.Link, User.PasscodeResult.Key));

            tabHeader1.Location = new Point(splitContainer1.SplitterDistance + splitContainer1.SplitterWidth + 15, 0);
            tabHeader1.Width = PNL_control.Width - 584 - splitContainer1.SplitterDistance + 60;
        }

        /// <summary>
        /// Ties the notch to the downloads panel.
        /// </summary>
        private void DownloadsPanel_VisibleChanged(object sender, EventArgs e)
        {
            PB_notch.Visible = m_DownloadsPanel.Visible;
        }

        /// <summary>
        /// Setting IsSplitterFixed on press turns off the built-in splitter drag; MouseMove uses
        /// the flag to know that a drag is in progress.
        /// </summary>
        private void splitCont_MouseDown(object sender, MouseEventArgs e)
        {
            ((SplitContainer)sender).IsSplitterFixed = true;
        }

        private void splitCont_MouseUp(object sender, MouseEventArgs e)
        {
            ((SplitContainer)sender).IsSplitterFixed = false;
        }

        /// <summary>
        /// While the left button is held, the splitter follows the cursor inside the container, so
        /// in vertical orientation e.X 250 gives SplitterDistance 250. A move without the left
        /// button ends the drag.
        /// </summary>
        private void splitCont_MouseMove(object sender, MouseEventArgs e)
        {
            if (((SplitContainer)sender).IsSplitterFixed)
            {
                if (e.Button.Equals(MouseButtons.Left))
                {
                    if (((SplitContainer)sender).Orientation.Equals(Orientation.Vertical))
                    {
                        if (e.X > 0 && e.X < ((SplitContainer)sender).Width)
                        {
                            ((SplitContainer)sender).SplitterDistance = e.X;
                            ((SplitContainer)sender).Refresh();
                        }
                    }
                    else
                    {
                        if (e.Y > 0 && e.Y < ((SplitContainer)sender).Height)
                        {
                            ((SplitContainer)sender).SplitterDistance = e.Y;
                            ((SplitContainer)sender).Refresh();
                        }
                    }
                }

                else
                    ((SplitContainer)sender).IsSplitterFixed = false;
            }
        }

        private void WV_sidepanel_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            WV_sidepanel.CoreWebView2.NewWindowRequested += CoreWebView2_NewWindowRequested;
        }

        /// <summary>
        /// Setting Handled stops WebView2 from opening its own window, and the link opens as a
        /// Manual tab in this form.
        /// </summary>
        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            e.Handled = true;
            AddNewTab(BrowserTabType.Manual, e.Uri);
        }
    }
}
