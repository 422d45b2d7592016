/*
 * Reads one position from the Windows location service in the background and reports latitude,
 * longitude and, when the address resolves, the country. GetGeoLocation starts the watcher on the
 * thread pool and returns at once, before any position has arrived. The PositionChanged handler
 * fills the data in later and signals the shared static event. Callers must call GetGeoLocation
 * first and then Wait, since Wait uses the event that GetGeoLocation creates.
 */
using System;
using System.Device.Location;
using System.Threading;
using System.Threading.Tasks;

namespace CaldeVan
{
    /// <summary>
    /// Get Geo location by check location settings on Windows.
    /// </summary>
    public static class GeoLocationUtility
    {
        /// <summary>
        /// Set by the position handler and awaited by Wait. It is recreated on every GetGeoLocation
        /// call, so overlapping calls end up sharing the newest event.
        /// </summary>
        private static AutoResetEvent s_PositionChanged;

        /// <summary>
        /// Get geo location (latitude, longitude) and country (2 digits ISO code) from current
        /// system
        /// </summary>
        /// <returns>System location in 3 elements</returns>
        public static GeoLocationData GetGeoLocation()
        {
            GeoCoordinateWatcher watcher = new GeoCoordinateWatcher();
            GeoLocationData data = new GeoLocationData();
            s_PositionChanged = new AutoResetEvent(initialState: false);

            watcher.PositionChanged += delegate (object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
            {
                GeoCoordinate coordinate = e.Position.Location;
                CivicAddressResolver geoResolver = new CivicAddressResolver();
                CivicAddress address = geoResolver.ResolveAddress(e.Position.Location);
                data.Latitude = coordinate.Latitude;
                data.Longitude = coordinate.Longitude;
                if (!address.IsUnknown)
                {
                    data.Country = address.CountryRegion;
                }

                // One position is enough: the watcher stops, so the data returned no longer
                // changes.
                watcher.Dispose();
                s_PositionChanged.Set();
            };
            Task.Run(delegate
            {
                // Runs off the calling thread so GetGeoLocation does not block for up to the 2000
                // ms start timeout. The returned bool is not checked.
                watcher.TryStart(suppressPermissionPrompt: false, TimeSpan.FromMilliseconds(2000.0));
            });
            return data;
        }

        /// <summary>
        /// Wait for delegate event complete
        /// </summary>
        public static void Wait()
        {
            // Returns after the signal or after 5 seconds, whichever comes first. On a timeout the
            // data keeps whatever values it held, and the result of WaitOne is discarded.
            s_PositionChanged.WaitOne(TimeSpan.FromMilliseconds(5000.0));
        }

    }
}
