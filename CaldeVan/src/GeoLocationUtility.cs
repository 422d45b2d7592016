using System;
using System.Device.Location;
using System.Threading;
using System.Threading.Tasks;

namespace CaldeVan
{
    //
    // Summary:
    //     Get Geo location by check location settings on Windows.
    public static class GeoLocationUtility
    {
        private static AutoResetEvent s_PositionChanged;

        //
        // Summary:
        //     Get geo location (latitude, longitude) and country (2 digits ISO code) from current
        //     system
        //
        // Returns:
        //     System location in 3 elements
        public static GeoLocationData GetGeoLocation()
        {
            GeoCoordinateWatcher _watcher = new GeoCoordinateWatcher();
            GeoLocationData _data = new GeoLocationData();
            s_PositionChanged = new AutoResetEvent(initialState: false);

            _watcher.PositionChanged += delegate (object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
            {
                GeoCoordinate _coordinate = e.Position.Location;
                CivicAddressResolver _geoResolver = new CivicAddressResolver();
                CivicAddress _address = _geoResolver.ResolveAddress(e.Position.Location);
                _data.Latitude = _coordinate.Latitude;
                _data.Longitude = _coordinate.Longitude;
                if (!_address.IsUnknown)
                {
                    _data.Country = _address.CountryRegion;
                }

                // One position is enough: the watcher stops, so the data returned no longer
                // changes.
                _watcher.Dispose();
                s_PositionChanged.Set();
            };
            Task.Run(delegate
            {
                _watcher.TryStart(suppressPermissionPrompt: false, TimeSpan.FromMilliseconds(2000.0));
            });
            return _data;
        }

        //
        // Summary:
        //     Wait for delegete event complete
        public static void Wait()
        {
            s_PositionChanged.WaitOne(TimeSpan.FromMilliseconds(5000.0));
        }

    }
}
