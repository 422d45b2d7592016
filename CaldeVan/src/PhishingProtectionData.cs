/*
 * Holds the parsed reply of PhishingProtection.CheckURL: the URL and three flags, which only code
 * in this assembly can set.
 */
namespace CaldeVan
{
    public class PhishingProtectionData
    {
        public string URL
        {
            get;
            internal set;
        }

        public bool Allowed
        {
            get;
            internal set;
        }

        public bool GeoBlock
        {
            get;
            internal set;
        }

        public bool Phishing
        {
            get;
            internal set;
        }
    }
}
