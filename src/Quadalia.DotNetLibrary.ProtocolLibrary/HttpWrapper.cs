using System;
using System.IO;
using System.Net;
using System.Text;

namespace Quadalia.DotNetLibrary.ProtocolLibrary
{
    /// <summary>
    /// A wrapper class for calling HTTP via GET or POST
    /// </summary>
    public class HttpWrapper
    {
        /// <summary>
        /// Created once per wrapper; a WebRequest can be sent only once, so each instance serves a
        /// single Get or Post call.
        /// </summary>
        private WebRequest _webRequest;
        /// <summary>Initializes a new class with the specified uri</summary>
        public HttpWrapper(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException("uri");
            _webRequest = WebRequest.Create(uri);
        }
        /// <summary>Gets the web request for the uri being called</summary>
        public WebRequest WebRequest { get { return _webRequest; } }
        /// <summary>Performs an HTTP GET for the specified uri</summary>
        public string Get()
        {
            // The method must be set before GetResponse sends the request.
            _webRequest.Method = "GET";
            return SendWebRequest(_webRequest);
        }
        /// <summary>Performs an HTTP POST for the specified uri with the specified post data</summary>
        public string Post(string postData)
        {
            _webRequest.Method = "POST";
            // Set values for the request back
            _webRequest.ContentType = "application/x-www-form-urlencoded";
            // ASCII encoding turns any non-ASCII character into '?', so post data should already
            // be URL-encoded.
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] postDataBytes = encoding.GetBytes(postData);
            // ContentLength has to match the byte count and be set before the request stream is
            // opened.
            _webRequest.ContentLength = postDataBytes.Length;
            // write post data to the stream
            using (Stream newStream = _webRequest.GetRequestStream())
            {
                newStream.Write(postDataBytes, 0, postDataBytes.Length);
            }
            // The request stream is closed by the using block before the response is requested,
            // which ends the body.
            return SendWebRequest(_webRequest);
        }
        /// <summary>Sends the specified web request and returns the result</summary>
        public static string SendWebRequest(WebRequest webRequest)
        {
            // Non-success status codes surface as a WebException from GetResponse rather than as
            // returned text. The cast assumes an HTTP or HTTPS request.
            if (webRequest == null) throw new ArgumentNullException("webRequest");
            // Get the response
            using (HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse())
            {
                // Get the text returned from the page
                using (Stream dataStream = response.GetResponseStream())
                {
                    // Open the stream using a StreamReader for easy access
                    using (StreamReader reader = new StreamReader(dataStream))
                    {
                        // Read the content fully up to the end
                        return reader.ReadToEnd();
                    }
                }
            }
        }
    }
}
