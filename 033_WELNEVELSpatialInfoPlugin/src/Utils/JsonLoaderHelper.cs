/*
 * Downloads JSON over HTTP and searches it as a client-side address source. GetJsonAsync and
 * GetJsonObjectAsync return null for any network or parse failure. GetItems and GetValue walk a
 * dot-separated path through a JObject. Find works on a FindAddress whose JsonObject must already
 * be loaded: it selects the item array, keeps the items whose search attribute contains the search
 * text ignoring case, reads coordinates, passes them through CoordinateNormalizer.ConvertToSjtsk,
 * gathers the configured attributes and emits one AddressCandidate per match.
 */
using Esri.ArcGISRuntime.Geometry;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Net;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.LinqExtensions;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;

namespace WELNEVEL.SpatialInfoPlugin.Utils;
public static class JsonLoaderHelper
{
    public static async Task<string> GetJsonAsync(string url)
    {
        try
        {
            // A URL that is not HTTP leaves the as-cast null, so the await throws and is caught
            // below. WebRequest also throws for error status codes, which likewise end in null.
            using var response = await (WebRequest.Create(url) as HttpWebRequest)?.GetResponseAsync() as HttpWebResponse;
            using var reader = new StreamReader(response.GetResponseStream());
            var json = reader.ReadToEnd();
            return json;
        }
        catch (Exception)
        {
            return null;
        }
    }
    public static async Task<JObject> GetJsonObjectAsync(string url)
    {
        // A failed download skips parsing and returns null, and invalid JSON or a top-level array,
        // which JObject.Parse rejects, also returns null.
        string json = await JsonLoaderHelper.GetJsonAsync(url);
        JObject? jsonObject = null;
        try
        {
            if (json != null)
            {
                jsonObject = JObject.Parse(json);
            }
        }
        catch (Exception)
        {
            return null;
        }
        return jsonObject;
    }

    public static JArray? GetItems(string path, JObject jsonJObject)
    {
        JArray jsonArray = null;
        // For each label, the walk first descends if the label names an object, then looks up the
        // same label on the now-current object and records it if it is an array. A label that
        // matches neither leaves the level unchanged, and the last array found wins. For example,
        // "data.items" on {"data":{"items":[..]}} descends into data and returns items.
        var labels = path.Split('.');
        foreach (var item in labels)
        {
            if (jsonJObject != null)
            {
                if (jsonJObject[item] is JObject)
                {
                    jsonJObject = jsonJObject[item] as JObject;
                }
                if (jsonJObject[item] is JArray)
                {
                    jsonArray = jsonJObject[item] as JArray;
                }
            }
        }
        return jsonArray;
    }

    public static JValue? GetValue(string path, JObject jsonJObject)
    {
        // This uses the same walk as GetItems but records values. A JSON null is also a JValue, so
        // it is returned rather than skipped.
        JValue jsonValue = null;
        var labels = path.Split('.');
        foreach (var item in labels)
        {
            if (jsonJObject != null)
            {
                if (jsonJObject[item] is JObject)
                {
                    jsonJObject = jsonJObject[item] as JObject;
                }
                if (jsonJObject[item] is JValue)
                {
                    jsonValue = jsonJObject[item] as JValue;
                }
            }
        }
        return jsonValue;
    }

    public static  List<AddressCandidate> Find(string searchText, FindAddress findAddress)
    {
        List<AddressCandidate> candidates = new List<AddressCandidate>();
        // With nothing loaded the method returns null, not an empty list, so callers must tell the
        // two cases apart.
        if(findAddress.JsonObject == null)
        {
            return null;
        }

        // An ItemsAttribute path that finds no array gives an empty list.
        var items = JsonLoaderHelper.GetItems(findAddress.ItemsAttribute, findAddress.JsonObject);
        if (items == null)
        {
            return candidates;

        }
        items.ForEach(jToken =>
        {
            var jItem = jToken as JObject;
            // Without a SearchAttribute no item can match, so every item is skipped.
            if (!string.IsNullOrWhiteSpace(findAddress.SearchAttribute))
            {
                var search = JsonLoaderHelper.GetValue(findAddress.SearchAttribute, jItem)?.Value?.ToString();
                // Both sides are lowercased with the current culture. An empty searchText matches
                // every item that has a search value, and a null searchText throws.
                if (search != null && search.ToLower().Contains(searchText.ToLower()))
                {
                    double x = 0.0;
                    double y = 0.0;
                    if (!string.IsNullOrWhiteSpace(findAddress.XAttribute) && !string.IsNullOrWhiteSpace(findAddress.YAttribute) && jItem != null)
                    {
                       // An x or y attribute configured but missing from the item leaves that coordinate at 0.
                       x = Convert.ToDouble(JsonLoaderHelper.GetValue(findAddress.XAttribute, jItem)?.Value);
                       y = Convert.ToDouble(JsonLoaderHelper.GetValue(findAddress.YAttribute, jItem)?.Value);
                    }

                    // A position array of at least two entries overrides the x/y attributes and is
                    // read as [x, y], so for example [10.5, 20.25] sets x 10.5 and y 20.25.
                    if (!string.IsNullOrWhiteSpace(findAddress.PositionAttribute) && jItem != null)
                    {
                        JArray positionArray = JsonLoaderHelper.GetItems(findAddress.PositionAttribute, jItem);
                        if (positionArray != null && positionArray.Count > 1)
                        {
                            x = Convert.ToDouble(positionArray[0]);
                            y = Convert.ToDouble(positionArray[1]);
                        }
                    }

                    // The conversion runs even when no coordinates were found, so such items are
                    // converted from 0, 0.
                    CoordinateNormalizer.ConvertToSjtsk(x, y, out var sjtskX, out var sjtskY);

                    //attributy pro candidát
                    var attributes = new Dictionary<string, dynamic>();

                    //pridám všechny atributy do dictionary pro adresu
                    findAddress.AddressAttributesList?.ForEach(key =>
                    {
                        // The first occurrence of a key wins, so a key listed for both address and
                        // note is read once. The stored values are the raw JValue or null, not
                        // strings.
                        if (!attributes.ContainsKey(key))
                        {
                            attributes.Add(key, JsonLoaderHelper.GetValue(key, jItem));
                        }
                    });

                    //pridám všechny atributy do dictionary pro poznámku
                    findAddress.NoteAttributesList?.ForEach(key =>
                    {
                        if (!attributes.ContainsKey(key))
                        {
                            attributes.Add(key, JsonLoaderHelper.GetValue(key, jItem));
                        }
                    });

                    // The village, part-of-village and district attributes join the same
                    // dictionary only when not already present, so templates and the candidate see
                    // one set.
                    if (findAddress.PartVillageAttribute != null && !string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute) && !attributes.ContainsKey(findAddress.PartVillageAttribute))
                    {
                        attributes.Add(findAddress.PartVillageAttribute, JsonLoaderHelper.GetValue(findAddress.PartVillageAttribute, jItem));
                    }

                    if (findAddress.VillageAttribute != null && !string.IsNullOrWhiteSpace(findAddress.VillageAttribute) && !attributes.ContainsKey(findAddress.VillageAttribute))
                    {
                        attributes.Add(findAddress.VillageAttribute, JsonLoaderHelper.GetValue(findAddress.VillageAttribute, jItem));
                    }
                    if (findAddress.DistrictAttribute != null && !string.IsNullOrWhiteSpace(findAddress.DistrictAttribute) && !attributes.ContainsKey(findAddress.DistrictAttribute))
                    {
                        attributes.Add(findAddress.DistrictAttribute, JsonLoaderHelper.GetValue(findAddress.DistrictAttribute, jItem));
                    }

                    // The label is the AddressAttribute template resolved against the gathered
                    // attributes. The point is built without an explicit spatial reference, and
                    // the score is fixed at 100 for every match.
                    AddressCandidate candidate = new AddressCandidate(TemplateResolver.ResultTemplate(attributes, findAddress.AddressAttribute), new MapPoint(sjtskX, sjtskY), 100, attributes);

                    candidates.Add(candidate);
                }
            }
        });
        return candidates;
    }
}
