/*
 * One credentials cache entry per LocalSid. It holds the user, the verified identity, the last
 * result, whether verification is in progress, and when it was stamped.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using WebService.Common.SecurityService;

    internal class VMOValidationData
    {
        public IUser User { get; set; }
        public Identity Identity { get; set; }
        public DateTime UtcTimeOfLastValidation { get; set; }
        public ValidationResult Result { get; set; }
        public ValidationState State { get; set; }
    }
}
