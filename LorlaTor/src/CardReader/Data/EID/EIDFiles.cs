namespace LorlaTor.CardReader.Data.EID
{
    /// <summary>
    /// Fields of the identity file, by their tag bytes in EIDTags.
    /// </summary>
    public enum eIDIdentityFile : byte
    {
        CARD_NUMBER = EIDTags.ID_CARD_NUMBER,
        CHIP_NUMBER = EIDTags.ID_CHIP_NUMBER,
        CARD_VALIDITY__START_DATE = EIDTags.ID_CARD_VALIDITY_START_DATE,
        CARD_VALIDITY__END_DATE = EIDTags.ID_CARD_VALIDITY_END_DATE,
        CARD_DELIVERY_MUNICIPALITY = EIDTags.ID_CARD_DELIVERY_MUNICIPALITY,
        NATIONAL_NUMBER = EIDTags.ID_NATIONAL_NUMBER,
        NAME = EIDTags.ID_LAST_NAME,
        FIRST_3_GIVENNAMES = EIDTags.ID_FIRST_NAME,
        FIRST_LETTER = EIDTags.ID_FIRST_LETTER_OF_THIRD_GIVEN_NAME,
        NATIONALITY = EIDTags.ID_NATIONALITY,
        PLACE_OF_BIRTH = EIDTags.ID_BIRTH_LOCATION,
        DATE_OF_BIRTH = EIDTags.ID_BIRTH_DATE,
        SEX = EIDTags.ID_SEX,
        NOBLE_CONDITION = EIDTags.ID_NOBLE_CONDITION,
        DOCUMENT_TYPE = EIDTags.ID_DOCUMENT_TYPE,
        SPECIAL_STATUS = EIDTags.ID_SPECIAL_STATUS,
        SHA256 = EIDTags.ID_HASH_OF_PHOTO
    }

    /// <summary>
    /// Fields of the address file, by their tag bytes in EIDTags.
    /// </summary>
    public enum eIDAddressFile : byte
    {
        STREET = EIDTags.ADDRESS_STREET_NUMBER,
        POSTAL_CODE = EIDTags.ADDRESS_ZIP_CODE,
        MUNICIPALITY = EIDTags.ADDRESS_MUNICIPALITY
    }
}
