/*
 * Sends alarm notifications to a remote server over HTTP and signs each one with an HMAC-SHA1
 * checksum. The HMAC key is the XOR of a configured shared key and a random key fetched from the
 * server for each notification. SendAlarmsAsync builds the XML through the notification builder.
 * SendNotification then posts to the key endpoint, and afterwards posts the encoded payload and
 * checksum to the notify endpoint. The server's reply text is parsed for the interval until the
 * next contact, and failures fall back to 300 seconds. The base address is set once in the
 * constructor, so both requests use relative paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using VideoOS.Utilities.Diagnostics.Logging;
using VideoOS.Utilities.Validation;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public class CUDAClient : ICUDAClient, IDisposable
    {
        #region Fields and Consts

        public const string Slc = "slc";

        public const string Siteid = "siteid";

        public const string CudaKeyEndPoint = "/cuda/1.0/key";

        public const uint DefaultHeartBeatIntervalSeconds = 300;

        /// <summary>
        /// Both the shared key and the random key must be exactly this many bytes, or
        /// SendNotification skips the send.
        /// </summary>
        public const uint KeyLength = 64;

        private readonly Uri _baseUri;

        private readonly IHttpCommunication _client;

        private readonly bool _disposed;

        private readonly IEnvironmentProvider _environmentProvider;

        private readonly IHTTPErrorHandler _errorHandler;

        private readonly ILogger _logger;

        private readonly INotificationBuilder _notificationBuilder;

        /// <summary>
        /// Form fields posted to the key endpoint to identify the site when it asks for a random
        /// key.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> _signatureKeyValuePairs;
        #endregion Fields and Consts

        public CUDAClient(IHttpCommunication httpClient, INotificationBuilder builder, IHTTPErrorHandler errorHandler, IEnvironmentProvider environmentProvider, ILogger logger)
        {
            environmentProvider.NullCheck();
            logger.NullCheck();
            builder.NullCheck();
            errorHandler.NullCheck();
            httpClient.NullCheck();

            _baseUri = new Uri(environmentProvider.CUDABaseUri);
            logger.Log(false, $"CUDA client running against {_baseUri}");
            _client = httpClient;
            // Relative request paths such as "/cuda/1.0/key" resolve against this address.
            _client.BaseAddress = _baseUri;
            _environmentProvider = environmentProvider;
            _signatureKeyValuePairs = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(Slc, environmentProvider.SLC),
                new KeyValuePair<string, string>(Siteid, environmentProvider.SiteId)
            };
            _errorHandler = errorHandler;
            _logger = logger;
            _notificationBuilder = builder;
        }

        public async Task<Tuple<bool, TimeSpan>> SendAlarmsAsync(IList<CUDAAlarm> alarms)
        {
            var success = true;
            // Kept when the reply is empty or an exception is thrown, so a failed send still
            // returns a 300-second retry interval.
            var nextCommunication = DefaultHeartBeatIntervalSeconds;
            try
            {
                alarms.NullCheck();
                var notification = _notificationBuilder.BuildNotification(alarms);
                var response = await SendNotification(notification).ConfigureAwait(false);
                _logger.Log(false, response);
                // An empty reply means the send did not happen: either a key length was wrong or
                // the error handler rejected the status.
                if (!string.IsNullOrEmpty(response))
                {
                    nextCommunication = FindNextCommunicationTime(response);
                }
                else
                {
                    success = false;
                }
            }
            catch (Exception e)
            {
                _logger.Log(true, e.Message);
                success = false;
            }
            return Tuple.Create(success, TimeSpan.FromSeconds(nextCommunication));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal uint FindNextCommunicationTime(string response)
        {
            // Matches digits in brackets followed by OK, ignoring case. For example, "...[600]ok"
            // gives 600. "[]OK" matches but the empty group fails to parse, and so does a number
            // larger than uint.MaxValue; both fall through to the default.
            var regex = new Regex(@"\[(?<timeout>\d*)\]OK", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            var match = regex.Match(response);
            if (match.Success)
            {
                uint timeout;
                if (uint.TryParse(match.Groups["timeout"].Value, out timeout))
                {
                    return timeout;
                }
                _logger.Log(true, $"Unable to parse return string from CUDA server : {match}");
            }
            return DefaultHeartBeatIntervalSeconds;
        }

        public async Task<byte[]> GetRandomKey()
        {
            var request = new HttpRequestMessage(HttpMethod.Post, CudaKeyEndPoint);
            var content = new FormUrlEncodedContent(_signatureKeyValuePairs);
            request.Content = content;
            var response = await _client.SendAsync(request).ConfigureAwait(false);
            var key = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // The reply body must be base64. Any other body throws FormatException, which
            // SendAlarmsAsync catches and reports as failure.
            return Convert.FromBase64String(key);
        }

        public async Task<string> SendNotification(XDocument xml)
        {
            var randomKeyTask = GetRandomKey();
            var sharedKey = _environmentProvider.CUDAPublicKey;
            // Reading Result blocks until the key request finishes. A null CUDAPublicKey would
            // throw here.
            if (randomKeyTask.Result.Count() == KeyLength && sharedKey.Count() == KeyLength)
            {
                var request = new HttpRequestMessage(HttpMethod.Post, NotificationBuilder.CudaNotifyEndPoint);
                // XDocument.ToString() and ToString(SaveOptions.None) produce the same indented
                // text without the declaration. So the checksum covers exactly the text that
                // PrepareForSend base64-encodes.
                var checksum = GetChecksum(sharedKey, randomKeyTask.Result, xml.ToString());
                request.Content = new FormUrlEncodedContent(_notificationBuilder.PrepareForSend(xml, checksum));
                var response = await _client.SendAsync(request).ConfigureAwait(false);
                // Only 412 and 503 are rejected. Every other status, including other errors, has
                // its body read and returned.
                if (_errorHandler.Handle(response))
                {
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            else
            {
                _logger.Log(true, $"SharedKey (CudaPublicKey length={sharedKey.Length}) or RandomKey (length={randomKeyTask.Result.Length}) were invalid");
            }
            return string.Empty;
        }

        internal string GetChecksum(byte[] sharedKey, byte[] randomKey, string notification)
        {
            sharedKey.NullCheck();
            randomKey.NullCheck();
            notification.NullCheck();
            using (var hmac = new HMACSHA1(XorKeys(sharedKey, randomKey)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(notification)));
            }
        }

        internal byte[] XorKeys(byte[] key1, byte[] key2)
        {
            key1.NullCheck();
            key2.NullCheck();
            // The result length follows key1. A shorter key2 throws IndexOutOfRangeException, and
            // extra bytes in a longer key2 are ignored. Example: 0x0F ^ 0xF0 gives 0xFF.
            var result = new byte[key1.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = (byte)(key1[i] ^ key2[i]);
            }
            return result;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                // Disposes the HTTP client this instance was given, ending its use for later
                // sends.
                _client.Dispose();
            }
        }
    }
}
