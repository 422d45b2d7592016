// Stand-in for System.Device.Location, absent under Mono. It stands for the machine's location
// service: the position and country come from the setting LORLATOR_GEO ("latitude,longitude,CC").
using System.Globalization;

namespace System.Device.Location
{
    public class GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }

        public double Latitude { get; }
        public double Longitude { get; }
        internal string Country { get; set; }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(T location) { Location = location; }

        public T Location { get; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position) { Position = position; }

        public GeoPosition<T> Position { get; }
    }

    public class GeoCoordinateWatcher : IDisposable
    {
        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        /// <summary>
        /// Without the setting there is no position: it returns false and raises nothing.
        /// </summary>
        public bool TryStart(bool suppressPermissionPrompt, TimeSpan timeout)
        {
            string[] parts = (Environment.GetEnvironmentVariable("LORLATOR_GEO") ?? "").Split(',');
            if (parts.Length < 2)
                return false;

            GeoCoordinate location = new GeoCoordinate(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
            location.Country = parts.Length > 2 ? parts[2].Trim() : "";
            PositionChanged?.Invoke(this, new GeoPositionChangedEventArgs<GeoCoordinate>(new GeoPosition<GeoCoordinate>(location)));
            return true;
        }

        /// <summary>
        /// A disposed watcher raises nothing more.
        /// </summary>
        public void Dispose()
        {
            PositionChanged = null;
        }
    }

    public class CivicAddress
    {
        public string CountryRegion { get; internal set; } = "";
        public bool IsUnknown => CountryRegion.Length == 0;
    }

    public class CivicAddressResolver
    {
        public CivicAddress ResolveAddress(GeoCoordinate coordinate)
        {
            return new CivicAddress { CountryRegion = coordinate.Country ?? "" };
        }
    }
}
