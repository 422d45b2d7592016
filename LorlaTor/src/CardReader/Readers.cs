/*
 * Keeps a process-wide map from integer keys to reader names.
 */
using System.Collections.Generic;

namespace LorlaTor.CardReader
{
    public static class Readers
    {
        public static Dictionary<int, string> ConnectedReaders = new Dictionary<int, string>();
    }
}
