using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Key rotation lifetimes, all in days; the Range attributes apply only where these settings
    /// are validated.
    /// </summary>
    public class KeyManagementSettings
    {
        /// <summary>
        /// The minimum is 14 days, and the default rotation interval is 90 days.
        /// </summary>
        [Range(14, Int32.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
        public int RotationIntervalInDays { get; set; } = 90;

        /// <summary>
        /// PropagationTime+RetentionDuration defines the retention time for Token validation, default 28 days
        /// </summary>
        [Range(7, Int32.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
        public int PropagationTimeInDays { get; set; } = 14;

        /// <summary>
        /// PropagationTime+RetentionDuration defines the retention time for Token validation, default 28 days
        /// </summary>
        [Range(1, Int32.MaxValue, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
        public int RetentionDurationInDays { get; set; } = 14;
    }
}
