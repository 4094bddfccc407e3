/*
 * Plain data holder pairing a time profile id with a default-profile flag, without validation.
 */
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Management.Server
{
    internal class AccessControlTimeProfile
    {
        public string TimeProfileId { get; set; }
        public bool IsDefaultTimeProfile { get; set; }
    }
}
