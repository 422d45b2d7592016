/*
 * Sends typed text to the server's autosuggest command and turns the JSON reply into a list of
 * suggestions, each with a text and a URL. The text is encrypted with the session key, and the
 * session token goes with it, so User.PasscodeResult must be set before any call.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{
    public static class Autosuggest
    {
        /// <summary>
        /// The server's suggestions for typed text, which is encrypted with the session key.
        /// </summary>
        public static async Task<AutosuggestResult> GetSuggestions(string text)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "autosuggest"),
                    new KeyValuePair<string,string>("token", User.PasscodeResult.Token),
                    new KeyValuePair<string,string>("text", SecurityUtility.Encrypt(text, User.PasscodeResult.Key))
                });

            HttpRequest http = new HttpRequest();
            // The reply body is parsed as one JSON object. That object must hold an "items" array
            // for the projection below.
            JObject json = JObject.Parse(await http.Post(Globals.API, form));

            // Each item's text and url are read by string cast, so a missing one gives null rather
            // than an empty string.
            return new AutosuggestResult() { Items = json["items"].Select(i => new AutosuggestData() { Text = (string)i["text"], URL = (string)i["url"] }).ToList() };
        }
    }
}
