// Stand-in for the phone's location device (System.Device.Location). There is no GPS here: the
// watcher reports the position in DeviceLocation, which a test sets or the setting PHONE_LOCATION
// ("latitude,longitude") gives; with none, it reports that location is switched off.
using System.Globalization;

namespace System.Device.Location
{
    public enum GeoPositionAccuracy { Default, High }

    public enum GeoPositionStatus { Ready, Initializing, NoData, Disabled }

    public class GeoCoordinate
    {
        public GeoCoordinate(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T location) { Timestamp = timestamp; Location = location; }

        public DateTimeOffset Timestamp { get; }

        public T Location { get; }
    }

    public class GeoPositionChangedEventArgs<T> : EventArgs
    {
        public GeoPositionChangedEventArgs(GeoPosition<T> position) { Position = position; }

        public GeoPosition<T> Position { get; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status) { Status = status; }

        public GeoPositionStatus Status { get; }
    }

    public class GeoCoordinateWatcher
    {
        public static GeoCoordinate DeviceLocation = FromSetting(Environment.GetEnvironmentVariable("PHONE_LOCATION"));

        private bool started;

        /// <summary>
        /// The requested accuracy is ignored in this stub, while the real watcher keeps it as its
        /// DesiredAccuracy.
        /// </summary>
        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy) { }

        /// <summary>
        /// Stored but never read here, so every Start reports the fix, whereas the real watcher
        /// raises PositionChanged only after moving farther than this threshold.
        /// </summary>
        public double MovementThreshold { get; set; }

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public void Start()
        {
            started = true;
            GeoCoordinate fix = DeviceLocation;
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(GeoPositionStatus.Initializing));
            if (fix == null)
            {
                StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(GeoPositionStatus.Disabled));
                return;
            }
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(GeoPositionStatus.Ready));
            if (started)
                PositionChanged?.Invoke(this, new GeoPositionChangedEventArgs<GeoCoordinate>(new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, fix)));
        }

        public void Stop() { started = false; }

        private static GeoCoordinate FromSetting(string setting)
        {
            string[] parts = (setting ?? "").Split(',');
            double lat, lng;
            if (parts.Length == 2
                && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng))
                return new GeoCoordinate(lat, lng);
            return null;
        }
    }
}
