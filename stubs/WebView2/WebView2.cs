// Stand-in for the WebView2 WinForms control (see Core.cs): it shows the page's title, address
// and links, and a click on a link follows it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
    }

    public class WebView2 : Control, ISupportInitialize
    {
        readonly FlowLayoutPanel m_Page;
        Uri m_PendingSource;

        public WebView2()
        {
            m_Page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, BackColor = Color.White, Padding = new Padding(12) };
            Controls.Add(m_Page);
        }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public CoreWebView2 CoreWebView2 { get; private set; }
        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        /// <summary>
        /// Stored but never applied, where WebView2 scales the page by it.
        /// </summary>
        public double ZoomFactor { get; set; } = 1;

        public Color DefaultBackgroundColor
        {
            get { return m_Page.BackColor; }
            set { m_Page.BackColor = value; }
        }

        /// <summary>
        /// Set before CoreWebView2 exists, the address is loaded once it has been created.
        /// </summary>
        public Uri Source
        {
            get { return CoreWebView2 == null ? m_PendingSource : new Uri(CoreWebView2.Source); }
            set
            {
                // Unlike WebView2, where setting Source starts creating CoreWebView2, the address
                // here waits for a call to EnsureCoreWebView2Async.
                if (CoreWebView2 == null)
                    m_PendingSource = value;
                else
                    CoreWebView2.Navigate(value.AbsoluteUri);
            }
        }

        public async Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 != null)
                return;

            // The browser process starts in the background: the caller goes on before the view is
            // ready, and it is ready on a later message.
            await Task.Yield();
            CoreWebView2 = new CoreWebView2(environment ?? await CoreWebView2Environment.CreateAsync());
            CoreWebView2.PageLoaded += ShowPage;
            CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
            if (m_PendingSource != null)
                CoreWebView2.Navigate(m_PendingSource.AbsoluteUri);
        }

        public void BeginInit() { }

        public void EndInit() { }

        void ShowPage(CoreWebView2Page page)
        {
            m_Page.SuspendLayout();
            foreach (Control control in m_Page.Controls)
                control.Dispose();
            m_Page.Controls.Clear();

            m_Page.Controls.Add(new Label { Text = page.Title, AutoSize = true, UseMnemonic = false, Font = new Font(Font.FontFamily, 16, FontStyle.Bold) });
            m_Page.Controls.Add(new Label { Text = page.Address, AutoSize = true, UseMnemonic = false, ForeColor = Color.DimGray });
            foreach (var (text, address, newWindow) in page.Links)
            {
                LinkLabel link = new LinkLabel { Text = text.Length > 0 ? text : address, AutoSize = true, UseMnemonic = false, Margin = new Padding(3, 8, 3, 0) };
                link.LinkClicked += (s, e) => CoreWebView2.FollowLink(address, newWindow);
                m_Page.Controls.Add(link);
            }
            m_Page.ResumeLayout();
        }
    }
}
