/*
 * Builds and runs a SQL Server full-text query for an address search described by a FindAddress,
 * and turns each row into a FindAddressResult with a map point, a rank score and display texts.
 * GetDataAsync first works out where each optional column will sit in a result row, then builds
 * the SELECT list in that same order so the positions line up. The search text goes through
 * AdaptQueryText when diacritics are ignored, and always through ConvertToFulltextClause, before
 * it is embedded in a CONTAINSTABLE call. Rows come back ordered by full-text rank, highest first.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using System.Globalization;
using WELNEVEL.SpatialInfoPlugin.Models;
using WELNEVEL.Commons.Extensions.StringExtensions;

namespace WELNEVEL.SpatialInfoPlugin.DAO
{
    public class MSSQLFindAddressDAO
    {
        public async Task<List<FindAddressResult>> GetDataAsync(FindAddress findAddress, string searchText)
        {
            var mssqlDbHelper = new SimpleMSSQLDbHelper(findAddress.ConnectionString);
            // A result row holds X at 0 and Y at 1, then each configured optional column in turn;
            // an index of 0 means the column is absent. For example, with part village and
            // district set and village blank, partVillageIndex is 2, villageIndex is 0 and
            // districtIndex is 3.
            int partVillageIndex = string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute) ? 0 : 2;
            int villageIndex = string.IsNullOrWhiteSpace(findAddress.VillageAttribute) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0);
            int districtIndex = string.IsNullOrWhiteSpace(findAddress.DistrictAttribute) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0);
            // In that example the note and address attributes start at 4. This stays 0 when
            // neither a note template nor an address attribute is set, and then the attribute
            // columns are never read.
            int attributesIndex = (string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate) && string.IsNullOrWhiteSpace(findAddress.AddressAttribute)) ? 0 : 2 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0) + (districtIndex > 0 ? 1 : 0);

            // The order must match the index arithmetic above. Blank names are dropped from the
            // SELECT, but duplicates are kept.
            List<string> allAttributes = new List<string>() { findAddress.PartVillageAttribute, findAddress.VillageAttribute, findAddress.DistrictAttribute };
            List<string> attributeList = new List<string>();
            attributeList.AddRange(findAddress.NoteAttributesList);
            attributeList.AddRange(findAddress.AddressAttributesList);
            allAttributes.AddRange(attributeList);
            string attributes = allAttributes.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", allAttributes.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty;
            string condition = string.Empty;
            if (!string.IsNullOrWhiteSpace(findAddress.Condition))
            {
                // Condition is inserted verbatim, and the trailing space keeps it apart from the
                // ORDER BY that follows.
                condition = "WHERE " + findAddress.Condition + " ";
            }
            // CONTAINSTABLE returns KEY and RANK. KEY is joined to the configured unique key
            // column, and RANK is selected last, so the final value of each row is its score.
            string query = "SELECT {0}, {1} {7}, KEY_TBL.[RANK] FROM " +
                "{3} " +
                "JOIN CONTAINSTABLE({3}, {4}, '{5}', {6}) AS KEY_TBL " +
                " ON {3}.{8} = KEY_TBL.[KEY] " +
                "{9}" +
                "ORDER BY KEY_TBL.[RANK] DESC; ";
            // Quotes in the search clause are doubled because the clause sits inside a
            // single-quoted literal. UserMaxCount, when set, overrides MaxCount as the top-n limit
            // of CONTAINSTABLE.
            query = string.Format(
                query,
                findAddress.XAttribute,                 // 0
                findAddress.YAttribute,                 // 1
                findAddress.AddressAttribute,           // 2
                findAddress.TableName,                  // 3
                findAddress.SearchAttribute,            // 4
                ConvertToFulltextClause(findAddress.IsSearchWithoutDiacritics ? AdaptQueryText(searchText) : searchText).Replace("'", "''"),                 // 5
                findAddress.UserMaxCount ?? findAddress.MaxCount,   // 6
                attributes,                             // 7
                findAddress.UniqueKeyAttribute,         // 8
                condition                               // 9
                );

            var dataList = await mssqlDbHelper.ExecuteReader(query);
            // A null reader result is returned as null, not as an empty list.
            if (dataList == null)
            {
                return null;
            }
            List<FindAddressResult> results = new List<FindAddressResult>();

            dataList.ForEach(p =>
            {
                // Commas become dots and the value is parsed invariantly, so both decimal styles
                // read the same; an unparsable value leaves the coordinate at 0.
                double.TryParse(p[0].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var param1);
                double.TryParse(p[1].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var param2);
                CoordinateNormalizer.ConvertToSjtsk(param1, param2, out var normalizedX, out var normalizedY);
                // The last column is KEY_TBL.[RANK]; if it fails to parse, the score is 0.
                double.TryParse(p.Last().ToString(), out var score);

                string partVillage = null;
                if (partVillageIndex != 0)
                {
                    // A configured column holding null becomes an empty string, while an
                    // unconfigured one stays null.
                    partVillage = p[partVillageIndex] != null ? p[partVillageIndex].ToString() : string.Empty;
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

                string address = null;
                string note = null;
                if (attributesIndex != 0)
                {
                    Dictionary<string, object> addressAttributes = new Dictionary<string, object>();
                    // i counts every entry, duplicates included, because the SELECT repeats them
                    // too, so column i + attributesIndex matches attributeList[i]; only the first
                    // value for each name is kept.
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

                var result = new FindAddressResult(new AddressCandidate(address, new Esri.ArcGISRuntime.Geometry.MapPoint(normalizedX, normalizedY), score, new Dictionary<string, object>()))
                {
                    // The display slots are positional: address, village, district, an empty
                    // fourth slot, source name, part village, note.
                    Results = new List<string>() { address, village, district, null, findAddress.DisplayName, partVillage, note }
                };
                results.Add(result);
            });

            return results;
        }

        private static string AdaptQueryText(string text, bool ascii = true)
        {
            // Collapses runs of spaces. A double space found only at index 0 does not start the
            // loop, but the later split drops empty parts anyway.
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

        public static string ConvertToFulltextClause(string text)
        {
            // Each term separated by spaces or commas becomes a quoted prefix term, and the terms
            // are joined by AND, so "Main 12" gives "Main*" AND "12*".
            string[] parts = text.Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string part in parts)
            {
                if(sb.Length > 0)
                {
                    sb.Append(" AND ");
                }
                if (double.TryParse(part.Replace(",", "."), out var doubleValue) || double.TryParse(part.Replace(".", ","), out doubleValue)) {
                    // It is double value
                    sb.Append("\"");

                    // Numbers are parsed in the current culture. Whole ones are written back from
                    // the parsed value, so "007" becomes "7*", while fractional ones keep their
                    // own text with a dot.
                    if (doubleValue != System.Math.Truncate(doubleValue))
                    {
                        sb.Append(part.Replace(",", "."));
                    }
                    else
                    {
                        sb.Append(doubleValue.ToString());
                    }
                    sb.Append("*");
                    sb.Append("\"");
                }
                else
                {
                    // It is not double value
                    sb.Append("\"");
                    sb.Append(part);
                    sb.Append("*");
                    sb.Append("\"");
                }
            }
            return sb.ToString();
        }
    }
}
