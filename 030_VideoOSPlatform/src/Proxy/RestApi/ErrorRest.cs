/*
 * Turns the "error" object of a REST API response into a list of detail entries, keeping only the
 * errorText of each detail.
 */
using System.Collections.Generic;
using VideoOS.Platform.JsonHandling;

namespace VideoOS.Platform.Proxy.RestApi
{
    /// <summary>
    /// The "error" object of a REST API response: one entry per problem found.
    /// </summary>
    internal class ErrorRest
    {
        internal ErrorRest(JsonObject error)
        {
            // A null error, or one without "details", leaves the list empty rather than throwing.
            JsonObject detailsArray = error?.GetChild("details");
            if (detailsArray != null)
            {
                foreach (JsonObject detail in detailsArray.GetChildren())
                {
                    details.Add(new ErrorRestDetail { errorText = detail.GetString("errorText") });
                }
            }
        }

        internal List<ErrorRestDetail> details { get; } = new List<ErrorRestDetail>();

        internal class ErrorRestDetail
        {
            internal string errorText { get; set; }
        }
    }
}
