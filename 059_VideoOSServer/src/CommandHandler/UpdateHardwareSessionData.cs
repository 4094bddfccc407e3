using System;

using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// What the first step of a hardware update read from the device, kept for the second step for
    /// five minutes, as the preset session data is, and found again by its id.
    /// </summary>
    internal sealed class UpdateHardwareSessionData : SessionData
    {
        public UpdateHardwareSessionData() : base(TimeSpan.FromMinutes(5))
        {
        }

        public HardwareSetupInformation HardwareSetupInformation { get; set; }

        public Guid HardwareId { get; set; }

        /// <summary>
        /// Null when the id is unknown, expired, or held by another session type.
        /// </summary>
        public static UpdateHardwareSessionData Query(long id)
        {
            return SessionDataManager.Instance.Query(id) as UpdateHardwareSessionData;
        }
    }
}
