/*
 * Carries photo data as a string, omitted from JSON when null.
 */
using Newtonsoft.Json;

namespace LorlaTor.CardReader.Models.EID
{
    public class PhotoModel
    {
        [JsonProperty("Photo Data", NullValueHandling = NullValueHandling.Ignore)]
        public string? PhotoData { get; set; }
    }
}
