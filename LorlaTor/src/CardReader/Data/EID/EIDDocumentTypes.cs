/*
 * Maps numeric document type codes to readable English labels, shared process-wide through one
 * static dictionary.
 */
using System.Collections.Generic;

namespace LorlaTor.CardReader.Data.EID
{
    public static class EIDDocumentTypes
    {
        /// <summary>
        /// Codes are sparse (1, 6, 11 to 18, 99), so indexing with an unlisted code throws
        /// KeyNotFoundException; TryGetValue avoids that.
        /// </summary>
        public static Dictionary<int, string> Types = new Dictionary<int, string>
        {
            { 1, "Belgian citizen" },
            { 6, "Kids card (< 12 year)" },
            { 11, "Foreigner card A" },
            { 12, "Foreigner card B" },
            { 13, "Foreigner card C" },
            { 14, "Foreigner card D" },
            { 15, "Foreigner card E" },
            { 16, "Foreigner card E+" },
            { 17, "Foreigner card F" },
            { 18, "Foreigner card F+" },
            { 99, "Orange card" }
        };
    }
}
