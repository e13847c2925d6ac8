/*
 * Adds or replaces one query parameter on a URI and returns the result as a new URI.
 */
using System;
using System.Web;

namespace WELNEVEL.GisCore.Extensions;

public static class UriExtensions
{
    public static Uri AddParameter(this Uri url, string paramName, string paramValue)
    {
        var uriBuilder = new UriBuilder(url);
        var queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);
        // Assigning overwrites any existing value for that name.
        queryParams[paramName] = paramValue;
        uriBuilder.Query = queryParams.ToString();
        return uriBuilder.Uri;
    }
}
