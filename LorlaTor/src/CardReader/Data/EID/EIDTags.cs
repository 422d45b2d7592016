/*
 * Names the tag bytes that label fields inside the address and identity files, and groups them
 * into two read-only collections for walking the expected tags of each file.
 */
using System.Collections.Generic;

namespace LorlaTor.CardReader.Data.EID
{
    public static class EIDTags
    {
        /// <summary>
        /// Address tags reuse the values 0x01 to 0x03 that the first three identity tags also take,
        /// so a tag byte only has meaning together with the file it was read from.
        /// </summary>
        public const byte ADDRESS_STREET_NUMBER = 0x01;
        public const byte ADDRESS_ZIP_CODE = 0x02;
        public const byte ADDRESS_MUNICIPALITY = 0x03;

        /// <summary>
        /// Identity tags run without gaps from 0x01 to 0x11, seventeen in all, and IDENTITY_TAGS
        /// lists them in that ascending order.
        /// </summary>
        public const byte ID_CARD_NUMBER = 0x01;
        public const byte ID_CHIP_NUMBER = 0x02;
        public const byte ID_CARD_VALIDITY_START_DATE = 0x03;
        public const byte ID_CARD_VALIDITY_END_DATE = 0x04;
        public const byte ID_CARD_DELIVERY_MUNICIPALITY = 0x05;
        public const byte ID_NATIONAL_NUMBER = 0x06;
        public const byte ID_LAST_NAME = 0x07;
        public const byte ID_FIRST_NAME = 0x08;
        public const byte ID_FIRST_LETTER_OF_THIRD_GIVEN_NAME = 0x09;
        public const byte ID_NATIONALITY = 0x0A;
        public const byte ID_BIRTH_LOCATION = 0x0B;
        public const byte ID_BIRTH_DATE = 0x0C;
        public const byte ID_SEX = 0x0D;
        public const byte ID_NOBLE_CONDITION = 0x0E;
        public const byte ID_DOCUMENT_TYPE = 0x0F;
        public const byte ID_SPECIAL_STATUS = 0x10;
        public const byte ID_HASH_OF_PHOTO = 0x11;

        /// <summary>
        /// Read only collection of ADDRESS_TAGS
        /// </summary>
        public static IReadOnlyCollection<byte> ADDRESS_TAGS = (new List<byte>() { ADDRESS_STREET_NUMBER, ADDRESS_ZIP_CODE, ADDRESS_MUNICIPALITY }).AsReadOnly();

        /// <summary>
        /// Read only collection of IDENTITY_TAGS
        /// </summary>
        public static IReadOnlyCollection<byte> IDENTITY_TAGS = (new List<byte>() { ID_CARD_NUMBER, ID_CHIP_NUMBER, ID_CARD_VALIDITY_START_DATE, ID_CARD_VALIDITY_END_DATE, ID_CARD_DELIVERY_MUNICIPALITY, ID_NATIONAL_NUMBER, ID_LAST_NAME, ID_FIRST_NAME, ID_FIRST_LETTER_OF_THIRD_GIVEN_NAME, ID_NATIONALITY, ID_BIRTH_LOCATION, ID_BIRTH_DATE, ID_SEX, ID_NOBLE_CONDITION, ID_DOCUMENT_TYPE, ID_SPECIAL_STATUS, ID_HASH_OF_PHOTO }).AsReadOnly();
    }
}
