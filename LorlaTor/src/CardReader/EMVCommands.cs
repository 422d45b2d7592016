/*
 * Talks to an EMV card through PC/SC in two steps that share the static EMVCardData. GetEMVType
 * must run first: it clears that state, gathers candidate applications from the contact and
 * contactless directories, keeps each AID the card lets it select along with its FCI, and returns
 * them as JSON. ReadEMVData then walks the stored applications again: it selects each one, asks
 * for processing options, reads every record the AFL names and reports the primitive tags, with
 * the cold ATR and the CPLC. The private helpers build the SELECT, READ RECORD and GET PROCESSING
 * OPTIONS commands and flatten nested TLV trees.
 */
using Great.EmvTags;
using Newtonsoft.Json;
using LorlaTor.CardReader.Data;
using LorlaTor.CardReader.Data.EMV;
using LorlaTor.CardReader.Models;
using PCSC;
using PCSC.Iso7816;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LorlaTor.CardReader
{
    public class EMVCommands
    {
        /// <summary>
        /// ASCII directory names sent as SELECT data. GetEMVType reads PSE entries from records and
        /// PPSE entries from the FCI itself.
        /// </summary>
        private static readonly byte[] PSE = Encoding.ASCII.GetBytes("1PAY.SYS.DDF01");
        private static readonly byte[] PPSE = Encoding.ASCII.GetBytes("2PAY.SYS.DDF01");

        /// <summary>
        /// Lists the card's applications from the contact directory (the records of the PSE's SFI)
        /// and the contactless one (the entries in the PPSE's FCI). Returns a JSON object naming
        /// those that can be selected, or an empty string for a card that has none.
        /// </summary>
        public static string GetEMVType(string readerName)
        {
            // State left by a previous card is cleared first. A missing directory or a failing
            // select then leaves the fields null and the lists empty instead of stale.
            EMVCardData.AvailableAIDs.Clear();
            EMVCardData.AvailableADFs.Clear();
            EMVCardData.ColdATR = EMVCardData.FCIofDDF = EMVCardData.FCIofDDFContactless = EMVCardData.CPLC = null;

            using (var context = ContextFactory.Instance.Establish(SCardScope.System))
            {
                using (var isoReader = new IsoReader(context, readerName, SCardShareMode.Shared, SCardProtocol.Any, false))
                {
                    // ColdATR is stored before any select, so it is kept even when the card has no
                    // application.
                    EMVCardData.ColdATR = SmartCardCommands.GetColdAtr(context, readerName);
                    var candidates = new List<ADFModel>();

                    var response = SelectByName(isoReader, PSE);
                    if (IsSuccess(response))
                    {
                        EMVCardData.FCIofDDF = response.GetData();
                        // Tag 88 is searched at any depth of the FCI. Without it the loop below
                        // never runs and no contact records are read.
                        var sfi = Flatten(EmvTlvList.Parse(response.GetData())).FirstOrDefault(t => t.Tag == 0x88);
                        // Directory records are read from 1 until the card answers that there are
                        // no more.
                        for (byte record = 1; sfi != null && sfi.Value.Bytes.Length > 0; record++)
                        {
                            /// <summary>
                            /// Only the first byte of tag 88 is taken as the SFI; ReadRecord shifts
                            /// it into P2.
                            /// </summary>
                            var recordResponse = ReadRecord(isoReader, sfi.Value.Bytes[0], record);
                            if (!IsSuccess(recordResponse))
                                break;
                            /// <summary>
                            /// A record without application templates adds nothing, and the loop
                            /// goes on to the next record.
                            /// </summary>
                            candidates.AddRange(DirectoryEntries(recordResponse.GetData()));
                        }
                    }

                    // The PPSE is tried whether or not the PSE answered, so a card with both
                    // directories contributes entries from both.
                    response = SelectByName(isoReader, PPSE);
                    if (IsSuccess(response))
                    {
                        EMVCardData.FCIofDDFContactless = response.GetData();
                        // Contactless entries come straight from the templates in the FCI, with no
                        // record reads.
                        candidates.AddRange(DirectoryEntries(response.GetData()));
                    }

                    // Candidates are tried in the order found: PSE records in record order, then
                    // PPSE entries. Priority is stored but never used for sorting.
                    foreach (var candidate in candidates)
                    {
                        // An AID already accepted is skipped, so an application listed in both
                        // directories appears once, with the label and priority of the first entry
                        // the card accepted.
                        if (EMVCardData.AvailableAIDs.Any(a => a.SequenceEqual(candidate.AID)))
                            continue;

                        // Only an AID the card accepts with 90 00 is kept, together with the FCI
                        // it returned.
                        response = SelectByName(isoReader, candidate.AID);
                        if (IsSuccess(response))
                        {
                            candidate.FCI = response.GetData();
                            EMVCardData.AvailableAIDs.Add(candidate.AID);
                            EMVCardData.AvailableADFs.Add(candidate);
                        }
                    }
                }
            }

            // No accepted application gives an empty string, not an empty JSON list.
            if (EMVCardData.AvailableADFs.Count == 0)
                return string.Empty;

            // Only the AID, label and priority are returned; the FCI stays in EMVCardData for
            // ReadEMVData.
            return JsonConvert.SerializeObject(new { EMV = EMVCardData.AvailableADFs.Select(a => new { AID = DataProcessor.ByteArrayToHexString(a.AID, false), a.Label, a.Priority }) });
        }

        /// <summary>
        /// Reads the applications GetEMVType found: for each its FCI and the records its AFL names,
        /// as tag and value, then the CPLC.
        /// </summary>
        public static string ReadEMVData(string readerName)
        {
            // Opens its own context and reader and relies only on what GetEMVType left in
            // EMVCardData. If that found nothing, the result has no applications but still has the
            // ATR and the CPLC.
            using (var context = ContextFactory.Instance.Establish(SCardScope.System))
            {
                using (var isoReader = new IsoReader(context, readerName, SCardShareMode.Shared, SCardProtocol.Any, false))
                {
                    var atr = SmartCardCommands.GetColdAtr(context, readerName);
                    var jsonData = new JsonData();
                    // A null ATR leaves ColdATR at JsonData's default.
                    if (atr != null)
                    {
                        jsonData.ColdATR = DataProcessor.ByteArrayToHexString(atr, true);
                    }

                    foreach (var adf in EMVCardData.AvailableADFs)
                    {
                        jsonData.AIDs.Add(DataProcessor.ByteArrayToHexString(adf.AID, true));

                        // Record tags are added to this same dictionary, so each application gives
                        // one flat map.
                        var fields = new Dictionary<string, string>
                        {
                            { "AID", DataProcessor.ByteArrayToHexString(adf.AID, false) },
                            { "Label", adf.Label },
                            { "FCI", DataProcessor.ByteArrayToHexString(adf.FCI, false) }
                        };

                        // Selecting again makes this application current before GET PROCESSING
                        // OPTIONS; the SELECT response itself is not used.
                        SelectByName(isoReader, adf.AID);
                        var response = GetProcessingOptions(isoReader);
                        // When processing options fail, the entry keeps only AID, Label and FCI.
                        if (IsSuccess(response))
                        {
                            var afl = ApplicationFileLocator(response.GetData());
                            // Each AFL entry is 4 bytes: SFI << 3, first record, last record and
                            // the number of records used for offline authentication.
                            for (int i = 0; i + 3 < afl.Length; i += 4)
                            {
                                // For an AFL entry 10 01 02 00 this reads SFI 2, records 1 and 2.
                                // The loop bound ignores a trailing group shorter than 4 bytes.
                                for (int record = afl[i + 1]; record <= afl[i + 2]; record++)
                                {
                                    var recordResponse = ReadRecord(isoReader, (byte)(afl[i] >> 3), (byte)record);
                                    /// <summary>
                                    /// A failing record is skipped, not taken as the end, because
                                    /// the AFL gives the exact range.
                                    /// </summary>
                                    if (!IsSuccess(recordResponse))
                                        continue;

                                    /// <summary>
                                    /// Primitive tags are keyed by tag number in upper-case hex, so
                                    /// 0x5F20 becomes "5F20". A tag that appears again in a later
                                    /// record overwrites the earlier value.
                                    /// </summary>
                                    foreach (var tlv in Flatten(EmvTlvList.Parse(recordResponse.GetData())).Where(t => !t.IsConstructed))
                                        fields[tlv.Tag.ToString("X2")] = DataProcessor.ByteArrayToHexString(tlv.Value.Bytes, false);
                                }
                            }
                        }

                        jsonData.TLV.Add(fields);
                    }

                    // The CPLC is read once, after all applications, and stored back into
                    // EMVCardData.
                    EMVCardData.CPLC = SmartCardCommands.GetCPLCData(isoReader);
                    jsonData.CPLC = DataProcessor.ByteArrayToHexString(EMVCardData.CPLC, false);

                    return JsonConvert.SerializeObject(jsonData);
                }
            }
        }

        private static bool IsSuccess(Response response)
        {
            // Any status word other than 90 00 counts as failure.
            return response.SW1 == 0x90 && response.SW2 == 0x00;
        }

        /// <summary>
        /// Walks the tree depth-first, parent before children, so FirstOrDefault finds the
        /// outermost match first. For example, 6F[84, A5[88]] yields 6F, 84, A5, 88.
        /// </summary>
        private static IEnumerable<EmvTlv> Flatten(IEnumerable<EmvTlv> list)
        {
            foreach (var tlv in list)
            {
                yield return tlv;
                foreach (var child in Flatten(tlv.Children))
                    yield return child;
            }
        }

        /// <summary>
        /// Application templates (61) hold the AID (4F), the label (50) and the priority (87).
        /// </summary>
        private static IEnumerable<ADFModel> DirectoryEntries(byte[] data)
        {
            // Templates are found at any depth, so both record data and nested FCI layouts are
            // handled.
            foreach (var entry in Flatten(EmvTlvList.Parse(data)).Where(t => t.Tag == 0x61))
            {
                var aid = entry.Children.FirstOrDefault(t => t.Tag == 0x4F);
                // A template with no 4F is dropped; the label and priority are optional.
                if (aid == null)
                    continue;

                var label = entry.Children.FirstOrDefault(t => t.Tag == 0x50);
                // Only the low nibble of the priority byte is kept, so 0x81 gives 1. A missing or
                // empty priority gives 0.
                var priority = entry.Children.FirstOrDefault(t => t.Tag == 0x87);
                yield return new ADFModel
                {
                    AID = aid.Value.Bytes,
                    Label = label == null ? string.Empty : Encoding.ASCII.GetString(label.Value.Bytes),
                    Priority = priority == null || priority.Value.Bytes.Length == 0 ? 0 : priority.Value.Bytes[0] & 0x0F
                };
            }
        }

        /// <summary>
        /// Format 1 (80) holds the 2-byte AIP followed by the AFL; format 2 (77) holds it as 94.
        /// </summary>
        private static byte[] ApplicationFileLocator(byte[] data)
        {
            var tlvs = EmvTlvList.Parse(data);
            // Format 1 is looked for only at the top level, while format 2's tag 94 is looked for
            // at any depth.
            var format1 = tlvs.FirstOrDefault(t => t.Tag == 0x80);
            if (format1 != null)
                return format1.Value.Bytes.Skip(2).ToArray();

            var afl = Flatten(tlvs).FirstOrDefault(t => t.Tag == 0x94);
            // With no AFL the result is an empty array, so ReadEMVData reads no records.
            return afl == null ? new byte[0] : afl.Value.Bytes;
        }

        private static Response SelectByName(IsoReader isoReader, byte[] name)
        {
            // P1 04 selects by DF name, P2 00 asks for the first or only occurrence, and Le 00
            // asks for the whole response.
            var commandApdu = new CommandApdu(IsoCase.Case4Short, isoReader.ActiveProtocol)
            {
                CLA = 0x00,
                Instruction = InstructionCode.SelectFile,
                P1 = 0x04,
                P2 = 0x00,
                Data = name,
                Le = 0x00
            };
            return isoReader.Transmit(commandApdu);
        }

        private static Response ReadRecord(IsoReader isoReader, byte sfi, byte record)
        {
            // P2 holds the SFI in its upper five bits and 100 in the lower three, which marks P1
            // as a record number. SFI 1 gives 0x0C.
            var commandApdu = new CommandApdu(IsoCase.Case2Short, isoReader.ActiveProtocol)
            {
                CLA = 0x00,
                Instruction = InstructionCode.ReadRecord,
                P1 = record,
                P2 = (byte)((sfi << 3) | 0x04),
                Le = 0x00
            };
            return isoReader.Transmit(commandApdu);
        }

        /// <summary>
        /// Sent with an empty PDOL (83 00).
        /// </summary>
        private static Response GetProcessingOptions(IsoReader isoReader)
        {
            // Class 80 with INS A8; Le 00 asks for the whole response template.
            var commandApdu = new CommandApdu(IsoCase.Case4Short, isoReader.ActiveProtocol)
            {
                CLA = 0x80,
                INS = 0xA8,
                P1 = 0x00,
                P2 = 0x00,
                Data = new byte[] { 0x83, 0x00 },
                Le = 0x00
            };
            return isoReader.Transmit(commandApdu);
        }
    }
}
