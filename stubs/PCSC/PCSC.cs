// Replacement for the PCSC and PCSC.Iso7816 packages, which no registry here serves, standing for
// the PC/SC service and its readers. Readers are the files in the folder named by the setting
// LORLATOR_PCSC; a file's name is the reader's name and its lines describe the card in it:
//   ATR=<hex>                      the card's answer to reset (a file without it: no card)
//   EF <path hex>=<hex>            an elementary file, selected by path
//   APP <name hex>=<FCI hex>       an application or DDF, selected by name
//   REC <name hex> <sfi> <n>=<hex> record n of the short file sfi of that application
//   GPO <name hex>=<hex>           its GET PROCESSING OPTIONS answer
//   DATA <tag hex>=<hex>           a GET DATA object
// Transmit answers each command as ISO 7816-4 describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PCSC.Iso7816;

namespace PCSC
{
    public enum SCardScope { User = 0, Terminal = 1, System = 2 }

    public enum SCardShareMode { Exclusive = 1, Shared = 2, Direct = 3 }

    public enum SCardProtocol { Unset = 0, T0 = 1, T1 = 2, Any = 3 }

    public class PCSCException : Exception
    {
        public PCSCException(string message) : base(message) { }
    }

    public class ReaderStatus
    {
        public byte[] Atr { get; internal set; }
    }

    public interface ISCardContext : IDisposable
    {
        string[] GetReaders();
        ReaderStatus GetReaderStatus(string readerName);
    }

    public class ContextFactory
    {
        public static ContextFactory Instance { get; } = new ContextFactory();

        public ISCardContext Establish(SCardScope scope)
        {
            string folder = Environment.GetEnvironmentVariable("LORLATOR_PCSC");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                throw new PCSCException("The Smart Card Resource Manager is not running.");
            return new SCardContext(folder);
        }
    }

    class SCardContext : ISCardContext
    {
        readonly string m_Folder;

        public SCardContext(string folder) { m_Folder = folder; }

        public string[] GetReaders()
        {
            return Directory.GetFiles(m_Folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public ReaderStatus GetReaderStatus(string readerName)
        {
            return new ReaderStatus { Atr = ReadCard(readerName).TryGetValue("ATR", out byte[] atr) ? atr : new byte[0] };
        }

        internal Dictionary<string, byte[]> ReadCard(string readerName)
        {
            string file = Path.Combine(m_Folder, readerName);
            if (!GetReaders().Contains(readerName))
                throw new PCSCException("Unknown reader specified.");

            Dictionary<string, byte[]> card = new Dictionary<string, byte[]>();
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith("#"))
                    card[line.Substring(0, i).Trim().ToUpperInvariant()] = Hex(line.Substring(i + 1));
            }
            return card;
        }

        internal static byte[] Hex(string text)
        {
            string hex = new string(text.Where(Uri.IsHexDigit).ToArray());
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }

        public void Dispose() { }
    }
}

namespace PCSC.Iso7816
{
    public enum IsoCase { Case1 = 0, Case2Short = 1, Case3Short = 2, Case4Short = 3 }

    public enum InstructionCode : byte
    {
        SelectFile = 0xA4,
        ReadBinary = 0xB0,
        ReadRecord = 0xB2,
        GetData = 0xCA
    }

    public class CommandApdu
    {
        /// <summary>
        /// The case and the protocol shape the bytes sent to a real card; a card file needs neither.
        /// </summary>
        public CommandApdu(IsoCase isoCase, SCardProtocol protocol) { }

        public byte CLA { get; set; }
        public byte INS { get; set; }
        public InstructionCode Instruction { get => (InstructionCode)INS; set => INS = (byte)value; }
        public byte P1 { get; set; }
        public byte P2 { get; set; }
        public byte[] Data { get; set; }

        /// <summary>
        /// 0 on a short APDU asks for up to 256 bytes.
        /// </summary>
        public int Le { get; set; }
    }

    public class Response
    {
        readonly byte[] m_Data;

        internal Response(byte[] data, byte sw1, byte sw2) { m_Data = data; SW1 = sw1; SW2 = sw2; }

        public byte SW1 { get; }
        public byte SW2 { get; }

        public byte[] GetData() { return m_Data; }
    }

    public class IsoReader : IDisposable
    {
        readonly Dictionary<string, byte[]> m_Card;
        string m_Application = "";
        byte[] m_File;

        /// <summary>
        /// Connecting fails, as PC/SC does, on an unknown reader or one without a card.
        /// </summary>
        public IsoReader(ISCardContext context, string readerName, SCardShareMode mode, SCardProtocol protocol, bool releaseContextOnDispose)
        {
            m_Card = ((SCardContext)context).ReadCard(readerName);
            if (!m_Card.ContainsKey("ATR"))
                throw new PCSCException("The smart card has been removed, so that further communication is not possible.");
            ActiveProtocol = protocol == SCardProtocol.Any ? SCardProtocol.T1 : protocol;
        }

        public SCardProtocol ActiveProtocol { get; }

        public Response Transmit(CommandApdu apdu)
        {
            string hex = apdu.Data == null ? "" : BitConverter.ToString(apdu.Data).Replace("-", "");
            switch (apdu.INS)
            {
                case 0xA4:
                    if (apdu.P1 == 0x04 && m_Card.TryGetValue("APP " + hex, out byte[] fci))
                    {
                        m_Application = hex;
                        m_File = null;
                        return Answer(fci, 0x90, 0x00);
                    }
                    if (apdu.P1 == 0x08 && m_Card.TryGetValue("EF " + hex, out byte[] file))
                    {
                        m_File = file;
                        return Answer(new byte[0], 0x90, 0x00);
                    }
                    return Answer(new byte[0], 0x6A, 0x82);

                case 0xB0:
                    if (m_File == null)
                        return Answer(new byte[0], 0x69, 0x86);
                    int offset = ((apdu.P1 & 0x7F) << 8) | apdu.P2;
                    if (offset >= m_File.Length)
                        return Answer(new byte[0], 0x6B, 0x00);
                    int wanted = apdu.Le == 0 ? 256 : apdu.Le;
                    int left = m_File.Length - offset;
                    if (wanted > left)
                        return Answer(new byte[0], 0x6C, (byte)left);
                    return Answer(m_File.Skip(offset).Take(wanted).ToArray(), 0x90, 0x00);

                case 0xB2:
                    return Found("REC " + m_Application + " " + (apdu.P2 >> 3) + " " + apdu.P1, 0x6A, 0x83);

                case 0xA8:
                    return Found("GPO " + m_Application, 0x69, 0x85);

                case 0xCA:
                    return Found("DATA " + apdu.P1.ToString("X2") + apdu.P2.ToString("X2"), 0x6A, 0x88);

                default:
                    return Answer(new byte[0], 0x6D, 0x00);
            }
        }

        Response Found(string key, byte sw1, byte sw2)
        {
            return m_Card.TryGetValue(key, out byte[] data) ? Answer(data, 0x90, 0x00) : Answer(new byte[0], sw1, sw2);
        }

        static Response Answer(byte[] data, byte sw1, byte sw2) { return new Response(data, sw1, sw2); }

        public void Dispose() { }
    }
}
