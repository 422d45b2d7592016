/*
 * Asks the server whether a URL may be opened. It posts the account_url command with the passcode
 * token, the device identity and the URL encrypted with the session key. The JSON reply becomes a
 * PhishingProtectionData.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{
    public static class PhishingProtection
    {
        public static async Task<PhishingProtectionData> CheckURL(string url)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "account_url"),
                    new KeyValuePair<string,string>("token", User.PasscodeResult.Token),
                    new KeyValuePair<string,string>("device_identity", SystemUtility.GetDeviceIdentity),
                    new KeyValuePair<string,string>("url", SecurityUtility.Encrypt(url, User.PasscodeResult.Key))
                });

            HttpRequest http = new HttpRequest();
            string response = await http.Post(Globals.API, form);
            JObject json = JObject.Parse(response);

            // The reply must contain url, allowed, geoBlock and phishing, or ToString on the
            // missing token throws. The three flags go through bool.Parse, which accepts true or
            // false in any case and throws on anything else.
            return new PhishingProtectionData() { URL = json["url"].ToString(), Allowed = bool.Parse(json["allowed"].ToString()), GeoBlock = bool.Parse(json["geoBlock"].ToString()), Phishing = bool.Parse(json["phishing"].ToString()) };
        }
    }
}
