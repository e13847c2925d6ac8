/*
 * Searches an Oracle table with an Oracle Text CONTAINS query built from the user's text, and
 * turns each returned row into a FindAddressResult that holds a map point and labelled fields.
 * GetDataAsync first works out where each optional column will sit in a row. It then builds the
 * SELECT from the FindAddress settings, runs it through SimpleOracleDbHelper and reads each row
 * back by those positions. The search text goes through AdaptQueryText when diacritics are to be
 * ignored, and always through ConvertToFulltextClause, before its quotes are doubled and it is
 * placed in the SQL literal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.StringExtensions;
using WELNEVEL.Commons.Utils.TemplateResolver;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.SpatialInfoPlugin.Models;
using System.Globalization;

namespace WELNEVEL.SpatialInfoPlugin.DAO
{
    public class OracleFindAddressDAO
    {
        public async Task<List<FindAddressResult>> GetDataAsync(FindAddress findAddress, string searchText)
        {
            var oracleDbHelper = new SimpleOracleDbHelper(findAddress.ConnectionString);
            // Each row holds X at 0, Y at 1 and rownumber at 2, so optional columns start at 3,
            // and each present column shifts the next one by one; 0 means absent. For example,
            // with no part-village but village and district set, village is 3, district is 4 and
            // attributes start at 5.
            int partVillageIndex = string.IsNullOrWhiteSpace(findAddress.PartVillageAttribute) ? 0 : 3;
            int villageIndex = string.IsNullOrWhiteSpace(findAddress.VillageAttribute) ? 0 : 3 + (partVillageIndex > 0 ? 1 : 0);
            int districtIndex = string.IsNullOrWhiteSpace(findAddress.DistrictAttribute) ? 0 : 3 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0);
            int attributesIndex = (string.IsNullOrWhiteSpace(findAddress.NoteAttributeTemplate) && string.IsNullOrWhiteSpace(findAddress.AddressAttribute)) ? 0 : 3 + (partVillageIndex > 0 ? 1 : 0) + (villageIndex > 0 ? 1 : 0) + (districtIndex > 0 ? 1 : 0);

            // This order must match the index arithmetic above, because the SELECT column list is
            // joined in this same order.
            List<string> allAttributes = new List<string>() { findAddress.PartVillageAttribute, findAddress.VillageAttribute, findAddress.DistrictAttribute };
            List<string> attributeList = new List<string>();
            attributeList.AddRange(findAddress.NoteAttributesList);
            attributeList.AddRange(findAddress.AddressAttributesList);
            allAttributes.AddRange(attributeList);

            // Blank names are dropped, and the rest get a leading comma so they can follow the
            // rownumber column; with none left, nothing is appended.
            string attributes = allAttributes.Any(p => !string.IsNullOrWhiteSpace(p)) ? "," + string.Join(",", allAttributes.Where(p => !string.IsNullOrWhiteSpace(p))) : string.Empty;


            // The inner query ranks matches by the Oracle Text score of label 1, and the outer
            // query keeps only rows up to the limit.
            string query = "SELECT {0}, {1}, rownumber {7} FROM ( " +
                "SELECT ROW_NUMBER() OVER (ORDER BY SCORE(1) DESC) AS rownumber, {0}, {1} {7} FROM {3} WHERE CONTAINS({4},'{5}',1)>0) WHERE rownumber <= {6}";
            query = string.Format(
                query,
                findAddress.XAttribute,                 // 0
                findAddress.YAttribute,                 // 1
                findAddress.AddressAttribute,           // 2
                findAddress.TableName,                  // 3
                findAddress.SearchAttribute,            // 4
                ConvertToFulltextClause(findAddress.IsSearchWithoutDiacritics ? AdaptQueryText(searchText) : searchText).Replace("'", "''"),                 // 5
                findAddress.UserMaxCount ?? findAddress.MaxCount,   //6
                attributes                              // 7
                );
            if (!string.IsNullOrWhiteSpace(findAddress.Condition))
            {
                // Inserting just before the last ") WHERE rownumber" puts the extra condition
                // inside the inner query, ANDed with the CONTAINS filter, so it applies before
                // ranking and the row limit.
                query = query.Insert(query.LastIndexOf(") WHERE rownumber", StringComparison.Ordinal), string.Format(" AND {0}", findAddress.Condition));
            }
            var dataList = await oracleDbHelper.ExecuteReader(query);

            if (dataList == null)
            {
                // A null reader result is passed on as null rather than as an empty list.
                return null;
            }

            List<FindAddressResult> results = new List<FindAddressResult>();
            dataList.ForEach(p =>
            {
                // Commas become dots so that either decimal separator parses under invariant
                // culture; a failed parse leaves 0.
                double.TryParse(p[0].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var param1);
                double.TryParse(p[1].ToString().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out var param2);
                CoordinateNormalizer.ConvertToSjtsk(param1, param2, out var normalizedX, out var normalizedY);
                // Column 2 is rownumber, so the candidate score below is 100 minus the rank: the
                // best row, rank 1, gets 99.
                double.TryParse(p[2].ToString(), out var score);

                string partVillage = null;
                if (partVillageIndex != 0)
                {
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

                string note = null;
                string address = null;
                if (attributesIndex != 0)
                {
                    Dictionary<string, object> addressAttributes = new Dictionary<string, object>();
                    for (int i = 0; i < attributeList.Count(); i++)
                    {
                        // When an attribute name appears more than once, its first value is kept.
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
                    // These fields sit at fixed positions, so their order and the null slot must
                    // stay as they are.
                    Results = new List<string>() { address, village, district, null, findAddress.DisplayName, partVillage, note }
                };
                results.Add(result);
            });

            return results;
        }

        private static string AdaptQueryText(string text, bool ascii = true)
        {

            string pattern = "[^0-9a-záèïéěìíčňòóøřš\x9D" +
                 "úůùýžäöüA-ZÁÈĚÏÉÌÍČŇÒÓØŘŠ\x8D" +
                 "ÚŮÙÝŽÄÖÜ., -/]";
            Regex regex = new Regex(pattern);
            // Every character outside the allowed set is removed.
            text = Regex.Replace(text, pattern, string.Empty);

            // Repeats until no double space remains past the first character, so longer runs of
            // spaces collapse to one.
            while (text.IndexOf("  ") > 0)
            {
                text = text.Replace("  ", " ");
            }
            // Escape dash in search for oracle
            text = text.Replace("-", "\\-");
            if (ascii)
            {
                // The ascii flag defaults to true, so the text goes through ToAscii unless a
                // caller passes false.
                text = text.ToAscii();
            }
            return text;
        }

        private static string ConvertToFulltextClause(string text)
        {
            // Spaces and commas both separate words, and each word becomes one term joined by AND,
            // so "Main 12" gives "Main% AND 12".
            string[] parts = text.Trim().Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (string part in parts)
            {
                if (sb.Length > 0)
                {
                    sb.Append(" AND ");
                }
                // Numbers are tried with either decimal separator. Whole values are written in
                // invariant form with no fraction, and fractional values keep the original token
                // with a dot.
                if (double.TryParse(part.Replace(",", "."), out var doubleValue) || double.TryParse(part.Replace(".", ","), out doubleValue))
                {
                    // It is double value
                    sb.Append(doubleValue != System.Math.Truncate(doubleValue) ? part.Replace(",", ".") : doubleValue.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // It is not double value
                    sb.Append(part.Replace(".", "").Replace(",", ""));
                    // Once dots and commas are stripped from a plain word, the % turns it into a
                    // prefix match.
                    sb.Append("%");
                }
            }

            return sb.ToString();
        }

    }
}
