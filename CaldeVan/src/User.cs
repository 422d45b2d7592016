using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{
    /// <summary>
    /// The signed-in session; null until a passcode has been accepted.
    /// </summary>
    public static class User
    {
        public static PasscodeResult PasscodeResult
        {
            get;
            internal set;
        }

        /// <summary>
        /// Returns false, leaving the session as it was, for a passcode the server refuses. The
        /// key is worked out here and on the server from the account's uuid, and never sent.
        /// </summary>
        public static async Task<bool> SignIn(string passcode)
        {
            FormUrlEncodedContent form = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>() {
                    new KeyValuePair<string,string>("cmd", "passcode"),
                    new KeyValuePair<string,string>("passcode", passcode),
                    new KeyValuePair<string,string>("device_identity", SystemUtility.GetDeviceIdentity)
                });

            HttpRequest http = new HttpRequest();
            JObject json = JObject.Parse(await http.Post(Globals.API, form));
            if (!(bool)json["success"])
                return false;

            PasscodeResult = new PasscodeResult()
            {
                Token = (string)json["token"],
                Key = SecurityUtility.GetKeyWithPinCode((string)json["uuid"], passcode),
                WebToken = (string)json["webToken"],
                HomeURL = (string)json["homeURL"],
                HomeURLToken = (string)json["homeURLToken"],
                CanOpenNewTab = (bool)json["canOpenNewTab"],
                CanOpenSearchPanel = (bool)json["canOpenSearchPanel"],
                LogHardwareEvents = (bool)json["logHardwareEvents"],
                DeviceRestrictions = (string)json["deviceRestrictions"],
                AllowDevices = json["allowDevices"].Select(d => (string)d).ToList(),
                BlockDevices = json["blockDevices"].Select(d => (string)d).ToList(),
                Tabs = json["tabs"].Select(t => new TabData() { URL = (string)t["url"], Token = (string)t["token"], Selected = (bool)t["selected"], CanClose = (bool)t["canClose"] }).ToList()
            };
            return true;
        }
    }
}
