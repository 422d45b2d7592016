// Stand-in for the LorlaTor server, which can't be had here: a small HTTP server on loopback
// answering the calls the program makes, with accounts from accounts.json.
//
// Protocol (every POST is a form to the base address, every answer JSON unless said otherwise):
//   cmd=passcode, passcode, device_identity
//       {"success":false} for an unknown passcode, or {"success":true, "uuid", "token", "webToken",
//       "homeURL", "homeURLToken", "canOpenNewTab", "canOpenSearchPanel", "logHardwareEvents",
//       "deviceRestrictions", "allowDevices", "blockDevices", "tabs":[{"url", "token", "selected",
//       "canClose"}]}. The session's key is SecurityUtility.GetKeyWithPinCode(uuid, passcode) on
//       both sides, never sent.
//   cmd=account_url, token, device_identity, url (encrypted)
//       {"url", "allowed", "geoBlock", "phishing"} from the account's lists of refused sites.
//   cmd=autosuggest, token, text (encrypted)
//       {"items":[{"text", "url"}]}: the sites whose title or address holds the text.
//   cmd=event_notification, session, event_type (encrypted), and the event's fields (encrypted
//       but for an upload's): appended, decrypted, as one JSON line to the log file; answers {}.
//   GET ?cmd=searchKeywords&session=…[&q=… encrypted]: an HTML page with the decrypted query
//       and the sites that match it.
// Pages: /tab/… (401 without the tab's token as "Authorization: Bearer"), /home (401 without an
// account's homeURLToken), /site/…, /files/… (an attachment; /files/private… only with one of the
// accounts' tokens, so that a download made without it fails) and /favicon.png.
using CaldeVan;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace LorlaTorServer
{
    public class Server
    {
        static readonly byte[] s_Favicon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        readonly HttpListener m_Listener = new HttpListener();
        readonly JObject m_Data;
        readonly string m_LogFile;
        readonly ConcurrentDictionary<string, Tuple<JObject, string>> m_Sessions = new ConcurrentDictionary<string, Tuple<JObject, string>>();

        public string BaseAddress { get; }

        public Server(string baseAddress, string accountsFile, string logFile)
        {
            BaseAddress = baseAddress;
            m_Data = JObject.Parse(File.ReadAllText(accountsFile));
            m_LogFile = logFile;
            m_Listener.Prefixes.Add(baseAddress);
        }

        public static void Main(string[] args)
        {
            string folder = Path.GetDirectoryName(typeof(Server).Assembly.Location);
            Server server = new Server(args.Length > 0 ? args[0] : "http://127.0.0.1:8765/", args.Length > 1 ? args[1] : Path.Combine(folder, "accounts.json"), args.Length > 2 ? args[2] : "events.log");
            server.Start();
            Console.WriteLine("Listening on " + server.BaseAddress);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            m_Listener.Start();
            Task.Run(async () =>
            {
                while (m_Listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await m_Listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                    ThreadPoolHandle(context);
                }
            });
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        void ThreadPoolHandle(HttpListenerContext context)
        {
            Task.Run(() =>
            {
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            });
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.HttpMethod == "POST")
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                Write(context, "application/json", Command(form).ToString(Formatting.None));
                return;
            }

            string path = request.Url.AbsolutePath;
            if (request.QueryString["cmd"] == "searchKeywords")
                Write(context, "text/html", SearchPage(request.QueryString["session"], request.QueryString["q"]));
            else if (path == "/favicon.png")
                Write(context, "image/png", s_Favicon);
            else if (path.StartsWith("/files/private") && !Accounts.Any(a => Tokens(a).Contains(request.Headers["Authorization"])))
            {
                context.Response.StatusCode = 401;
                Write(context, "text/html", Page("Unauthorized", ""));
            }
            else if (path.StartsWith("/files/"))
            {
                context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(path) + "\"");
                Write(context, "application/octet-stream", Encoding.UTF8.GetBytes("File " + path + " served by the LorlaTor server stand-in.\n"));
            }
            else if (path.StartsWith("/tab/"))
            {
                JToken tab = Accounts.SelectMany(a => a["tabs"]).FirstOrDefault(t => (string)t["path"] == path);
                if (tab == null || request.Headers["Authorization"] != "Bearer " + (string)tab["token"])
                {
                    context.Response.StatusCode = 401;
                    Write(context, "text/html", Page("Unauthorized", ""));
                    return;
                }
                Write(context, "text/html", Page("Tab " + path.Substring(5), Links()));
            }
            else if (path == "/home" && !Accounts.Any(a => request.Headers["Authorization"] == "Bearer " + (string)a["homeURLToken"]))
            {
                context.Response.StatusCode = 401;
                Write(context, "text/html", Page("Unauthorized", ""));
            }
            else if (path == "/home")
                Write(context, "text/html", Page("Home", Links()));
            else if (path.StartsWith("/site/"))
            {
                JToken site = m_Data["sites"].FirstOrDefault(s => (string)s["path"] == path);
                string script = path == "/site/alert" ? "<script>alert(\"Hello from the page with an alert\");</script>" : "";
                if (site == null)
                {
                    context.Response.StatusCode = 404;
                    Write(context, "text/html", Page("Not found", ""));
                }
                else
                    Write(context, "text/html", Page((string)site["title"], "<a href=\"/home\">Home</a>" + script));
            }
            else
            {
                context.Response.StatusCode = 404;
                Write(context, "text/html", Page("Not found", ""));
            }
        }

        IEnumerable<JToken> Accounts => m_Data["accounts"];

        static IEnumerable<string> Tokens(JToken account)
        {
            return account["tabs"].Select(t => (string)t["token"]).Concat(new[] { (string)account["webToken"], (string)account["homeURLToken"] }).Select(t => "Bearer " + t);
        }

        JObject Command(System.Collections.Specialized.NameValueCollection form)
        {
            switch (form["cmd"])
            {
                case "passcode":
                    JToken account = Accounts.FirstOrDefault(a => (string)a["passcode"] == form["passcode"]);
                    if (account == null || string.IsNullOrEmpty(form["passcode"]))
                        return new JObject { ["success"] = false };

                    string uuid = Guid.NewGuid().ToString("N");
                    string token = Guid.NewGuid().ToString("N");
                    m_Sessions[token] = Tuple.Create((JObject)account, SecurityUtility.GetKeyWithPinCode(uuid, form["passcode"]));
                    return new JObject
                    {
                        ["success"] = true,
                        ["uuid"] = uuid,
                        ["token"] = token,
                        ["webToken"] = account["webToken"],
                        ["homeURL"] = BaseAddress + "home",
                        ["homeURLToken"] = account["homeURLToken"],
                        ["canOpenNewTab"] = account["canOpenNewTab"],
                        ["canOpenSearchPanel"] = account["canOpenSearchPanel"],
                        ["logHardwareEvents"] = account["logHardwareEvents"],
                        ["deviceRestrictions"] = account["deviceRestrictions"],
                        ["allowDevices"] = account["allowDevices"],
                        ["blockDevices"] = account["blockDevices"],
                        ["tabs"] = new JArray(account["tabs"].Select(t => new JObject { ["url"] = BaseAddress + ((string)t["path"]).TrimStart('/'), ["token"] = t["token"], ["selected"] = t["selected"], ["canClose"] = t["canClose"] }))
                    };

                case "account_url":
                    var session = m_Sessions[form["token"]];
                    string url = SecurityUtility.Decrypt(form["url"], session.Item2);
                    Func<string, bool> listed = list => session.Item1[list].Any(p => url.Contains((string)p));
                    return new JObject { ["url"] = url, ["allowed"] = !listed("notAllowed"), ["geoBlock"] = listed("geoBlock"), ["phishing"] = listed("phishing") };

                case "autosuggest":
                    string text = SecurityUtility.Decrypt(form["text"], m_Sessions[form["token"]].Item2);
                    return new JObject { ["items"] = new JArray(Matches(text).Select(s => new JObject { ["text"] = s["title"], ["url"] = BaseAddress + ((string)s["path"]).TrimStart('/') })) };

                case "event_notification":
                    string key = m_Sessions[form["session"]].Item2;
                    string eventType = SecurityUtility.Decrypt(form["event_type"], key);
                    JObject line = new JObject { ["time"] = DateTime.Now.ToString("s"), ["session"] = form["session"], ["event_type"] = eventType };
                    foreach (string name in form.AllKeys.Where(k => k != "cmd" && k != "session" && k != "event_type"))
                        line[name] = eventType == "upload" ? form[name] : SecurityUtility.Decrypt(form[name], key);
                    lock (m_LogFile)
                        File.AppendAllText(m_LogFile, line.ToString(Formatting.None) + Environment.NewLine);
                    return new JObject();

                default:
                    return new JObject { ["success"] = false };
            }
        }

        IEnumerable<JToken> Matches(string text)
        {
            string[] words = (text ?? "").ToLower().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return m_Data["sites"].Where(s => words.Any(w => ((string)s["title"]).ToLower().Contains(w) || ((string)s["path"]).Contains(w)));
        }

        string SearchPage(string session, string query)
        {
            string text = query == null || !m_Sessions.TryGetValue(session ?? "", out var found) ? "" : SecurityUtility.Decrypt(query, found.Item2);
            string links = string.Concat(Matches(text).Select(s => "<a href=\"" + BaseAddress + ((string)s["path"]).TrimStart('/') + "\" target=\"_blank\">" + HttpUtility.HtmlEncode((string)s["title"]) + "</a>"));
            return Page("Search: " + text, links);
        }

        /// <summary>
        /// The page's links: sites by their paths, one opening a new window, a refused one and two
        /// files.
        /// </summary>
        string Links()
        {
            return "<a href=\"/site/news\">Company News</a><a href=\"/site/weather\" target=\"_blank\">Weather Today (new window)</a>" +
                "<a href=\"/site/alert\">Page With Alert</a><a href=\"/site/phishing\">Phishing Bank Login</a><a href=\"/site/games\">Games Portal</a>" +
                "<a href=\"/files/report.txt\">report.txt</a><a href=\"/files/private.txt\">private.txt</a>";
        }

        string Page(string title, string body)
        {
            return "<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title><link rel=\"icon\" href=\"" + BaseAddress + "favicon.png\"></head><body><h1>" + HttpUtility.HtmlEncode(title) + "</h1>" + body + "</body></html>";
        }

        static void Write(HttpListenerContext context, string type, string text)
        {
            Write(context, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        static void Write(HttpListenerContext context, string type, byte[] data)
        {
            context.Response.ContentType = type;
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }
    }
}
