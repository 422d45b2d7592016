/*
 * Carries a card holder's address for JSON output; Newtonsoft omits any property left null, and
 * the keys are display labels rather than property names.
 */
using Newtonsoft.Json;

namespace LorlaTor.CardReader.Models.EID
{
    public class AddressModel
    {
        [JsonProperty("Street", NullValueHandling = NullValueHandling.Ignore)]
        public string? Street { get; set; }

        [JsonProperty("Postal Code", NullValueHandling = NullValueHandling.Ignore)]
        public string? PostalCode { get; set; }

        [JsonProperty("Municipality", NullValueHandling = NullValueHandling.Ignore)]
        public string? Municipality { get; set; }
    }
}
