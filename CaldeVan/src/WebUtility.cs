/*
 * Fetches a web page's favicon as an image, and also checks URLs and downloads files. GetFavIcon
 * first rejects non-HTTP(S) URLs, then asks CanGetFavicon for a HEAD check that the address serves
 * HTML. It then downloads the page, picks the first link whose rel is icon or shortcut icon, and
 * downloads that file. The file is decoded as an icon or as a general image. A null result means
 * the URL, the content type or the page gave no usable icon.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{

    public static class WebUtility
    {
        public static bool IsURLValid(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }


        public static async Task<Image> GetFavIcon(string url)
        {
            // Sets the allowed TLS versions for the whole process, not only for this request.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            if (!IsURLValid(url))
            {
                return null;
            }

            if (!await CanGetFavicon(url))
            {
                return null;
            }

            HttpClient httpClient = new HttpClient();
            string htmlDom = await httpClient.GetStringAsync(url);
            httpClient.Dispose();
            HtmlAgilityPack.HtmlDocument htmlDocument = new HtmlAgilityPack.HtmlDocument();
            htmlDocument.LoadHtml(htmlDom);
            IEnumerable<HtmlNode> graphicLinks = htmlDocument.DocumentNode.Descendants("link");
            List<HtmlNode> foundLinks = new List<HtmlNode>();
            foreach (HtmlNode entry in graphicLinks)
            {
                string rel = entry.GetAttributeValue("rel", "").ToLower();
                // Only these exact rel values match after lowercasing, so "Shortcut Icon" counts
                // but "apple-touch-icon" does not.
                if (rel.Equals("shortcut icon") || rel.Equals("icon"))
                {
                    foundLinks.Add(entry);
                }
            }

            if (foundLinks.Count > 0)
            {
                string iconLink = foundLinks[0].Attributes["href"].Value;
                // The link is read as the page's browser reads it: absolute, or relative to the
                // page's own address, scheme and port.
                Uri uri = new Uri(new Uri(url), iconLink);

                WebClient webClient = new WebClient();
                byte[] arrImage = await webClient.DownloadDataTaskAsync(uri);
                webClient.Dispose();

                // Takes the text after the last dot of the full address. ".../favicon.ico" gives
                // "ico", but "favicon.ico?v=2" gives "ico?v=2" and goes to the general image path.
                int idx = uri.AbsoluteUri.LastIndexOf('.') + 1;
                if (uri.AbsoluteUri.Substring(idx, uri.AbsoluteUri.Length - idx).ToLower().Equals("ico"))
                {
                    System.Drawing.Icon icon = null;

                    using (MemoryStream memstr = new MemoryStream(arrImage))
                    {
                        icon = new System.Drawing.Icon(memstr);
                    }

                    using (icon)
                    {
                        return icon.ToBitmap();
                    }
                }

                // The image reads its stream for as long as it lives, so the stream stays open.
                return Image.FromStream(new MemoryStream(arrImage));

            }
            return null;

        }

        public static async Task<bool> CanGetFavicon(string url)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            httpWebRequest.Method = "HEAD";
            httpWebRequest.Timeout = 2000;
            // Timeout holds only for GetResponse, so the asynchronous call is aborted after it here.
            Task<WebResponse> response = httpWebRequest.GetResponseAsync();
            // If the HEAD request takes longer than 2000 ms it is aborted, and the await below
            // then throws instead of returning.
            if (await Task.WhenAny(response, Task.Delay(httpWebRequest.Timeout)) != response)
                httpWebRequest.Abort();
            HttpWebResponse httpWebResponse = (HttpWebResponse)await response;
            String type = httpWebResponse.ContentType;
            httpWebResponse.Close();

            // A header such as "text/html; charset=utf-8" also matches.
            return type.Contains("text/html");
        }

        public static async Task DownloadFile(string url, string path)
        {
            // The blocking download runs on the thread pool. Its exceptions surface when the
            // returned task is awaited.
            await Task.Run(delegate
            {
                WebClient webClient = new WebClient();
                webClient.DownloadFile(url, path);
            });

        }

    }

}
