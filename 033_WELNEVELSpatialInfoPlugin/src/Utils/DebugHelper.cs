/*
 * Fills a plugin properties object with a fixed set of geocoding sources: two address-search
 * entries and three reverse-geocode entries, spread across the hosted world GeocodeServer and a
 * second GeocodeServer endpoint on a fixed host. Each entry is built with an object initializer,
 * and its CreateLocator call is awaited before the entry is appended to FindAddresses or
 * ReverseGeocodes. The collections therefore end up in the same order as the code. If any
 * CreateLocator call throws, the method stops there, and the entries added before it stay in the
 * collections.
 */
using Esri.ArcGISRuntime.Geometry;
using System.Windows.Media;
using WELNEVEL.SpatialInfoPlugin.Models;

namespace WELNEVEL.SpatialInfoPlugin.Utils
{
    public class DebugHelper
    {
        public async static Task AddDefault(SpatialInfoPluginProperties _properties)
        {
            // Scale and MaxCount are set only on this search entry, while the nisizs search entry
            // below leaves them at the FindAddress defaults.
            var arGisHosted = new FindAddress(
                "https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer",
                null,
                null)
            {
                Color = Colors.Salmon,
                DisplayName = "GeocodeArcGis",
                LocatorProfile = LocatorProfile.GeocodeArcGis,
                AddressAttribute = "xxx",
                SelectedAddressField = "xxx",
                IsUse = true,
                Scale = 10000,
                MaxCount = 100
            };
            // The locator is created before the entry is added, so the collection never receives
            // an entry whose CreateLocator has not finished.
            await arGisHosted.CreateLocator();

            _properties.FindAddresses.Add(arGisHosted);

            var reverseArgisHosted = new ReverseGeocode(
            "https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer",
            null,
            null)
            {
                Color = Colors.Salmon,
                DisplayName = "Adresa",
                LocatorProfile = LocatorProfile.GeocodeArcGis,
                SelectedAddressField = "Match_addr",
                IsUse = true,
                IsMaptip = false,
                IsVisibleEmptyResult = true
            };
            await reverseArgisHosted.CreateLocator();
            _properties.ReverseGeocodes.Add(reverseArgisHosted);

            // This uses the same service, display name and address field as the previous entry and
            // differs only in IsMaptip true and IsVisibleEmptyResult false, so two reverse-geocode
            // entries named "Adresa" coexist.
            var reverseArgisHostedMaptip = new ReverseGeocode(
            "https://geocode.arcgis.com/arcgis/rest/services/World/GeocodeServer",
            null,
            null)
            {
                Color = Colors.Salmon,
                DisplayName = "Adresa",
                LocatorProfile = LocatorProfile.GeocodeArcGis,
                SelectedAddressField = "Match_addr",
                IsUse = true,
                IsMaptip = true,
                IsVisibleEmptyResult = false

            };
            await reverseArgisHostedMaptip.CreateLocator();
            _properties.ReverseGeocodes.Add(reverseArgisHostedMaptip);

            var nisOynOnLine = new FindAddress(
                "http://203.0.113.10:8080/nisizs-gis-search-rest/rest-services/GeocodeServer",
                null,
                null)
            {
                Color = Colors.DarkGreen,
                DisplayName = "Adresa nisizs",
                LocatorProfile = LocatorProfile.Nisizs,
                AddressAttribute = "text",
                SelectedAddressField = "text",
                IsUse = true
            };

            await nisOynOnLine.CreateLocator();

            _properties.FindAddresses.Add(nisOynOnLine);

            // SelectedAddressField is null here, and this is the only entry that is given a
            // Distance and a Text template with {name} placeholders and #NL markers.
            var reverseNis = new ReverseGeocode(
            "http://203.0.113.10:8080/nisizs-gis-search-rest/rest-services/GeocodeServer/reverseGeocode",
            null,
            null)
            {
                Color = Colors.Salmon,
                DisplayName = "nisizs",
                LocatorProfile = LocatorProfile.Nisizs,
                SelectedAddressField = null,
                IsUse = true,
                IsMaptip = false,
                IsVisibleEmptyResult = true,
                Distance = 10000,
                Text = "Stat: {statNazev} #NL Kraj: {krajNazev} #NL Okres: {okresNazev} #NL Obec: {obecNazev}, Část obce: {castObceNazev}, ZSJ: {zsjNazev}, Ulice: {uliceNazev}"
            };

            await reverseNis.CreateLocator();
            _properties.ReverseGeocodes.Add(reverseNis);
        }

    }
}
