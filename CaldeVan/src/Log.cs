/*
 * Reports file-transfer and device events to the server. Each method builds a form with cmd
 * event_notification and the session token, then posts it to Globals.API through a new
 * HttpRequest. The file events read the file's size and MD5 from disk at call time, so the file
 * must still exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{
    /// <summary>
    /// Each method returns its task: a caller need not await it, and an exception thrown here
    /// stays in the task instead of reaching the caller's thread. All need a passcode session in
    /// User.PasscodeResult.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// The remote url goes in url_from and the local path in url_to. Every field after session
        /// passes through SecurityUtility.Encrypt with the session key. FileInfo.Length throws if
        /// path names no file, so call this after the download has completed.
        /// </summary>
        public static async Task RegisterDownloadEvent(string url, string path)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "event_notification"),
                    new KeyValuePair<string,string>("session", User.PasscodeResult.Token),
                    new KeyValuePair<string,string>("event_type", SecurityUtility.Encrypt("download", User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("file_name", SecurityUtility.Encrypt(Path.GetFileName(path), User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("file_size", SecurityUtility.Encrypt(new FileInfo(path).Length.ToString(), User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("url_from", SecurityUtility.Encrypt(url, User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("url_to", SecurityUtility.Encrypt(path, User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("file_hash", SecurityUtility.Encrypt(FileUtility.CalculateMD5(path), User.PasscodeResult.Key))
                });

            HttpRequest http = new HttpRequest();
            await http.Post(Globals.API, form);
        }

        /// <summary>
        /// Here the direction is reversed from the download event: the local path goes in url_from
        /// and the remote url in url_to.
        /// </summary>
        public static async Task RegisterUploadEvent(string url, string path)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "event_notification"),
                    new KeyValuePair<string,string>("session", User.PasscodeResult.Token),
                    new KeyValuePair<string,string>("event_type", SecurityUtility.Encrypt("upload", User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("file_name", Path.GetFileName(path)),
                    new KeyValuePair<string,string>("file_size", new FileInfo(path).Length.ToString()),
                    new KeyValuePair<string,string>("url_from", path),
                    new KeyValuePair<string,string>("url_to", url),
                    new KeyValuePair<string,string>("file_hash", FileUtility.CalculateMD5(path))
                });

            HttpRequest http = new HttpRequest();
            await http.Post(Globals.API, form);
        }

        /// <summary>
        /// The lock flag is sent as the encrypted text 1 for true or 0 for false. eventType and
        /// deviceName are forwarded as given, each encrypted with the session key.
        /// </summary>
        public static async Task RegisterDeviceStateChangedEvent(string eventType, string deviceName, bool @lock)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "event_notification"),
                    new KeyValuePair<string,string>("session", User.PasscodeResult.Token),
                    new KeyValuePair<string,string>("event_type", SecurityUtility.Encrypt(eventType, User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("device_name", SecurityUtility.Encrypt(deviceName, User.PasscodeResult.Key)),
                    new KeyValuePair<string,string>("lock", SecurityUtility.Encrypt($"{(@lock ? 1 : 0)}", User.PasscodeResult.Key))
                });

            HttpRequest http = new HttpRequest();
            await http.Post(Globals.API, form);
        }
    }
}
