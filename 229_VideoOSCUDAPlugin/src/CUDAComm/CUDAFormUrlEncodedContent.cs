/*
 * Turns key/value pairs into an HTTP request body in form-urlencoded form. The constructor builds
 * the byte array that the ByteArrayContent base holds, then sets the Content-Type header. Keys and
 * values are URL-encoded, each pair is joined with '=' and pairs with '&'.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;


namespace VideoOS.CUDAPlugin.CUDAComm
{
    class CUDAFormUrlEncodedContent : ByteArrayContent
    {
        internal static readonly Encoding DefaultHttpEncoding = Encoding.GetEncoding(28591);

        public CUDAFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
            : base(GetContentByteArray(nameValueCollection))
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        private static byte[] GetContentByteArray(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            if (nameValueCollection == null)
            {
                throw new ArgumentNullException(nameof(nameValueCollection));
            }

            // Encode and concatenate data
            var builder = new StringBuilder();
            foreach (var kvp in nameValueCollection)
            {
                // The separator goes before every pair but the first. Each pair adds at least '=',
                // so this test still works when keys and values are empty.
                if (builder.Length > 0)
                {
                    builder.Append('&');
                }

                builder.Append(Encode(kvp.Key));
                builder.Append('=');
                builder.Append(Encode(kvp.Value));
            }

            return DefaultHttpEncoding.GetBytes(builder.ToString());
        }

        private static string Encode(string data)
        {
            // Null and empty both give an empty string, so ("b", null) still adds "b=". For
            // example, ("a", "1 2") becomes "a=1+2".
            if (string.IsNullOrEmpty(data))
            {
                return string.Empty;
            }
            return WebUtility.UrlEncode(data);
        }
    }
}
