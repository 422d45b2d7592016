// Stand-in for Microsoft.Web.WebView2, whose Edge runtime cannot run under Mono: the members that
// LorlaTor calls. It does not render: it loads each page over HTTP, shows its title, address and
// links, keeps the history and raises the events a page raises in WebView2.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using HtmlAgilityPack;

namespace Microsoft.Web.WebView2.Core
{
    public enum CoreWebView2ScriptDialogKind { Alert, Confirm, Prompt, Beforeunload }

    public enum CoreWebView2WebResourceContext { All }

    /// <summary>
    /// Views made from environments with the same user data folder share their cookies.
    /// </summary>
    public class CoreWebView2Environment
    {
        static readonly Dictionary<string, HttpClient> s_Clients = new Dictionary<string, HttpClient>();

        internal HttpClient Client { get; private set; }

        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null)
        {
            string folder = userDataFolder ?? "";
            lock (s_Clients)
            {
                if (!s_Clients.ContainsKey(folder))
                    s_Clients[folder] = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
                return Task.FromResult(new CoreWebView2Environment { Client = s_Clients[folder] });
            }
        }
    }

    public class CoreWebView2Settings
    {
        public bool AreDefaultScriptDialogsEnabled { get; set; } = true;
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        public string Uri { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2SourceChangedEventArgs : EventArgs
    {
    }

    public class CoreWebView2NewWindowRequestedEventArgs : EventArgs
    {
        public string Uri { get; internal set; }
        public bool Handled { get; set; }
    }

    public class CoreWebView2DownloadOperation
    {
        public string Uri { get; internal set; }
    }

    public class CoreWebView2DownloadStartingEventArgs : EventArgs
    {
        public CoreWebView2DownloadOperation DownloadOperation { get; internal set; }
        public string ResultFilePath { get; set; }
        public bool Cancel { get; set; }
    }

    public class CoreWebView2ScriptDialogOpeningEventArgs : EventArgs
    {
        public CoreWebView2ScriptDialogKind Kind { get; internal set; }
        public string Message { get; internal set; }

        /// <summary>
        /// No script runs here, so the page has no answer to wait for.
        /// </summary>
        public void Accept() { }
    }

    public class CoreWebView2HttpRequestHeaders
    {
        internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void SetHeader(string name, string value) { Values[name] = value; }
    }

    public class CoreWebView2WebResourceRequest
    {
        public CoreWebView2HttpRequestHeaders Headers { get; } = new CoreWebView2HttpRequestHeaders();
    }

    public class CoreWebView2WebResourceRequestedEventArgs : EventArgs
    {
        public CoreWebView2WebResourceRequest Request { get; internal set; }
    }

    /// <summary>
    /// One page loaded: what the owning control shows.
    /// </summary>
    internal class CoreWebView2Page
    {
        public string Title { get; internal set; }
        public string Address { get; internal set; }
        /// <summary>
        /// Each link's text, address, and whether it opens a new window (target="_blank").
        /// </summary>
        public List<(string Text, string Uri, bool NewWindow)> Links { get; } = new List<(string Text, string Uri, bool NewWindow)>();
    }

    public class CoreWebView2
    {
        readonly CoreWebView2Environment m_Environment;
        readonly List<string> m_Filters = new List<string>();
        readonly List<string> m_History = new List<string>();
        int m_Index = -1;

        internal CoreWebView2(CoreWebView2Environment environment) { m_Environment = environment; }

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<CoreWebView2SourceChangedEventArgs> SourceChanged;
        public event EventHandler<object> DocumentTitleChanged;
        public event EventHandler<object> HistoryChanged;
        public event EventHandler<CoreWebView2NewWindowRequestedEventArgs> NewWindowRequested;
        public event EventHandler<CoreWebView2DownloadStartingEventArgs> DownloadStarting;
        public event EventHandler<CoreWebView2ScriptDialogOpeningEventArgs> ScriptDialogOpening;
        public event EventHandler<CoreWebView2WebResourceRequestedEventArgs> WebResourceRequested;

        internal event Action<CoreWebView2Page> PageLoaded;

        public CoreWebView2Settings Settings { get; } = new CoreWebView2Settings();
        public string Source { get; private set; } = "about:blank";
        public string DocumentTitle { get; private set; } = "";
        public bool CanGoBack => m_Index > 0;
        public bool CanGoForward => m_Index < m_History.Count - 1;

        /// <summary>
        /// Only the address is kept and the context is ignored. The filter is tested against the
        /// page address alone, where WebView2 also raises WebResourceRequested for the images,
        /// scripts and other requests a page makes.
        /// </summary>
        public void AddWebResourceRequestedFilter(string uri, CoreWebView2WebResourceContext context) { m_Filters.Add(uri); }

        public void Navigate(string uri) { Load(uri, 1); }

        public void GoBack() { if (CanGoBack) Load(m_History[m_Index - 1], -1); }

        public void GoForward() { if (CanGoForward) Load(m_History[m_Index + 1], 2); }

        public void Reload() { if (m_Index >= 0) Load(m_History[m_Index], 0); }

        /// <summary>
        /// A link with target="_blank" asks for a new window; another one navigates here.
        /// </summary>
        public void FollowLink(string uri, bool newWindow)
        {
            if (newWindow)
            {
                CoreWebView2NewWindowRequestedEventArgs e = new CoreWebView2NewWindowRequestedEventArgs { Uri = uri };
                NewWindowRequested?.Invoke(this, e);
                if (e.Handled)
                    return;
            }
            // A new-window request that no handler marks handled loads in this view, where
            // WebView2 opens it in a new popup window.
            Navigate(uri);
        }

        /// <summary>
        /// move: 1 a new entry, 0 the same one, -1 back, 2 forward.
        /// </summary>
        async void Load(string uri, int move)
        {
            CoreWebView2NavigationStartingEventArgs starting = new CoreWebView2NavigationStartingEventArgs { Uri = uri };
            NavigationStarting?.Invoke(this, starting);
            if (starting.Cancel)
                return;

            CoreWebView2WebResourceRequest request = new CoreWebView2WebResourceRequest();
            if (m_Filters.Any(f => Regex.IsMatch(uri, "^" + Regex.Escape(f).Replace("\\*", ".*") + "$")))
                WebResourceRequested?.Invoke(this, new CoreWebView2WebResourceRequestedEventArgs { Request = request });

            HttpResponseMessage response;
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Get, uri);
                foreach (KeyValuePair<string, string> header in request.Headers.Values)
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                response = await m_Environment.Client.SendAsync(message);
            }
            catch (Exception)
            {
                // A request that fails still ends in NavigationCompleted, but these arguments
                // carry none of the IsSuccess or WebErrorStatus that WebView2's do.
                NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
                return;
            }

            string mediaType = response.Content.Headers.ContentType?.MediaType ?? "text/html";
            // Every successful answer that is not text/html becomes a download, so images, plain
            // text and PDF are saved to disk, where WebView2 shows such types in the view.
            if (response.IsSuccessStatusCode && (response.Content.Headers.ContentDisposition?.DispositionType == "attachment" || mediaType != "text/html"))
            {
                string name = response.Content.Headers.ContentDisposition?.FileName?.Trim('"') ?? Path.GetFileName(new Uri(uri).LocalPath);
                CoreWebView2DownloadStartingEventArgs download = new CoreWebView2DownloadStartingEventArgs
                {
                    DownloadOperation = new CoreWebView2DownloadOperation { Uri = uri },
                    ResultFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads", name)
                };
                DownloadStarting?.Invoke(this, download);
                if (!download.Cancel)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(download.ResultFilePath));
                    File.WriteAllBytes(download.ResultFilePath, await response.Content.ReadAsByteArrayAsync());
                }
                NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
                return;
            }

            HtmlDocument document = new HtmlDocument();
            document.LoadHtml(await response.Content.ReadAsStringAsync());

            if (move == 1)
            {
                m_History.RemoveRange(m_Index + 1, m_History.Count - m_Index - 1);
                m_History.Add(uri);
                m_Index++;
            }
            else if (move == -1)
                m_Index--;
            else if (move == 2)
                m_Index++;

            Source = uri;
            SourceChanged?.Invoke(this, new CoreWebView2SourceChangedEventArgs());
            HistoryChanged?.Invoke(this, null);

            CoreWebView2Page page = new CoreWebView2Page { Address = uri };
            page.Title = WebUtility.HtmlDecode(document.DocumentNode.SelectSingleNode("//title")?.InnerText.Trim() ?? uri);
            foreach (HtmlNode link in document.DocumentNode.Descendants("a").Where(a => a.GetAttributeValue("href", "") != ""))
            {
                page.Links.Add((WebUtility.HtmlDecode(link.InnerText.Trim()), new Uri(new Uri(uri), link.GetAttributeValue("href", "")).AbsoluteUri, link.GetAttributeValue("target", "") == "_blank"));
            }
            DocumentTitle = page.Title;
            DocumentTitleChanged?.Invoke(this, null);
            PageLoaded?.Invoke(page);
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());

            foreach (HtmlNode script in document.DocumentNode.Descendants("script"))
            {
                foreach (Match m in Regex.Matches(script.InnerText, @"\b(alert|confirm)\(\s*([""'])(.*?)\2\s*\)"))
                {
                    CoreWebView2ScriptDialogOpeningEventArgs dialog = new CoreWebView2ScriptDialogOpeningEventArgs
                    {
                        Kind = m.Groups[1].Value == "alert" ? CoreWebView2ScriptDialogKind.Alert : CoreWebView2ScriptDialogKind.Confirm,
                        Message = m.Groups[3].Value
                    };
                    // The event is raised even while default dialogs are enabled, and the built-in
                    // box follows it, where WebView2 raises ScriptDialogOpening only when
                    // AreDefaultScriptDialogsEnabled is false. The dialogs come from a text search
                    // of script blocks after the page has loaded, not from running any script.
                    ScriptDialogOpening?.Invoke(this, dialog);
                    if (Settings.AreDefaultScriptDialogsEnabled)
                        System.Windows.Forms.MessageBox.Show(dialog.Message);
                }
            }
        }
    }
}
