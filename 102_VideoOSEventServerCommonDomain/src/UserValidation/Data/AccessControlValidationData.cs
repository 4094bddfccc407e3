/*
 * Validation record that also carries the access control plugin's credential validation result.
 */
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{
    public class AccessControlValidationData : ValidationData
    {
        public ACUserCredentialsValidationResult ValidationResult { get; set; }
    }
}
