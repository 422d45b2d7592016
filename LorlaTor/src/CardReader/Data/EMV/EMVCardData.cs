/*
 * Keeps card data in process-wide static fields: the lists start empty and the byte arrays stay
 * null until other code assigns them.
 */
using LorlaTor.CardReader.Models;
using System.Collections.Generic;

namespace LorlaTor.CardReader.Data.EMV
{
    public static class EMVCardData
    {
        public static List<byte[]> AvailableAIDs = new List<byte[]> { };

        public static List<ADFModel> AvailableADFs = new List<ADFModel> { };

        public static byte[]? ColdATR = null;
        public static byte[]? FCIofDDF = null;
        public static byte[]? FCIofDDFContactless = null;
        public static byte[]? CPLC = null;
    }
}
