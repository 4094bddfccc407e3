using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
	/// <summary>
	/// This code is used for Google Maps, to create a signed URL to prevent abuse of the API
	/// See more in: https://developers.google.com/maps/documentation/public/security
	/// </summary>
	internal class GoogleSignedUrl
	{
		/// <summary>
		/// Builds a sample geocode request URL for clientId and returns it with a signature
		/// appended. The signature is an HMAC-SHA1 of the path and query, keyed with privateKey.
		/// </summary>
		public static string Sign(string clientId, string privateKey)
		{
			// ASCII is used because the signed bytes must match the URL text byte for byte.
			var encoding = new ASCIIEncoding();

			// convert the secret key to binary:
			var keyBytes = Convert.FromBase64String(privateKey.Replace("-", "+").Replace("_", "/"));


			// make a sample URI:
			var uri = new Uri(string.Format(CultureInfo.InvariantCulture,
				"https://maps.googleapis.com/maps/api/geocode/json?address=example&client={0}", clientId));

			// turn it into an array
			var uriBytes = encoding.GetBytes(uri.LocalPath + uri.Query);

			// encode the byte array using the key
			var sha1 = new HMACSHA1(keyBytes);
			// Only the path and query are hashed. Scheme and host are left out of the signed
			// bytes.
			var signatureBytes = sha1.ComputeHash(uriBytes);

			// turn it into base64:
			var signature = Convert.ToBase64String(signatureBytes);


			// make it URL safe:
			signature = signature.Replace("+", "-");
			// The key was decoded by mapping '-' and '_' back to '+' and '/'. This applies the
			// same mapping in reverse, so the signature can sit in a query string without
			// escaping.
			signature = signature.Replace("/", "_");


			// show the result:
			var result = string.Format(CultureInfo.InvariantCulture, "{0}://{1}{2}{3}&signature={4}", uri.Scheme, uri.Host, uri.LocalPath, uri.Query, signature);
			// The signature parameter is appended last, after the exact query that was hashed.
			// Changing the order or content of the query afterwards would make the signature stop
			// matching.
			return result;
		}
	}
}
