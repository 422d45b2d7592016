using System;
using System.Text;

namespace LorlaTor.CardReader.Data
{
    public static class DataProcessor
    {
        public static string ByteArrayToUTF8String(byte[] data)
        {
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// Separated gives "A0, 00, 00", as the fixed AID in EIDCommands is written; otherwise
        /// "A00000".
        /// </summary>
        public static string ByteArrayToHexString(byte[] data, bool separated)
        {
            return BitConverter.ToString(data).Replace("-", separated ? ", " : string.Empty);
        }
    }
}
