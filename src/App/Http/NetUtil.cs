using System.Collections;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;

namespace App.Http
{
    public class NetUtil
    {
        /// <summary>
        /// Requests the URL (POST with postData when post is set, else GET) and returns the response body;
        /// a bad URL or an HTTP error throws.
        /// </summary>
        public static HTTPResult getStringFromUrl(string url, string postData, bool post, bool noCache, CookieContainer cookies, string referer, Hashtable headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (noCache)
                request.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            request.CookieContainer = cookies;
            request.Referer = referer;
            // Headers must not be null, and every key and value must be a string, or the cast
            // throws.
            foreach (DictionaryEntry header in headers)
            {
                request.Headers[(string)header.Key] = (string)header.Value;
            }
            if (post)
            {
                byte[] body = Encoding.UTF8.GetBytes(postData);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength counts UTF-8 bytes, not characters, so "é" adds 2 to it.
                request.ContentLength = body.Length;
                // The body must be written and its stream closed before GetResponse is called.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }

            HTTPResult result = new HTTPResult();
            using (WebResponse response = request.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                // The whole response body is held in memory before it is returned.
                response.GetResponseStream().CopyTo(ms);
                result.body = ms.ToArray();
            }
            return result;
        }
    }
}
