using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Represents a hardware node used in an update license information to server, or part of the hardware noded used to update
    /// the local recorder.
    /// </summary>
    internal sealed class HardwareLicenseInfo : IHardwareLicenseInfo
    {
        /// <summary>
        /// Used to get unique identifier and license state.
        /// </summary>
        private readonly IHardwareInfo _hardwareInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hardwareInfo">Hardware</param>
        /// <param name="lastModified">Last modified time for hardware</param>
        /// <param name="license">License expiry as DateTime ticks (UTC)</param>
        public HardwareLicenseInfo(IHardwareInfo hardwareInfo, DateTime lastModified, Int64 license)
        {
            // Rejects Local and Unspecified times so every timestamp sent to the server is UTC.
            if (lastModified.Kind != DateTimeKind.Utc)
                throw new ArgumentException("DateTime must be Utc", nameof(lastModified));
            _hardwareInfo = hardwareInfo ?? throw new ArgumentNullException("hardwareInfo");

            Id = _hardwareInfo.Id;
            LastModified = lastModified;
            // Raw ticks; ExpireDate interprets them as UTC.
            License = license;
            UpdateType = LicenseUpdateAction.None;
        }
        
        /// <summary>
        /// Used to cache time when recorder was last updated on the server.
        /// </summary>
        public DateTime LastModified { get; private set; }

        /// <summary>
        /// Unique identifier, link to the Hardware element in the Configuration API
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Returns a license with expiry date (as Ticks).
        ///  
        /// For a hardware, this value is only valid if set by the license server.
        /// </summary>
        public Int64 License { get; private set; }

        /// <summary>
        /// License date
        /// </summary>
        public DateTime ExpireDate => new DateTime(License, DateTimeKind.Utc);

        /// <summary>
        /// Flag to indicate to server what operation has been made on this node.
        /// </summary>
        public LicenseUpdateAction UpdateType { get; set; }

        /// <summary>
        /// Unique identifier object. Can be used for sorting and maintaining unique nodes.
        /// </summary>
        public String UniqueIdentifier => _hardwareInfo.MacAddress;

        /// <summary>
        /// License ExpireDate must be in UTC.
        /// </summary>
        /// <param name="expireDate">License expiry date optinal grace given</param>
        public bool UpdateExpireDate(DateTime expireDate)
        {
            // DateTime.MinValue is rejected so an unset date cannot be stored as an expiry.
            if (expireDate.Equals(DateTime.MinValue))
                throw new ArgumentOutOfRangeException("expireDate");
            if (expireDate.Kind != DateTimeKind.Utc)
                throw new ArgumentException("Date must be Utc", nameof(expireDate));
            // True when the stored expiry changes.
            bool changed = License != expireDate.Ticks;
            License = expireDate.Ticks;
            return changed;
        }
    }
}
