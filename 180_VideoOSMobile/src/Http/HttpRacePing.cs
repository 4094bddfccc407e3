using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Http
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    /// <summary>
    /// Class with static methods for trying http pinging a number of addresses.
    /// The number of addresses (races) are raced against each other asynchronously until a 2xx response is given.
    /// </summary>
    public class HttpRacePing
    {
        /// <summary>
        /// Sends a number of async requests to the specified Uri(s) and returns the Uri that was the first to respond with a 2xx status answer.
        /// </summary>
        /// <param name="raceAddresses">The Uri(s) to fetch a response from.</param>
        /// <param name="timeout">Timeout time for all the races combined</param>
        /// <returns>Uri of the first response with a 2xx status answer.</returns>
        public static Uri FindBestAddress(IEnumerable<Uri> raceAddresses, TimeSpan timeout)
        {
            Uri betterAddress = null;
            try
            {
                if (raceAddresses == null)
                {
                    return null;
                }

                // Redirects are not followed, so a 3xx answer is not a success and the final URI
                // remains the address that was pinged.
                var handler = new HttpClientHandler() { AllowAutoRedirect = false };
                using (var client = new HttpClient(handler))
                {
                    var tasks = new List<Task<HttpResponseMessage>>();
                    foreach (var raceAddress in raceAddresses)
                    {
                        tasks.Add(client.GetAsync(raceAddress));
                    }

                    try
                    {
                        // Wait with a timeout returns without throwing on timeout; an exception
                        // here means at least one request failed, and the successful ones are
                        // still evaluated below.
                        Task.WhenAll(tasks).Wait(timeout);
                    }
                    catch (Exception ex)
                    {
                        if (tasks.Any(t => t.Status.Equals(TaskStatus.RanToCompletion)))
                        {
                            //At least some server were found
                            Log.Trace(MethodBase.GetCurrentMethod().Name, ex.Message, null);
                        }
                        else
                        {
                            // Unexpected exception for request.
                            Log.Exception(ex);
                        }
                    }

                    // Only requests that completed with 2xx inside the timeout count. Requests
                    // still running are ignored and cancelled when the client is disposed.
                    var goodResponses = tasks.Where(t => t.IsCompleted && t.Status == TaskStatus.RanToCompletion && t.Result.IsSuccessStatusCode).ToList();

                    //Prefer HTTPS
                    betterAddress = goodResponses.FindUriByScheme(Uri.UriSchemeHttps);
                    if (betterAddress == null)
                    {
                        betterAddress = goodResponses.FindUriByScheme(Uri.UriSchemeHttp);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Exception(ex);
            }

            return betterAddress;
        }
    }

    public static class UriHelpers
    {
        /// <summary>
        /// Returns the first matching address in input order, or null when no response has the
        /// given scheme.
        /// </summary>
        public static Uri FindUriByScheme(
            this IEnumerable<Task<HttpResponseMessage>> tasks,
            string scheme)
        {
            return tasks
                .FirstOrDefault(
                    t => t.Result.RequestMessage
                        .RequestUri.Scheme.Equals(scheme))
                        ?.Result.RequestMessage.RequestUri;
        }
    }
}
