namespace CaldeVan
{
    /// <summary>
    /// Filled by GeoLocationUtility once the position has come; Country is the two-letter ISO code.
    /// </summary>
    public class GeoLocationData
    {
        public double Latitude
        {
            get;
            internal set;
        }

        public double Longitude
        {
            get;
            internal set;
        }

        public string Country
        {
            get;
            internal set;
        }
    }
}
