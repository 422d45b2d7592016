/*
 * Holds the identity fields of a card as strings for JSON serialization with Newtonsoft; every
 * property is left out of the output while null, so a partly filled model gives a shorter object
 * rather than null entries.
 */
using Newtonsoft.Json;
using System;

namespace LorlaTor.CardReader.Models.EID
{
    public class IdentityModel
    {
        /// <summary>
        /// Name and GivenNames are separate keys, so the family name and the given names stay apart
        /// in the output.
        /// </summary>
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]
        public string? Name { get; set; }

        [JsonProperty("Given Names", NullValueHandling = NullValueHandling.Ignore)]
        public string? GivenNames { get; set; }

        [JsonProperty("First Letter of Third Given Name", NullValueHandling = NullValueHandling.Ignore)]
        public string? FirstLetterOfThirdGivenName { get; set; }

        [JsonProperty("Place of Birth", NullValueHandling = NullValueHandling.Ignore)]
        public string? PlaceOfBirth { get; set; }

        /// <summary>
        /// Dates are stored as plain strings, so no parsing or format check happens here and the
        /// text is written out exactly as given.
        /// </summary>
        [JsonProperty("Date of Birth", NullValueHandling = NullValueHandling.Ignore)]
        public string? DateOfBirth { get; set; }

        [JsonProperty("Sex", NullValueHandling = NullValueHandling.Ignore)]
        public string? Sex { get; set; }

        [JsonProperty("National Number", NullValueHandling = NullValueHandling.Ignore)]
        public string? NationalNumber { get; set; }

        [JsonProperty("Nationality", NullValueHandling = NullValueHandling.Ignore)]
        public string? Nationality { get; set; }

        /// <summary>
        /// The key text, slash and spaces included, must match exactly when JSON is read back into
        /// this model.
        /// </summary>
        [JsonProperty("Noble Condition / Title", NullValueHandling = NullValueHandling.Ignore)]
        public string? NobleCondition { get; set; }

        [JsonProperty("Document Type", NullValueHandling = NullValueHandling.Ignore)]
        public string? DocumentType { get; set; }

        [JsonProperty("Special Status", NullValueHandling = NullValueHandling.Ignore)]
        public string? SpecialStatus { get; set; }

        [JsonProperty("Card Number", NullValueHandling = NullValueHandling.Ignore)]
        public string? CardNumber { get; set; }

        [JsonProperty("Chip Number", NullValueHandling = NullValueHandling.Ignore)]
        public string? ChipNumber { get; set; }

        [JsonProperty("Card Validity Start Date", NullValueHandling = NullValueHandling.Ignore)]
        public string? CardValidityStartDate { get; set; }

        [JsonProperty("Card Validity End Date", NullValueHandling = NullValueHandling.Ignore)]
        public string? CardValidityEndDate { get; set; }

        [JsonProperty("Card Delivery Municipality", NullValueHandling = NullValueHandling.Ignore)]
        public string? CardDeliveryMunicipality { get; set; }

        /// <summary>
        /// Kept as a string, so whatever encoding of the hash the caller chose is passed through
        /// unchanged.
        /// </summary>
        [JsonProperty("Hash of Photo", NullValueHandling = NullValueHandling.Ignore)]
        public string? HashOfPhoto { get; set; }
    }
}
