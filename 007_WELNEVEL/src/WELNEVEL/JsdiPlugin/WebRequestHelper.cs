/*
 * Fetches a URL's body as text, optionally through a proxy using the process's default
 * credentials. It returns null for a null URL, a non-HTTP request, a null response, or any
 * exception (which is logged). The view model treats null as "no data".
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using WELNEVEL.GisCore.ScrutorInterfaces;

namespace WELNEVEL.JsdiPlugin;

public class WebRequestHelper : ISingletonService
{
    private readonly ILogger<WebRequestHelper> _logger;

    public WebRequestHelper(ILogger<WebRequestHelper> logger)
    {
        _logger = logger;
    }

    public async Task<string> GetDataAsync(string url, string proxyUrl)
    {
        // The "+" and "-" debug entries mark entry to and exit from the method.
        _logger.LogDebug("+");

        // Create the web request   
        try
        {
            if (url != null)
            {
                // The `as` cast yields null when the URL's scheme creates a non-HTTP request type,
                // such as a file URL.
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                if (request == null)
                {
                    _logger.LogDebug("-");

                    return null;
                }

                if (!String.IsNullOrWhiteSpace(proxyUrl))
                {
                    request.UseDefaultCredentials = true;
                    // Passing false for bypassOnLocal sends local addresses through the proxy too.
                    request.Proxy = new WebProxy(proxyUrl, false)
                    {
                        Credentials = CredentialCache.DefaultCredentials
                    };
                }

                // Get response  
                using (WebResponse response = await request.GetResponseAsync())
                {
                    if (response != null)
                    {
                        // Get the response stream  
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            // The whole body is read into memory synchronously, with
                            // StreamReader's default UTF-8 decoding and byte-order-mark detection.
                            var responseAsText = reader.ReadToEnd();
                            _logger.LogDebug("-");
                            return responseAsText;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e.Message);
            return null;
        }

        _logger.LogDebug("-");
        return null;
    }


}
