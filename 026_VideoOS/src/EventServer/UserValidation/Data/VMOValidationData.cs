using System;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.UserValidation.Data
{
    /// <summary>
    /// The outcome of the last management server check of one user's credentials, kept by the
    /// VMO credential validation: when it was checked and last used, and its identity.
    /// </summary>
    public class VMOValidationData
    {
        public UserId UserId { get; set; }

        public Identity Identity { get; set; }

        public DateTime LastAccess { get; set; }

        public DateTime LastCheck { get; set; }

        public ValidationType ValidationType { get; set; }

        public ValidationState ValidationState { get; set; }
    }
}
