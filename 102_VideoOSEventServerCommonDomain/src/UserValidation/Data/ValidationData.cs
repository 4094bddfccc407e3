/*
 * Mutable record of one user's validation: the user, how it was validated and with what outcome,
 * and when it was last accessed and checked.
 */
using System;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{
    public class ValidationData
    {
        public DateTime LastAccess { get; set; }
        public DateTime LastCheck { get; set; }
        public ValidationType ValidationType { get; set; }
        public ValidationState ValidationState { get; set; }
        public IUser User { get; set; }
    }
}
