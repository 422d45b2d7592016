/*
 * Two EventArgs subclasses, each carrying one settable string value to event handlers.
 */
using System;
using System.Runtime.Remoting.Messaging;
using Microsoft.Web.WebView2.WinForms;

namespace LorlaTor
{
    public class NewLinkEventArgs : EventArgs
    {
        public string Uri { get; set; }
    }

    public class InvalidLinkEventArgs : EventArgs
    {
        public string Link { get; set; }
    }
}
