/*
 * Obtains one position fix from the device and reports it through a callback. Start creates and
 * starts a GeoCoordinateWatcher. The first PositionChanged stops the watcher, formats latitude and
 * longitude to five decimals, stores them on the instance and in static fields, and invokes
 * ReceiveEvent with Success; a Disabled status invokes it with Nodata instead. The static fields
 * and methods let other code read the last fix without holding the instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Device.Location;
using System.Windows.Threading;

namespace SyteNia
{
    public enum LocationErrorCode
    {
        Nodata,
        Disabled,
        Success
    }

    public delegate void DelegateHandleReceive(LocationInfo info, LocationErrorCode code);

    public class LocationInfo
    {
        public string lat { get; set; }

        public string lng { get; set; }
    }

    public class ULLocationService
    {
        //结果
        public static LocationErrorCode IsLocationOkorNot = LocationErrorCode.Nodata;

        /// <summary>
        /// Kept between Start calls so that the next Start can detach its handlers and stop it.
        /// </summary>
        GeoCoordinateWatcher watcher;

        // 用来存储位置信息的对象
        LocationInfo locationInfo = null;

        // 接收通知的回调
        public DelegateHandleReceive ReceiveEvent;

        // 纬度
        static public string Latitude = null;

        // 经度
        static public string Longitude = null;

        //开始地理定位
        public void Start()
        {
            // A new LocationInfo is made for each run and the statics are reset to null, so
            // GetLatitude and GetLongitude return null until this run gets a fix.
            locationInfo = new LocationInfo();
            ULLocationService.Latitude = null;
            ULLocationService.Longitude = null;
            // A watcher from an earlier Start is taken off its handlers and stopped first.
            if (watcher != null)
            {
                watcher.PositionChanged -= new EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>>(watcher_PositionChanged);
                watcher.StatusChanged -= new EventHandler<GeoPositionStatusChangedEventArgs>(watcher_StatusChanged);
                watcher.Stop();
            }
            // MovementThreshold is in metres for GeoCoordinateWatcher, so moves shorter than 200 m
            // raise no PositionChanged.
            watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.Default);
            // 最小变化距离
            watcher.MovementThreshold = 200;
            watcher.PositionChanged += new
                EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>>(watcher_PositionChanged);
            watcher.StatusChanged += new
                EventHandler<GeoPositionStatusChangedEventArgs>(watcher_StatusChanged);
            watcher.Start();
        }

        // 状态
        private void watcher_StatusChanged(object sender, GeoPositionStatusChangedEventArgs e)
        {
            switch (e.Status)
            {
                // Ready means a fix is coming; PositionChanged reports it.
                case GeoPositionStatus.Disabled:
                    // ReceiveEvent is invoked without a null check, both here and in
                    // watcher_PositionChanged, so it must be set before Start.
                    ReceiveEvent.Invoke(this.locationInfo, LocationErrorCode.Nodata);
                    break;
            }

        }

        // 定位修改完成
        private void watcher_PositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            //停止监听
            this.watcher.PositionChanged -= new EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>>(watcher_PositionChanged);
            // Unsubscribing and stopping make this a single fix, and only another Start gets a new
            // one; StatusChanged stays attached.
            this.watcher.Stop();

            GeoCoordinate coordinate = e.Position.Location;
            
            // Fixed to five decimals, so 31.2304167 becomes "31.23042"; the decimal separator
            // follows the current culture.
            String strLat = coordinate.Latitude.ToString("0.00000");
            String strLng = coordinate.Longitude.ToString("0.00000");

            locationInfo.lat = strLat;
            locationInfo.lng = strLng;


            ULLocationService.Longitude = strLng;
            ULLocationService.Latitude = strLat;

            ReceiveEvent.Invoke(this.locationInfo, LocationErrorCode.Success);
        }

        #region 静态方法
        static public string GetLatitude()
        {
            return Latitude;
        }

        static public string GetLongitude()
        {
            return Longitude;
        }

        static public void SetLocationResult(LocationErrorCode result)
        { 
            // Within this class, this is the only place IsLocationOkorNot changes after its
            // initial Nodata; Start and the handlers never set it.
            ULLocationService.IsLocationOkorNot = result;
        }

        static public LocationErrorCode IsLocationSuccess()
        {
            return ULLocationService.IsLocationOkorNot;
        }
        #endregion
    }
}
