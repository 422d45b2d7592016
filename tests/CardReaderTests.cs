/*
 * Builds simulated card readers as text files under the fixture's cards folder and checks what
 * SmartCardCommands reads from them. Insert runs first in every test: it clears the folder, writes
 * one file per reader whose lines pair a key (ATR, EF path, APP, REC, GPO or DATA) with response
 * hex, and asserts the reader list. The Tlv and Bytes helpers build that hex, and a nested
 * template is made by hex-encoding the inner TLVs, turning them back into bytes with Bytes and
 * wrapping them again. Each test then addresses one reader by its index and checks the text or
 * JSON the commands return.
 */
using LorlaTor.CardReader;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace LorlaTor.Tests
{
    public class CardReaderTests
    {
        /// <summary>
        /// Writes tag, length and value as uppercase hex with a one-byte length below 0x80, so
        /// Tlv("0F", "11") gives "0F" + "02" + "3131"; a 200-byte value gets the BER long-form
        /// prefix "81" and then "C8".
        /// </summary>
        static string Tlv(string tag, byte[] value)
        {
            return tag + (value.Length < 0x80 ? "" : "81") + value.Length.ToString("X2") + BitConverter.ToString(value).Replace("-", "");
        }

        static string Tlv(string tag, string value)
        {
            return Tlv(tag, Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// Turns each pair of hex digits into one byte, so Bytes("0A0B") gives { 0x0A, 0x0B }; a
        /// trailing odd digit is dropped by the integer division.
        /// </summary>
        static byte[] Bytes(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        /// <summary>
        /// 700 bytes whose values wrap past 255, so the photo is far longer than a one-byte length
        /// and a cut or reordered copy would not match its Base64 in the identity test.
        /// </summary>
        static readonly byte[] s_Photo = Enumerable.Range(0, 700).Select(i => (byte)(i * 7)).ToArray();

        /// <summary>
        /// Puts the cards in readers named 0 identity, 1 payment, 2 other and 3 empty, and lists them.
        /// </summary>
        static void Insert()
        {
            // Clearing old files first leaves exactly the four readers written here, named so that
            // their leading digits order them.
            string folder = Path.Combine(Fixture.Folder, "cards");
            foreach (string file in Directory.GetFiles(folder))
                File.Delete(file);

            string identity = Tlv("01", "591000000001") + Tlv("02", Bytes("0A0B")) + Tlv("07", "Janssens") + Tlv("08", "Els Anna") + Tlv("0F", "11") + Tlv("0D", "F");
            string address = Tlv("01", "Kerkstraat 1") + Tlv("02", "9000") + Tlv("03", "Gent");
            // The photo file is raw hex with no TLV around it, and the details are expected to
            // return all 700 bytes of it.
            File.WriteAllText(Path.Combine(folder, "0 identity"), "ATR=3B98\nEF 3F00DF014031=" + identity + "\nEF 3F00DF014033=" + address + "\nEF 3F00DF014035=" + BitConverter.ToString(s_Photo).Replace("-", ""));

            // The payment reader is selected by its PSE first; the PSE's FCI holds tag 88 set to
            // 01, the SFI of its directory, which is why the directory record is keyed REC pse 1
            // 1.
            string pse = "315041592E5359532E4444463031";
            string aid = "A0000000031010";
            // Directory entry 61 carries the application's AID under 4F, its label under 50 and
            // priority 87; the card type is expected to echo the AID and label.
            string entry = Tlv("61", Bytes(Tlv("4F", Bytes(aid)) + Tlv("50", "VISA") + Tlv("87", Bytes("02"))));
            string record = Tlv("70", Bytes(Tlv("5A", Bytes("4111111111111111")) + Tlv("5F20", "DOE/JOHN")));
            // The GPO answer's AFL 10020200 names SFI 0x10 >> 3 = 2 with records 2 to 2, so the
            // one record the details should read is keyed REC aid 2 2; the DATA line answers the
            // CPLC request.
            File.WriteAllText(Path.Combine(folder, "1 payment"), "ATR=3B68\nAPP " + pse + "=" + Tlv("6F", Bytes(Tlv("A5", Bytes(Tlv("88", Bytes("01")))))) +
                "\nREC " + pse + " 1 1=" + Tlv("70", Bytes(entry)) + "\nAPP " + aid + "=" + Tlv("6F", Bytes(Tlv("84", Bytes(aid)))) +
                "\nGPO " + aid + "=" + Tlv("77", Bytes(Tlv("82", Bytes("1980")) + Tlv("94", Bytes("10020200")))) + "\nREC " + aid + " 2 2=" + record + "\nDATA 9F7F=9F7F0111");
            File.WriteAllText(Path.Combine(folder, "2 other"), "ATR=3B00\n");
            File.WriteAllText(Path.Combine(folder, "3 empty"), "");

            // The list is JSON mapping each reader's index, as a string, to its name, and every
            // later call addresses a reader by that index.
            Assert.Equal("{\"0\":\"0 identity\",\"1\":\"1 payment\",\"2\":\"2 other\",\"3\":\"3 empty\"}", SmartCardCommands.GetCardReaderList());
        }

        [Fact]
        public void AnUnknownReaderIdAndAnEmptyReaderHaveNoCard()
        {
            Insert();
            // An index with no reader fails with an error code rather than just reporting no card.
            Assert.False(SmartCardCommands.CheckCardInserted("7", out string error));
            Assert.Equal("invalidCardReaderID", error);
            // An empty file still counts as a connected reader, but with no ATR it holds no card
            // and its type is an empty object.
            Assert.True(SmartCardCommands.CheckCardReaderConnected("3", out error));
            Assert.False(SmartCardCommands.CheckCardInserted("3", out error));
            Assert.Equal("{}", SmartCardCommands.GetCardType("3", out error));
        }

        [Fact]
        public void AnIdentityCardsDetailsHoldItsNamesAddressAndWholePhoto()
        {
            Insert();
            Assert.Equal("{BEID}", SmartCardCommands.GetCardType("0", out string error));
            JObject details = JObject.Parse(SmartCardCommands.GetCardDetails("0", out error));

            // The ATR comes back as comma-separated bytes, and the document type code 11 under tag
            // 0F as the label Foreigner card A.
            Assert.Equal("3B, 98", (string)details["ColdATR"]);
            Assert.Equal("Janssens", (string)details["TLV"][0]["Name"]);
            Assert.Equal("Els Anna", (string)details["TLV"][0]["Given Names"]);
            Assert.Equal("Foreigner card A", (string)details["TLV"][0]["Document Type"]);
            Assert.Equal("0A0B", (string)details["TLV"][0]["Chip Number"]);
            Assert.Equal("Kerkstraat 1", (string)details["TLV"][1]["Street"]);
            Assert.Equal("9000", (string)details["TLV"][1]["Postal Code"]);
            Assert.Equal(Convert.ToBase64String(s_Photo), (string)details["TLV"][2]["Photo Data"]);
        }

        [Fact]
        public void APaymentCardsTypeNamesItsApplicationAndItsDetailsHoldTheRecordsItsAflNames()
        {
            Insert();
            JObject type = JObject.Parse(SmartCardCommands.GetCardType("1", out string error));
            Assert.Equal("A0000000031010", (string)type["EMV"][0]["AID"]);
            Assert.Equal("VISA", (string)type["EMV"][0]["Label"]);

            JObject details = JObject.Parse(SmartCardCommands.GetCardDetails("1", out error));
            // AIDs use the same comma-separated byte form as the ATR, while record values stay
            // plain hex, so 5F20 is the hex of the UTF-8 bytes Tlv wrote.
            Assert.Equal("A0, 00, 00, 00, 03, 10, 10", (string)details["AIDs"][0]);
            Assert.Equal("4111111111111111", (string)details["TLV"][0]["5A"]);
            Assert.Equal("444F452F4A4F484E", (string)details["TLV"][0]["5F20"]);
            Assert.Equal("9F7F0111", (string)details["CPLC"]);
        }

        [Fact]
        public void ACardThatIsNeitherHasNoTypeNorDetails()
        {
            Insert();
            // With only an ATR the type is an empty object, while the details are an empty string
            // rather than JSON.
            Assert.Equal("{}", SmartCardCommands.GetCardType("2", out string error));
            Assert.Equal(string.Empty, SmartCardCommands.GetCardDetails("2", out error));
        }
    }
}
