/*
 * Mutable cache entry, keyed by LocalSid, that records the progress and outcome of one user's
 * credential check and is updated in place during validation.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation.VMO
{
    class VMOValidationData
    {
       public IUser User { get; set; }
       public VideoOS.Management.Common.Identity Identity { get; set; }
       public DateTime UtcTimeOfLastValidation { get; set; }
       public ValidationResult Result { get; set; }
       public ValidationState State { get; set; }
    }
}
