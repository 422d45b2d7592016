namespace LorlaTor.CardReader.Models
{
    /// <summary>
    /// An application found on an EMV card; Priority is 0 when the card gives none.
    /// </summary>
    public class ADFModel
    {
        public byte[] AID { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
        public byte[] FCI { get; set; }
    }
}
