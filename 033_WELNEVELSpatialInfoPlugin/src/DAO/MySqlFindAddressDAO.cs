/*
 * Runs a MySQL LIKE search for an address described by a FindAddress and turns each row into a
 * FindAddressResult with a map point, a score and display texts. The column layout and row mapping
 * use the same index scheme as the other address search classes, but matching is a plain substring
 * test and the score comes from row order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.Commons.Extensions.StringExtensions;
using System.Globalization;

namespace WELNEVEL.SpatialInfoPlugin.DAO
{
    public class MySqlFindAddressDAO
    {
        public async Task<List<FindAddressResult>> GetDataAsync(FindAddress findAddress, string searchText)
        {
            var mySqlDbHelper = new SimpleMySQLDbHelper(findAddress.ConnectionString);
            // The text is normalized before it is escaped, so anything AdaptQueryText produces is
            // escaped too.
            searchText = findAddress.IsSearchWithoutDiacritics ? AdaptQueryText(searchText) : searchText;

            // A row holds X at 0 and Y at 1, then part village, village and district if
            // configured, then the note and address attribute columns; 0 marks an absent column.
            int partVillageIndex = string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute) ? 0 : 2;
            int villageIndex = string.IsNullOrWhiteSpace(findAddress.VillageAttribute) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0);
            int districtIndex = string.IsNullOrWhiteSpace(findAddress.DistrictAttribute) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0);
            int attributesIndex = (string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate) && string.IsNullOrWhiteSpace(findAddress.AddressAttribute)) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0) + (districtIndex > 0 ? 1 : 0);

            List<string> allAttributes = new List<string>() { findAddress.PartVillageAttribute, findAddress.VillageAttribute, findAddress.DistrictAttribute };
            List<string> attributeList = new List<string>();
            attributeList.AddRange(findAddress.NoteAttributesList);
            attributeList.AddRange(findAddress.AddressAttributesList);
            allAttributes.AddRange(attributeList);

            string attributes = allAttributes.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", allAttributes.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty;

            // Backslashes are doubled before quotes so the text stays inside the quoted LIKE
            // literal; % and _ are left as they are and still act as wildcards.
            string escapedSearchText = searchText?.Replace("\\", "\\\\").Replace("'", "''");
            // With no ORDER BY, rows arrive in the order the server returns them, capped by
            // UserMaxCount or else MaxCount.
            string query = $"SELECT {findAddress.XAttribute}, {findAddress.YAttribute} {attributes} " +
                $"FROM {findAddress.TableName} " +
                $"WHERE {findAddress.SearchAttribute} " +
                $"LIKE '%{escapedSearchText}%' " +
                $"LIMIT {findAddress.UserMaxCount ?? findAddress.MaxCount}";

            var dataList = await mySqlDbHelper.ExecuteReader(query);

            // A null reader result becomes a null return rather than an empty list.
            if (dataList == null)
            {
                return null;
            }

            List<FindAddressResult> results = new List<FindAddressResult>();
            // The lambda captures this counter, so the first row scores 100 - 1 = 99, the second
            // 98, and so on.
            int score = 0;
            dataList.ForEach(p =>
            {
                score++;
                double x, y;
                // Commas become dots before an invariant parse; a failed parse leaves 0.
                double.TryParse(p[0].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                double.TryParse(p[1].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out y);
                CoordinateNormalizer.ConvertToSjtsk(x, y, out var normalizedX, out var normalizedY);
                string addressPartVillage = null;
                if (partVillageIndex != 0)
                {
                    // A configured column holding null becomes an empty string, while an
                    // unconfigured one stays null.
                    addressPartVillage = p[partVillageIndex] != null ? p[partVillageIndex].ToString() : string.Empty;
                }
                string village = null;
                if (villageIndex != 0)
                {
                    village = p[villageIndex] != null ? p[villageIndex].ToString() : string.Empty;
                }
                string district = null;
                if (districtIndex != 0)
                {
                    district = p[districtIndex] != null ? p[districtIndex].ToString() : string.Empty;
                }
                string note = null;
                string address = null;
                if (attributesIndex != 0)
                {
                    Dictionary<string, object> addressAttributes = new Dictionary<string, object>();
                    // The SELECT repeats duplicate names too, so counting every entry keeps column
                    // i + attributesIndex aligned; only the first value for each name is stored.
                    for (int i = 0; i < attributeList.Count(); i++)
                    {
                        if (!addressAttributes.ContainsKey(attributeList[i]))
                        {
                            addressAttributes.Add(attributeList[i], p[i + attributesIndex] != null ? p[i + attributesIndex].ToString() : string.Empty);
                        }
                    }
                    note = TemplateResolver.ResultTemplate(addressAttributes, findAddress.NoteAttributeTemplate);
                    address = TemplateResolver.ResultTemplate(addressAttributes, findAddress.AddressAttribute);
                }

                var result = new FindAddressResult(new AddressCandidate(address, new Esri.ArcGISRuntime.Geometry.MapPoint(normalizedX, normalizedY), 100 - score, new Dictionary<string, object>()))
                {
                    // The display slots are positional: address, village, district, an empty
                    // fourth slot, source name, part village, note.
                    Results = new List<string>() { address, village, district, null, findAddress.DisplayName, addressPartVillage, note }
                };
                results.Add(result);
            });

            return results;
        }

        private static string AdaptQueryText(string text, bool ascii = true)
        {
            // Collapses repeated spaces unless the only double space is at index 0, then applies
            // ToAscii by default.
            while (text.IndexOf("  ") > 0)
            {
                text = text.Replace("  ", " ");
            }
            if (ascii)
            {
                text = text.ToAscii();
            }
            return text;
        }
    }
}
