using CaldeVan;
using Microsoft.Web.WebView2.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LorlaTor
{
    /// <summary>
    /// One browser tab: the navigation bar with the address dropdown, and the page's WebView2.
    /// </summary>
    public partial class BrowserTab : UserControl, ITabContent
    {
        /// <summary>
        /// The addresses allowed to load without the phishing check: each one that has passed the
        /// check in this tab, and the server's own.
        /// </summary>
        private readonly HashSet<string> m_Approved = new HashSet<string>();

        public BrowserTabType TabType { get; set; }

        /// <summary>
        /// The server's data for a tab from its list; null for any other tab.
        /// </summary>
        public TabData TabData { get; set; }

        /// <summary>
        /// Sent with every request of the tab as "Authorization: Bearer token".
        /// </summary>
        public string Token { get; set; }

        public TabPage Tab { get; set; }

        public DownloadsPanel DownloadsPanel { get; set; }

        public bool CanClose
        {
            get { return TabData == null || TabData.CanClose; }
        }

        public event EventHandler<NewLinkEventArgs> NewLink;
        public event EventHandler<InvalidLinkEventArgs> InvalidLink;

        public BrowserTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the address in the bar before the page loads.
        /// </summary>
        public BrowserTab(string uri) : this()
        {
            DD_address.Text = uri;
        }

        /// <summary>
        /// All tabs use the same user data folder as MainForm's side panel, so they share cookies.
        /// </summary>
        public async Task InitializeAsync()
        {
            var env = await CoreWebView2Environment.CreateAsync(null, SystemUtility.GetAppDataFolder + "\\LorlaTor");
            await WV_browser.EnsureCoreWebView2Async(env);

            CoreWebView2 core = WV_browser.CoreWebView2;
            core.Settings.AreDefaultScriptDialogsEnabled = false;
            core.AddWebResourceRequestedFilter("*", CoreWebView2WebResourceContext.All);
            core.WebResourceRequested += CoreWebView2_WebResourceRequested;
            core.NavigationStarting += CoreWebView2_NavigationStarting;
            core.SourceChanged += CoreWebView2_SourceChanged;
            core.HistoryChanged += CoreWebView2_HistoryChanged;
            core.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
            core.NavigationCompleted += CoreWebView2_NavigationCompleted;
            core.NewWindowRequested += CoreWebView2_NewWindowRequested;
            core.ScriptDialogOpening += CoreWebView2_ScriptDialogOpening;
            core.DownloadStarting += CoreWebView2_DownloadStarting;
        }

        /// <summary>
        /// Loads the server's own address without the phishing check.
        /// </summary>
        public void AutoNavigate(string url)
        {
            m_Approved.Add(url);
            WV_browser.CoreWebView2.Navigate(url);
        }

        public void Navigate(string url)
        {
            WV_browser.CoreWebView2.Navigate(url);
        }

        public void Reload()
        {
            WV_browser.CoreWebView2.Reload();
        }

        public void CloseDropDown()
        {
            DD_address.DroppedDown = false;
        }

        private void CoreWebView2_WebResourceRequested(object sender, CoreWebView2WebResourceRequestedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Token))
                e.Request.Headers.SetHeader("Authorization", "Bearer " + Token);
        }

        /// <summary>
        /// An address not yet approved is checked with the server first: the navigation is
        /// cancelled and started again once the address has passed. Back, forward and reload of an
        /// approved address go through untouched, so the history stays as it is.
        /// </summary>
        private async void CoreWebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            if (m_Approved.Contains(e.Uri))
                return;

            e.Cancel = true;
            string url = e.Uri;
            PhishingProtectionData data = null;
            try
            {
                data = await PhishingProtection.CheckURL(url);
            }
            catch (Exception)
            {
            }

            if (data != null && data.Allowed && !data.Phishing && !data.GeoBlock)
            {
                m_Approved.Add(url);
                WV_browser.CoreWebView2.Navigate(url);
                return;
            }

            InvalidLink?.Invoke(this, new InvalidLinkEventArgs { Link = url });
            string reason = data == null ? "serverNotAnswering" : data.Phishing ? "phishingURL" : data.GeoBlock ? "geoBlockedURL" : "notAllowedURL";
            new AlertForm(ApplicationLanguage.GetValue(reason), true).ShowPopup(FindForm());
        }

        private void CoreWebView2_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            string source = WV_browser.CoreWebView2.Source;
            DD_address.Text = source;
            bool secure = source.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            BTN_certificate.Image = secure ? Properties.Resources.icons8_certificate_64 : Properties.Resources.icons8_certificate_64_7F7F7F;
        }

        private void CoreWebView2_HistoryChanged(object sender, object e)
        {
            BTN_back.Image = WV_browser.CoreWebView2.CanGoBack ? Properties.Resources.icons8_back_52 : Properties.Resources.thumb_icons8_back_52_7F7F7F;
            BTN_forward.Image = WV_browser.CoreWebView2.CanGoForward ? Properties.Resources.icons8_next_52 : Properties.Resources.thumb_icons8_next_52_7F7F7F;
        }

        private void CoreWebView2_DocumentTitleChanged(object sender, object e)
        {
            if (Tab != null)
                Tab.Text = WV_browser.CoreWebView2.DocumentTitle;
        }

        /// <summary>
        /// A page without a favicon, or one the server refuses to a plain request, keeps the icon.
        /// </summary>
        private async void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            string source = WV_browser.CoreWebView2.Source;
            try
            {
                var icon = await Task.Run(() => WebUtility.GetFavIcon(source));
                if (icon != null && Tab != null)
                    Tab.Icon = icon;
            }
            catch (Exception)
            {
            }
        }

        private void CoreWebView2_NewWindowRequested(object sender, CoreWebView2NewWindowRequestedEventArgs e)
        {
            e.Handled = true;
            NewLink?.Invoke(this, new NewLinkEventArgs { Uri = e.Uri });
        }

        private void CoreWebView2_ScriptDialogOpening(object sender, CoreWebView2ScriptDialogOpeningEventArgs e)
        {
            new AlertForm(ref e).ShowPopup(FindForm());
        }

        /// <summary>
        /// The tab takes the download over, so that it shows in the panel and is reported once the
        /// file is saved; a failed one is not reported.
        /// </summary>
        private async void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            e.Cancel = true;
            string url = e.DownloadOperation.Uri;
            string path = e.ResultFilePath;
            DownloadEntry entry = DownloadsPanel.AddDownload(Path.GetFileName(path));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                await WebUtility.DownloadFile(url, path);
                entry.State = DownloadState.Done;
                Log.RegisterDownloadEvent(url, path);
            }
            catch (Exception)
            {
                entry.State = DownloadState.Failed;
            }
        }

        private void BTN_back_Click(object sender, EventArgs e)
        {
            WV_browser.CoreWebView2?.GoBack();
        }

        private void BTN_forward_Click(object sender, EventArgs e)
        {
            WV_browser.CoreWebView2?.GoForward();
        }

        private void BTN_reload_Click(object sender, EventArgs e)
        {
            WV_browser.CoreWebView2?.Reload();
        }

        /// <summary>
        /// Only an https page has a server certificate to show.
        /// </summary>
        private async void BTN_certificate_Click(object sender, EventArgs e)
        {
            Uri uri = WV_browser.Source;
            if (uri == null || uri.Scheme != Uri.UriSchemeHttps)
                return;

            try
            {
                System.Net.HttpWebRequest request = System.Net.WebRequest.CreateHttp(uri);
                request.Method = "HEAD";
                using (await request.GetResponseAsync())
                {
                }
                X509Certificate2 certificate = new X509Certificate2(request.ServicePoint.Certificate);
                new CertificateForm(uri.Host, certificate.GetNameInfo(X509NameType.SimpleName, true), certificate.GetExpirationDateString()).ShowPopup(FindForm());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An address is loaded; other text goes to the side panel's search.
        /// </summary>
        private void DD_address_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
                return;

            e.Handled = e.SuppressKeyPress = true;
            string text = DD_address.Text.Trim();
            CloseDropDown();
            if (WebUtility.IsURLValid(text))
                Navigate(text);
            else if (text.Length > 0)
                InvalidLink?.Invoke(this, new InvalidLinkEventArgs { Link = text });
        }

        private async void DD_address_TextUpdate(object sender, EventArgs e)
        {
            string text = DD_address.Text;
            if (text.Trim().Length == 0 || User.PasscodeResult == null)
                return;

            AutosuggestResult result;
            try
            {
                result = await Autosuggest.GetSuggestions(text);
            }
            catch (Exception)
            {
                return;
            }

            // A later keystroke has its own request; this answer is for older text.
            if (DD_address.Text != text)
                return;

            DD_address.Items.Clear();
            DD_address.Items.AddRange(result.Items.ToArray());
            DD_address.DroppedDown = result.Items.Count > 0;
            DD_address.Text = text;
            DD_address.SelectionStart = text.Length;
        }

        private void DD_address_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (DD_address.SelectedItem is AutosuggestData suggestion)
                Navigate(suggestion.URL);
        }
    }
}
