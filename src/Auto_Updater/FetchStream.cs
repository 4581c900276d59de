/*
 * Downloads a URL over HTTP into memory without following redirects, keeping the response object
 * alongside the body bytes. Load sends the request and fills ResponseData only on a 200 reply. Get
 * wraps Load for one-shot use, and GetString decodes the stored bytes, so Load must run before
 * GetString.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ParameterTool.Auto_Updater
{
    class FetchStream
    {
        public HttpWebResponse Response { get; private set; }

        public byte[] ResponseData { get; private set; }

        public void Load(string url)
        {
            try
            {
                var request = WebRequest.Create(url) as HttpWebRequest;
                // Redirects are not followed, so a 302 reply lands in the Found branch and
                // ResponseData stays null.
                request.AllowAutoRedirect = false;
                this.Response = request.GetResponse() as HttpWebResponse;
                switch (Response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        using (var input = Response.GetResponseStream())
                        {
                            using (var ms = new MemoryStream())
                            {
                                int b;
                                // Copies one byte at a time until ReadByte returns -1 at the end
                                // of the stream.
                                while ((b = input.ReadByte()) != -1)
                                    ms.WriteByte((byte)b);
                                ResponseData = ms.ToArray();
                            }
                        }
                        break;
                    case HttpStatusCode.Found:
                        Console.WriteLine("Found (302), ignoring ");
                        break;
                    default:
                        Console.WriteLine(Response.StatusCode);
                        break;
                }
            }
            catch (WebException e)
            {
                Console.WriteLine(":Exception " + e.Message);
                // An HTTP error status still carries the server's response, which is kept here. It
                // is null when no response arrived at all, and ResponseData stays unset in both
                // cases.
                this.Response = e.Response as HttpWebResponse;
            }
        }

        public static byte[] Get(string url)
        {
            var f = new FetchStream();
            f.Load(url);
            // Null unless the server answered 200.
            return f.ResponseData;
        }

        public string GetString()
        {
            // No body was read when the status was not OK or no response arrived.
            if (this.ResponseData == null)
                return string.Empty;
            // An empty or missing Content-Encoding header falls back to UTF-8.
            var encoding =
                string.IsNullOrEmpty(Response.ContentEncoding) ? Encoding.UTF8 : Encoding.GetEncoding(Response.ContentEncoding);
            return encoding.GetString(ResponseData);
        }
    }
}
