/*
 * Holds three six-byte card file locations, visible only within this assembly; they share their
 * first five bytes and differ only in the last.
 */
namespace LorlaTor.CardReader.Data.EID
{
    public static class EIDFileLocations
    {
        internal static readonly byte[] IDENTITY_FILE_LOCATION = new byte[] { 0x3F, 0x00, 0xDF, 0x01, 0x40, 0x31 };
        internal static readonly byte[] ADDRESS_FILE_LOCATION = new byte[] { 0x3F, 0x00, 0xDF, 0x01, 0x40, 0x33 };
        internal static readonly byte[] PHOTO_FILE_LOCATION = new byte[] { 0x3F, 0x00, 0xDF, 0x01, 0x40, 0x35 };
    }
}
