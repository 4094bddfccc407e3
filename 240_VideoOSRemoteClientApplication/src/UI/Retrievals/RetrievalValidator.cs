/*
 * Checks the retrieval data before a retrieval starts and maps the result to a user-facing
 * message.
 */
using System.Linq;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.Retrievals.resources;
using Strings = VideoOS.RemoteClient.Application.UI.Retrievals.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.Retrievals
{
    internal class RetrievalValidator
    {
        /// <summary>
        /// Only ViewItemRequired has a message; any other result gives an empty string.
        /// </summary>
        internal static string GetErrorString(ValidationResult validationResult)
        {
            if (validationResult == ValidationResult.ViewItemRequired)
            {
                return Strings.RetrievalValidation_ViewItemRequired;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns ViewItemRequired when no camera is selected and OK otherwise; no other rule is
        /// checked.
        /// </summary>
        internal static ValidationResult ValidateData(RetrievalData data)
        {
            if (!data.SelectedItems.Any())
            {
                return ValidationResult.ViewItemRequired;
            }

            return ValidationResult.OK;
        }
    }
}
