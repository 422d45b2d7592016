using System.Collections.Generic;

namespace LorlaTor.CardReader.Models
{
    /// <summary>
    /// What a card read returns as JSON: its cold ATR, its applications, their data and the CPLC.
    /// </summary>
    public class JsonData
    {
        public string ColdATR { get; set; }
        public List<string> AIDs { get; set; } = new List<string>();
        public List<object> TLV { get; set; } = new List<object>();
        public string CPLC { get; set; }
    }
}
