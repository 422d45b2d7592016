/*
 * Reads the identity, address and photo files from an identity card over PC/SC and turns them into
 * one JSON string. Each public method opens its own context and a shared IsoReader. ReadFile and
 * ReadPhotoFile select a file by path and read it with READ BINARY, and retry with the exact
 * length when the card answers 6C. ReadData then picks the requested tags out of the TLV-encoded
 * file content. TryReadEIDData only probes the address file, while ReadEIDData reads every file,
 * adds the ATR and CPLC data, and serializes the models.
 */
using Great.EmvTags;
using Newtonsoft.Json;
using LorlaTor.CardReader.Data;
using LorlaTor.CardReader.Data.EID;
using LorlaTor.CardReader.Models;
using LorlaTor.CardReader.Models.EID;
using PCSC;
using PCSC.Iso7816;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LorlaTor.CardReader
{
    public class EIDCommands
    {
        /// <summary>
        /// Succeeds only when the address file can be selected and read with a 90 00 status. The
        /// other files are not touched, so SmartCardCommands.GetCardType can use this as a light
        /// probe.
        /// </summary>
        public static bool TryReadEIDData(string readerName)
        {
            using (var context = ContextFactory.Instance.Establish(SCardScope.System))
            {
                using (var isoReader = new IsoReader(context, readerName, SCardShareMode.Shared, SCardProtocol.Any, false))
                {
                    var addressModel = ReadFile(isoReader, EIDFileLocations.ADDRESS_FILE_LOCATION, EIDTags.ADDRESS_TAGS);

                    return addressModel != null;
                }
            }
        }
        public static string ReadEIDData(string readerName)
        {
            using (var context = ContextFactory.Instance.Establish(SCardScope.System))
            {
                using (var isoReader = new IsoReader(context, readerName, SCardShareMode.Shared, SCardProtocol.Any, false))
                {
                    // Taken from the reader's status for the same reader name, and may be null,
                    // which is checked before it is serialized.
                    var atr = SmartCardCommands.GetColdAtr(context, readerName);

                    // The dictionaries are indexed below without a null check, so both files must
                    // read successfully. A tag missing from a file that was read gives an empty
                    // byte array, not an exception.
                    var addressModel = ReadFile(isoReader, EIDFileLocations.ADDRESS_FILE_LOCATION, EIDTags.ADDRESS_TAGS);
                    var identityModel = ReadFile(isoReader, EIDFileLocations.IDENTITY_FILE_LOCATION, EIDTags.IDENTITY_TAGS);
                    // Base64 of the photo bytes, or null when the photo file cannot be selected.
                    var photoData = ReadPhotoFile(isoReader, EIDFileLocations.PHOTO_FILE_LOCATION);
                    // An empty array when GET DATA does not end with 90 00.
                    var cplcData = SmartCardCommands.GetCPLCData(isoReader);

                    // Only the first entry of this list is copied into the output.
                    var listOfAids = new List<string>
                    {
                        "A0, 00, 00, 00, 30, 29, 05, 70, 00, AD, 13, 10, 01, 01, FF"
                    };

                    // Each field is the UTF-8 text of its tag, except the chip number and photo
                    // hash, which are hex. DocumentType parses its text with int.Parse before the
                    // lookup, so a missing tag gives empty text and int.Parse throws.
                    var identity = new IdentityModel()
                    {
                        Name = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.NAME]),
                        GivenNames = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.FIRST_3_GIVENNAMES]),
                        FirstLetterOfThirdGivenName = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.FIRST_LETTER]),
                        PlaceOfBirth = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.PLACE_OF_BIRTH]),
                        DateOfBirth = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.DATE_OF_BIRTH]),
                        Sex = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.SEX]),
                        NationalNumber = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.NATIONAL_NUMBER]),
                        Nationality = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.NATIONALITY]),
                        NobleCondition = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.NOBLE_CONDITION]),
                        DocumentType = EIDDocumentTypes.Types[int.Parse(DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.DOCUMENT_TYPE]))],
                        SpecialStatus = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.SPECIAL_STATUS]),
                        CardNumber = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.CARD_NUMBER]),
                        ChipNumber = DataProcessor.ByteArrayToHexString(identityModel[(byte)eIDIdentityFile.CHIP_NUMBER], false),
                        CardValidityStartDate = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.CARD_VALIDITY__START_DATE]),
                        CardValidityEndDate = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.CARD_VALIDITY__END_DATE]),
                        CardDeliveryMunicipality = DataProcessor.ByteArrayToUTF8String(identityModel[(byte)eIDIdentityFile.CARD_DELIVERY_MUNICIPALITY]),
                        HashOfPhoto = DataProcessor.ByteArrayToHexString(identityModel[(byte)eIDIdentityFile.SHA256], false)
                    };

                    var address = new AddressModel()
                    {
                        Street = DataProcessor.ByteArrayToUTF8String(addressModel[(byte)eIDAddressFile.STREET]),
                        PostalCode = DataProcessor.ByteArrayToUTF8String(addressModel[(byte)eIDAddressFile.POSTAL_CODE]),
                        Municipality = DataProcessor.ByteArrayToUTF8String(addressModel[(byte)eIDAddressFile.MUNICIPALITY])
                    };

                    var photo = new PhotoModel()
                    {
                        PhotoData = photoData
                    };

                    var jsonData = new JsonData();
                    if (atr != null)
                    {
                        jsonData.ColdATR = DataProcessor.ByteArrayToHexString(atr, true);
                    }

                    jsonData.AIDs.Add(listOfAids[0]);

                    jsonData.TLV.Add(identity);
                    jsonData.TLV.Add(address);
                    jsonData.TLV.Add(photo);

                    jsonData.CPLC = DataProcessor.ByteArrayToHexString(cplcData, false);

                    var eidCardData = JsonConvert.SerializeObject(jsonData);
                    // Removes empty JSON objects next to a comma, such as a model that serialized
                    // as {}; for example [{},{"A":1}] becomes [{"A":1}]. This is a plain text
                    // replace, so it acts anywhere in the string.
                    return eidCardData.Replace("{},", string.Empty).Replace(",{}", string.Empty);
                }
            }
        }

        /// <summary>
        /// Returns the file's tag-to-value map, or null if SELECT FILE or the final READ BINARY
        /// does not end with 90 00.
        /// </summary>
        private static Dictionary<byte, byte[]> ReadFile(IsoReader isoReader, byte[] fileLocation, IEnumerable<byte> tags)
        {
            var response = SelectFileForEIDCommand(isoReader, fileLocation);
            if (response.SW1 != 0x90 || response.SW2 != 0x00)
            {
                return null;
            }

            // Le 0 asks for up to 256 bytes. A card that wants an exact length answers 6C with
            // that length in SW2, and the read is repeated once with it.
            var response2 = ReadBinaryForEIDCommand(isoReader);
            if (response2.SW1 == 0x6C && response2.SW2 != 0x00)
            {
                response2 = ReadBinaryForEIDCommand(isoReader, le: response2.SW2);
            }
            if (response2.SW1 == 0x90 && response2.SW2 == 0x00)
            {
                return ReadData(response2.GetData(), tags.ToList());
            }

            return null;
        }

        private static string ReadPhotoFile(IsoReader isoReader, byte[] fileLocation)
        {
            var response = SelectFileForEIDCommand(isoReader, fileLocation);

            if (response.SW1 != 0x90 || response.SW2 != 0x00)
            {
                return null;
            }

            // The running offset is split into P1 (high byte) and P2 (low byte) of each READ
            // BINARY.
            short offset = 0x00;

            using (MemoryStream photoStream = new MemoryStream(4096))
            {
                // For a 600-byte file, 255 bytes are read at 0 and at 255 (P1 0x00, P2 0xFF), then
                // at 510 (P1 0x01, P2 0xFE). If the card answers 6C 5A there, the retry fetches 90
                // bytes and the loop stops.
                do
                {
                    response = ReadBinaryForEIDCommand(isoReader, (byte)(offset >> 8), (byte)(offset & 0b11111111), 255);
                    if (response.SW1 == 0x6C && response.SW2 != 0x00)
                    {
                        response = ReadBinaryForEIDCommand(isoReader, (byte)(offset >> 8), (byte)(offset & 0b11111111), response.SW2);
                    }
                    // A failing chunk ends the loop without error, and the bytes gathered so far
                    // are still returned. If the first read fails, this is an empty string.
                    if (response.SW1 != 0x90 || response.SW2 != 0x00)
                    {
                        break;
                    }

                    photoStream.Write(response.GetData(), 0, response.GetData().Length);
                    // A chunk shorter than 255 bytes is taken as the end of the file and stops the
                    // loop.
                    offset += (short)response.GetData().Length;
                }
                while (response.GetData().Length == 255);

                return Convert.ToBase64String(photoStream.ToArray());
            }
        }

        /// <summary>
        /// P1 08 selects by path from the master file and P2 0C asks for no response data, so
        /// success shows only in the status words.
        /// </summary>
        private static Response SelectFileForEIDCommand(IsoReader isoReader, byte[] data)
        {
            CommandApdu commandApdu = new CommandApdu(IsoCase.Case3Short, isoReader.ActiveProtocol)
            {
                CLA = 0x00,
                Instruction = InstructionCode.SelectFile,
                P1 = 0x08,
                P2 = 0x0C,
                Data = data
            };

            return isoReader.Transmit(commandApdu);
        }
        /// <summary>
        /// With the defaults it reads from offset 0 with Le 0.
        /// </summary>
        private static Response ReadBinaryForEIDCommand(IsoReader isoReader, byte p1 = 0x00, byte p2 = 0x00, byte le = 0x00)
        {
            var commandApdu = new CommandApdu(IsoCase.Case2Short, isoReader.ActiveProtocol)
            {
                CLA = 0x00,
                Instruction = InstructionCode.ReadBinary,
                P1 = p1,
                P2 = p2,
                Le = le
            };

            return isoReader.Transmit(commandApdu);
        }

        /// <summary>
        /// Every requested tag starts with an empty array, so callers can index any of them. Tags
        /// must be distinct, as ToDictionary throws on a duplicate key. For each tag the first
        /// matching TLV wins, and TLVs whose tag was not requested are ignored.
        /// </summary>
        private static Dictionary<byte, byte[]> ReadData(byte[] rawData, List<byte> tags)
        {
            var resultDict = tags.ToDictionary(k => k, v => new byte[0]);

            var tlvList = EmvTlvList.Parse(rawData);
            foreach (var tagFromList in tags)
            {
                foreach (var tlv in tlvList)
                {
                    if (tlv.Tag == tagFromList)
                    {
                        resultDict[tagFromList] = tlv.Value.Bytes;
                        break;
                    }
                }
            }
            return resultDict;
        }
    }
}
