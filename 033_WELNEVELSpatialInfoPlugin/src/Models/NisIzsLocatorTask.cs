/*
 * Queries an address locator service over HTTP and turns its JSON candidates into
 * CustomGeocodeResult objects. The constructor keeps the service base URL. GeocodeAsync appends
 * the findAddressCandidates path with the enabled category ids, the escaped search text, a fixed
 * output spatial reference, a field list and an optional region code. The JSON reply is read into
 * the private nested classes, and each candidate becomes a result whose point uses that
 * candidate's own wkid.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using WELNEVEL.GisCore.PluginInterfaces;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;

namespace WELNEVEL.SpatialInfoPlugin.Models
{
    public class NisIzsLocatorTask
    {
        private readonly string _url;

        public NisIzsLocatorTask(string url)
        {
            _url = url;
        }

        /// <summary>
        /// Private shapes of the JSON reply; System.Text.Json fills only these properties and skips
        /// any other members of the reply.
        /// </summary>
        private class GeocodeResponse
        {
            public SpatialReference SpatialReference { get; set; }
            
            public List<Candidate> Candidates { get; set; }
        }

        private class SpatialReference
        {
            public int Wkid { get; set; }
        }

        private class Location
        {
            public double X { get; set; }

            public double Y { get; set; }

            public SpatialReference SpatialReference { get; set; }
        }

        private class Candidate
        {
            public string Address { get; set; }

            public Location Location { get; set; }

            public int Score { get; set; }

            public Dictionary<string, object> Attributes { get; set; }
        }

        // Only perform a very basic geocode task.
        public async Task<IReadOnlyList<CustomGeocodeResult>> GeocodeAsync(string searchText,
            GeocodeParameters geocodeParameters, CancellationToken token, List<NisCategory> categories, int? regionId)
        {
            // Comma-separated attribute names sent as the outFields parameter.
            const string fields = "id,castObceNazev,obecNazev,okresNazev,krajNazev,poiType,poiTypeId,obecKod,adresaKod,uliceKod";
            // Only categories with IsUse true contribute their Id, so Ids 1 (used), 2 (unused) and
            // 7 (used) give "1,7"; with none in use, searchCat is sent empty.
            string searchCatsParam = string.Join(",", categories.Where(category => category.IsUse).Select(category => category.Id));

            // A client is created for each call and disposed when the method returns.
            using var client = new HttpClient();
            
            // The search text is URL-encoded, so spaces or ampersands in it stay part of the text.
            var url = $"{_url}/findAddressCandidates?searchCat={searchCatsParam}&text={System.Uri.EscapeDataString(searchText)}&outSR={{\"wkid\":102067}}&outFields={fields}&&f=json";

            // krajKod is appended only when a region id is given; otherwise the parameter is left
            // out.
            if (regionId != null)
            {
                url += $"&krajKod={regionId}";
            }

            var response = await client.GetAsync(url, token);

            // A non-success status throws HttpRequestException before any body is parsed.
            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync(token);

            // Case-insensitive matching lets lower-case JSON names such as candidates or x bind to
            // these properties.
            var geocodeResponse = JsonSerializer.Deserialize<GeocodeResponse>(content,
                new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });

            // A JSON null reply yields an empty list. Each candidate's integer Score is copied
            // into the result, and its Attributes dictionary is passed on as it is.
            return geocodeResponse?.Candidates.Select(c => new CustomGeocodeResult
            {
                Label = c.Address, 
                DisplayLocation = new MapPoint(c.Location.X, c.Location.Y,
                    Esri.ArcGISRuntime.Geometry.SpatialReference.Create(c.Location.SpatialReference.Wkid)),
                Score = c.Score, 
                Attributes = c.Attributes
            }).ToList() ?? [];

        }
    }
}
