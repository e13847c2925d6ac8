/*
 * Gets an ArcGIS Server token by turning a GET-style token URL into a form POST. The part before
 * '?' becomes the endpoint and the query string becomes the body. The blocking HttpWebRequest work
 * runs inside a task so callers can await it, and the JSON reply is read into ArcGisTokenResponse
 * to pull out the token. Blank input, a failed request or a reply with no token all give null.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace WELNEVEL.Commons.EsriUtils
{
    public static class ArcGisServerTokenManager
    {
        /// <summary>
        /// Asynchronously retrieves a token from ArcGIS Server. 
        /// </summary>
        public static async Task<string> GetArcgisServerTokenAsync(string getTokenUrl)
        {
            if (string.IsNullOrWhiteSpace(getTokenUrl))
            {
                return null;
            }

            
            var splitUrl = getTokenUrl.Split('?');
            // Needs a '?' in the URL, because only then does index 1 exist; this line sits outside
            // the try below, so its exception reaches the caller instead of becoming null.
            var urlParams = splitUrl[1];
            var postData = Encoding.UTF8.GetBytes(urlParams);


            var result = await Task.Factory.StartNew(
                () =>
                {
                    try
                    {
                        HttpWebRequest oRequest = WebRequest.Create(splitUrl[0]) as HttpWebRequest;

                        if (oRequest == null)
                        {
                            return null;
                        }
                        oRequest.Method = "POST";
                        oRequest.ContentType = "application/x-www-form-urlencoded";
                        using (Stream oStreamRequestMessage = oRequest.GetRequestStream())
                        {
                            oStreamRequestMessage.Write(postData, 0, postData.Length);
                        }
                        using (HttpWebResponse oResponse = oRequest.GetResponse() as HttpWebResponse)
                        {
                            if (oResponse == null)
                                return null;
                            using (StreamReader oResponseStream = new StreamReader(oResponse.GetResponseStream()))
                            {
                                var token = JsonConvert.DeserializeObject<ArcGisTokenResponse>(oResponseStream.ReadToEnd());
                                return token?.Token;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception in the request, the response or the JSON parsing becomes
                        // null (default for string), the same result as blank input.
                        return default;
                    }
                }
            );

            return result;
        }
    }
}
