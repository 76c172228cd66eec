/*
 * Resolves the device's position to a city and tells a caller whether it differs from the city the
 * app currently uses. A fix from ULLocationService arrives in ReceiveLatandLong, which starts a
 * lookup by longitude and latitude. OnHandleReceive takes the reply, SetLocationInfo parses it and
 * stores the city and business-area names under file-service keys, and CheckCity compares that
 * city with the current city data. The callback gets true only when the cities differ on the first
 * check held in the application state; Nodata and Disabled errors, failed requests, failed parses
 * and repeat checks report false.
 */
using System;
using System.Windows;
using SyteNia;
using System.Net;
using Files;
using Https;
using Datas.Common;
using Microsoft.Phone.Shell;

namespace DalsaTor.ViewModels
{
    public class Location
    {
        /// <summary>
        /// The service raises ReceiveEvent with a fix and an error code; the constructors that
        /// locate subscribe before calling Start.
        /// </summary>
        private ULLocationService locate = new ULLocationService();
        /// <summary>
        /// Null when built without a callback or when location is switched off, so every report
        /// checks it first.
        /// </summary>
        private Pages<Object, bool>.Callback CallBack;
        public ULHttpModleGet LocationNetMgr;

        /// <summary>
        /// Locates without a callback, so the names are still stored but CheckCity compares nothing
        /// and no one is told.
        /// </summary>
        public Location()
        {
            locate.ReceiveEvent += ReceiveLatandLong;
            locate.Start();
        }

        public Location(Pages<Object,bool>.Callback callback)
        {
            // With location off, RealCityName is reset and the service is never started, so the
            // callback is never invoked.
            if (AppConfig.IsLocationOn == false)
            {
                ULFileService.SetKeyValue("RealCityName", "No Text");
                this.CallBack = null;
                return;
            }
            // RealCityName is reset to the placeholder before a new fix, so an earlier city does
            // not remain if this lookup fails.
            ULFileService.SetKeyValue("RealCityName", "No Text");
            this.CallBack = callback;
            locate.ReceiveEvent += ReceiveLatandLong;
            locate.Start();
        }

        void ReceiveLatandLong(LocationInfo locoinfo, LocationErrorCode error)
        {
            Debugs.Print("Begin:ReceiveLatandLong");
            if(error==LocationErrorCode.Success)
            { 
              // Longitude is passed first, matching the order of the segments in the lookup path.
              GetLocationInfo(locoinfo.lng, locoinfo.lat);
            }
            else if (error == LocationErrorCode.Nodata)//无网络
            {
                if (CallBack != null)
                {
                    CallBack(this, false);
                }

            }
            else if (error == LocationErrorCode.Disabled)//未打开开关
            {
                if (CallBack != null)
                {
                    CallBack(this, false);
                }
            }
            Debugs.Print("End:ReceiveLatandLong");

        }

        /// <summary>
        /// Builds a path of the form longitude/latitude/ and then a timstamp query; for example
        /// 116.3 and 39.9 give .../116.3/39.9/?timstamp= followed by the stamp.
        /// </summary>
        private void GetLocationInfo(string longitude, string latitude)
        {
            Debugs.Print("Begin:GetLocationInfo");
            LocationNetMgr = new ULHttpModleGet();
            string url = "http://api.wap.classifieds.example/api/map/zb/";
            url += longitude;
            url+="/";
            url+=latitude;
            url += "/";
            url += "?timstamp=";
            url += SyteNia.Pages<string>.GetTimeStamp();
            
            LocationNetMgr.Construct(RequestId.ELocation, url);
            // The request is tagged ELocation, and OnHandleReceive accepts only replies carrying
            // that id.
            LocationNetMgr._httpDataReceiveEvent += new HttpGetDataReceive(OnHandleReceive);
            Debugs.Print("End:GetLocationInfo");
    
        }
        public void OnHandleReceive(object sender, ULHttpCompleteEventArgs e)
        {
            Debugs.Print("Begin:Locate_OnHandleReceive");

            // Detaches first, so the handler runs only once for this manager.
            LocationNetMgr._httpDataReceiveEvent -= OnHandleReceive;

            // 判断数据是否获取成功
            if (e.ErrorCode == WebExceptionStatus.Success && e.RequestIndex == RequestId.ELocation)
            {
                // A successful reply with null data is not parsed and produces no callback.
                if (e.StrReceivedData != null)
                {
                    SetLocationInfo(e.StrReceivedData);
                }
            }
            else
            {
                if (CallBack != null)
                {
                    CallBack(this, false);
          
                }
            }

            Debugs.Print("End:Locate_OnHandleReceive");
        }
        public void SetLocationInfo(string s)
        {
            Debugs.Print("Begin:SetLocationInfo");

          ULJsonParser parser = new ULJsonParser();
          // A null result means the reply could not be parsed as location data, which is recorded
          // as Nodata and reported as false.
          TJsonData data=parser.Parse(s,ParseType.LocationType);

          if (data != null)
          {
              
              ULLocationService.SetLocationResult(LocationErrorCode.Success);
              TLocationData locationData = data.GetLocationData();
              ULFileService.SetKeyValue("RealCityDirName", locationData._ResultItems.city.dirName);
              ULFileService.SetKeyValue("RealCityName", locationData._ResultItems.city.name);
              // The business name joins the area and business names with a hyphen, e.g.
              // "AreaName-BusinessName".
              ULFileService.SetKeyValue("RealCityBusinessName", locationData._ResultItems.area.name+"-"+locationData._ResultItems.buss.name);
              CheckCity(locationData._ResultItems.city.dirName);
          }
          else
          {
              ULLocationService.SetLocationResult(LocationErrorCode.Nodata);
              if (CallBack != null)
              {
                  CallBack(this, false);
              }
          }

            Debugs.Print("End:SetLocationInfo");

        }

        private void CheckCity(string realDirName)
        {
            Debugs.Print("Begin:CheckCity");
            if (CallBack != null)
            {
                // The state key limits the comparison to once per application state, and it is
                // also skipped when AppConfig.IsFromGuild is true; both cases report false.
                if (PhoneApplicationService.Current.State.ContainsKey("IsCheckLocation") || AppConfig.IsFromGuild ==true)
                {
                    CallBack(this, false);
                    return;
                }

                // Add runs only after ContainsKey returned false, so it never meets an existing
                // key.
                PhoneApplicationService.Current.State.Add("IsCheckLocation","HasChecked");
                ULFileService.ReadConfigFile();//UP_FILES目录下的文件AppConfig需要生成配置文件
                String previousDirName=Datas.Common.TCityIndexData.currentCityData.dirname;
                // Differing directory names such as "bj" and "sh" give true; equal names give
                // false.
                if (previousDirName != realDirName)
                {
                    CallBack(this, true);
                }
                else
                {
                    CallBack(this, false);
                }
            }
            Debugs.Print("End:CheckCity");
        }         
    }
}
