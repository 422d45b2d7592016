// Replacement for the Great.EmvTags package, which no registry here serves: a BER-TLV parser with
// the members the card reader calls.
using System;
using System.Collections.Generic;

namespace Great.EmvTags
{
    public class EmvValue
    {
        internal EmvValue(byte[] bytes) { Bytes = bytes; }

        public byte[] Bytes { get; }
    }

    public class EmvTlv
    {
        /// <summary>
        /// The tag's bytes read big-endian, 9F 7F giving 0x9F7F.
        /// </summary>
        public uint Tag { get; internal set; }
        public EmvValue Value { get; internal set; }
        public bool IsConstructed { get; internal set; }

        /// <summary>
        /// The TLVs inside a constructed tag; empty for a primitive one.
        /// </summary>
        public EmvTlvList Children { get; internal set; } = new EmvTlvList();
    }

    public class EmvTlvList : List<EmvTlv>
    {
        /// <summary>
        /// 00 and FF bytes between objects are padding, as ISO 7816-4 allows.
        /// </summary>
        public static EmvTlvList Parse(byte[] data)
        {
            EmvTlvList list = new EmvTlvList();
            int i = 0;
            while (i < data.Length)
            {
                if (data[i] == 0x00 || data[i] == 0xFF)
                {
                    i++;
                    continue;
                }

                byte first = data[i];
                uint tag = data[i++];
                if ((first & 0x1F) == 0x1F)
                {
                    do
                    {
                        tag = (tag << 8) | data[i];
                    }
                    while ((data[i++] & 0x80) != 0);
                }

                int length = data[i++];
                if (length > 0x80)
                {
                    int count = length & 0x7F;
                    length = 0;
                    for (int k = 0; k < count; k++)
                        length = (length << 8) | data[i++];
                }
                else if (length == 0x80)
                    throw new FormatException("Indefinite length is not BER-TLV as EMV uses it.");

                if (i + length > data.Length)
                    throw new FormatException("The value runs past the end of the data.");

                byte[] value = new byte[length];
                Array.Copy(data, i, value, 0, length);
                i += length;

                EmvTlv tlv = new EmvTlv { Tag = tag, Value = new EmvValue(value), IsConstructed = (first & 0x20) != 0 };
                if (tlv.IsConstructed)
                    tlv.Children = Parse(value);
                list.Add(tlv);
            }
            return list;
        }
    }
}
