/*
 * Holds what the server returns for an accepted passcode: the session token and key that later
 * requests send, the home page and its token, the switches for new tabs, the search panel and
 * hardware event logging, the device rules, and the tabs to open. Every setter is internal, so
 * code outside the assembly can only read a session.
 */
using System.Collections.Generic;

namespace CaldeVan
{
    /// <summary>
    /// The session the server opens for an accepted passcode: its tokens, its key and its rules.
    /// </summary>
    public class PasscodeResult
    {
        /// <summary>
        /// Sent as the "token" field with each command, as Autosuggest does.
        /// </summary>
        public string Token
        {
            get;
            internal set;
        }

        /// <summary>
        /// Passed to SecurityUtility.Encrypt to encrypt text before it is sent, as Autosuggest does
        /// with the typed text.
        /// </summary>
        public string Key
        {
            get;
            internal set;
        }

        public string WebToken
        {
            get;
            internal set;
        }

        public string HomeURL
        {
            get;
            internal set;
        }

        public string HomeURLToken
        {
            get;
            internal set;
        }

        public bool CanOpenNewTab
        {
            get;
            internal set;
        }

        public bool CanOpenSearchPanel
        {
            get;
            internal set;
        }

        public bool LogHardwareEvents
        {
            get;
            internal set;
        }

        /// <summary>
        /// "noRestrictions", "allowDevices" or "blockDevices".
        /// </summary>
        public string DeviceRestrictions
        {
            get;
            internal set;
        }

        public List<string> AllowDevices
        {
            get;
            internal set;
        }

        public List<string> BlockDevices
        {
            get;
            internal set;
        }

        /// <summary>
        /// Each TabData carries its own URL and token, and whether it starts selected and whether
        /// it can be closed.
        /// </summary>
        public List<TabData> Tabs
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// One tab the server opens for the session.
    /// </summary>
    public class TabData
    {
        public string URL
        {
            get;
            internal set;
        }

        public string Token
        {
            get;
            internal set;
        }

        public bool Selected
        {
            get;
            internal set;
        }

        public bool CanClose
        {
            get;
            internal set;
        }
    }
}
