/*
 * Centers a map page on a coordinate passed in the query string, draws it over a custom tile
 * layer, and pins the given address there. OnNavigatedTo needs all three parameters.
 * GetPostCoordinate adds the layer and the pin as side effects and returns the center.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls.Maps;
using System.Device.Location;
using Microsoft.Phone.Controls.Maps.Core;
using System.Windows.Threading;

namespace DalsaTor.UI
{
    public partial class MapView : Controls.BasePage
    {
        public MapView()
        {
            SyteNia.Debugs.Print("Begin:MapView");

            InitializeComponent();

            PhonePageExtras(this);
            SyteNia.Debugs.Print("End:MapView");
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            SyteNia.Debugs.Print("Begin:MapView_OnNavigatedTo");

            string longtudeMV = null;
            string latitudeMV = null;
            string loateAddress = null;

            // If any of the three parameters is missing, the map is left as it is.
            if (this.NavigationContext.QueryString.TryGetValue("longtude", out longtudeMV)
                && this.NavigationContext.QueryString.TryGetValue("latitude", out latitudeMV)
                && this.NavigationContext.QueryString.TryGetValue("loateAddress", out loateAddress))
            {
                this.mapPD.Center = GetPostCoordinate(longtudeMV, latitudeMV, loateAddress);
            }

            SyteNia.Debugs.Print("End:MapView_OnNavigatedTo");
        }

        /// <summary>
        /// Returns null without touching the map when either coordinate string is null or empty,
        /// and the caller then sets that null as the center. Non-numeric text makes double.Parse
        /// throw.
        /// </summary>
        private GeoCoordinate GetPostCoordinate(string lng,string lat,string address)
        {
            SyteNia.Debugs.Print("Begin:GetPostCoordinate");

            if (string.IsNullOrEmpty(lng) || string.IsNullOrEmpty(lat))
            {
                return null;
            }      
            GeoCoordinate geoPost = new GeoCoordinate()
            {
                Longitude = double.Parse(lng), 
                Latitude = double.Parse(lat)
            };
            UriBuilder unimap = new UriBuilder("http://r2.tiles.ditu.live.com/tiles/r{quadkey}.png?g=41");
            // The template's {quadkey} is filled for each tile. Tiles are served only inside a
            // rectangle around geoPost and at zoom levels 1 to 16.
            var tileSource = new LocationRectTileSource(unimap.Uri.ToString(),new LocationRect(geoPost,100,100),new Range<double>(1,16));

            MapTileLayer layher = new MapTileLayer
            {
                Opacity = 0.9
            };
            layher.TileSources.Add(tileSource);
            // Switching to MercatorMode makes the added tile layer the map imagery. The layer and
            // pin of an earlier visit are removed first, as this runs on every navigation here.
            mapPD.Mode = new MercatorMode();
            mapPD.Children.Clear();
            mapPD.Children.Add(layher);

            Pushpin pinTest = new Pushpin();
            // GeoCoordinate's constructor takes latitude first, so the pin lands on the same point
            // as geoPost.
            pinTest.Location = new GeoCoordinate(double.Parse(lat), double.Parse(lng));
            pinTest.Content = address;
            pinTest.Background = new SolidColorBrush(Colors.Orange);
            mapPD.Children.Add(pinTest);

            SyteNia.Debugs.Print("End:GetPostCoordinate");
            return geoPost;
        }
    }
}
