/*
 * Searches an in-memory collection by reflection and returns matches as address candidates. Set
 * the property paths before searching: they select the text to search, an optional address text,
 * and the X and Y coordinates. FindAsync reads each item along those paths through GetProperty,
 * keeps items whose search text contains the query, and builds a MapPoint from the coordinates.
 */
using System.Collections;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.Commons.Extensions.StringExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace WELNEVEL.SpatialInfoPlugin.Models;

public class SystemDataCollection
{
    private readonly IEnumerable _handledCollection;

    public SystemDataCollection(IEnumerable handledCollection)
    {
        _handledCollection = handledCollection;
    }

    public string? XPath { get; set; }

    public string? YPath { get; set; }

    public string? SearchPath { get; set; }

    public string? AddressPath { get; set; }

    public string? DisplayName { get; set; }

    /// <summary>
    /// Matches by substring after both sides pass through PrepareText. For example, the query
    /// "brno" matches an item whose search value is "BRNO-střed".
    /// </summary>
    public Task<List<AddressCandidate>> FindAsync(string searchText, bool isSearchWithoutDiacritics)
    {
        // The work runs inside Task.Factory.StartNew, so a null SearchPath, XPath or YPath, a
        // missing property or a failed conversion faults the returned task instead of throwing
        // from this call.
        return Task.Factory.StartNew(() =>
        {
            return _handledCollection.Cast<object>()
                .Select(data => new
                {
                    data,
                    search = GetProperty(data, SearchPath)
                })
                .Where(a => a.search != null && PrepareText(a.search.ToString(), isSearchWithoutDiacritics).Contains(PrepareText(searchText, isSearchWithoutDiacritics)))
                .Select(a => new
                {
                    a.data,
                    address = AddressPath == null ? null : GetProperty(a.data, AddressPath)?.ToString(),
                })
                .Select(a => new
                {
                    a.data,
                    a.address,
                    xObj = GetProperty(a.data, XPath),
                })
                .Select(a => new
                {
                    a.data,
                    a.address,
                    a.xObj,
                    yObj = GetProperty(a.data, YPath),
                })
                .Where(a => a.xObj != null && a.yObj != null)
                .Select(a => new
                {
                    a.data,
                    a.address,
                    a.xObj,
                    x = Convert.ToDouble(a.xObj),
                    y = Convert.ToDouble(a.yObj)
                })
                .Select(a => new
                {
                    a.data,
                    a.address,
                    point = new Esri.ArcGISRuntime.Geometry.MapPoint(a.x, a.y)
                })
                .Select(a => new AddressCandidate(a.address, a.point, 100, new Dictionary<string, object>()))
                .ToList();
        });
    }

    /// <summary>
    /// Lower-cases the text, then applies ToAscii only when diacritics are to be ignored. Because
    /// both query and value pass through here, the match ignores case.
    /// </summary>
    private string PrepareText(string text, bool isSearchWithoutDiacritics)
    {
        text = text.ToLower();
        if (isSearchWithoutDiacritics)
        {
            text = text.ToAscii();
        }

        return text;
    }

    /// <summary>
    /// Walks a dotted path such as "Location.X" one property at a time. A missing property name
    /// throws. A null step makes the result null.
    /// </summary>
    public object? GetProperty(object data, string path)
    {
        string[] arr = path.Split('.');
        object? current = data;
        foreach (string item in arr)
        {
            // Looks up each step on its runtime type, so a property declared only on a derived
            // class is still found.
            object value = current.GetType().GetProperty(item).GetValue(current, null);
            if (value == null)
            {
                return null;
            }

            current = value;
        }

        return current;
    }
}
