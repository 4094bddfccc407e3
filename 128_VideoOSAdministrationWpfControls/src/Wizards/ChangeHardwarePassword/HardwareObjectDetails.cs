/*
 * Carries one hardware device's data through the password-change wizard. Identity, address and
 * status fields are fixed at construction, while NewPassword, the length limits,
 * PasswordRequirements and PasswordChangeSucceeded can be set as the wizard runs. A credential
 * identifier is built once from the MAC address and user id, and two entries share a device
 * credential when their identifiers compare equal with ==. Clone makes a shallow copy.
 */
using System;
using System.Globalization;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword.View;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class HardwareObjectDetails : ICloneable
    {
        /// <summary>
        /// These defaults are used only by Tooltip, and only when the matching limit is null.
        /// </summary>
        private const int MinPasswordLengthIfNotSpecified = 1;
        private const int MaxPasswordLengthIfNotSpecified = 64;

        public HardwareObjectDetails(
            Guid id, Guid recorderId,
            string name, int? minPasswordLength, int? maxPasswordLength,
            string recorderName, string address, string modelName,
            DateTime? passwordLastChangeDate,
            PasswordChangeUnsupportedReason? passwordChangeUnsupportedReason,
            string macAddress, string userId,
            PasswordRequirements passwordRequirements)
        {
            Id = id;
            RecorderId = recorderId;

            Name = name;
            MinPasswordLength = minPasswordLength;
            MaxPasswordLength = maxPasswordLength;
            Address = address;
            ModelName = modelName;
            PasswordLastChangeDate = passwordLastChangeDate;
            RecorderName = recorderName;
            PasswordChangeUnsupportedReason = passwordChangeUnsupportedReason;
            MacAddress = macAddress;
            PasswordRequirements = passwordRequirements;
            UserId = userId;
            // Computed once from MacAddress and UserId; both are get-only, so the identifier
            // cannot drift from them later.
            PhysicalDeviceCredentialId = new PhysicalDeviceCredentialIdentifier(MacAddress, UserId);
        }

        public HardwareObjectDetails(
            Guid id, Guid recorderId,
            string name, int? minPasswordLength, int? maxPasswordLength, 
            string recorderName, string address, string modelName,
            DateTime? passwordLastChangeDate,
            PasswordChangeUnsupportedReason? passwordChangeUnsupportedReason,
            string macAddress, string userId)
        : this(
            id, recorderId,
            name, minPasswordLength, maxPasswordLength,
            recorderName, address, modelName,
            passwordLastChangeDate, 
            passwordChangeUnsupportedReason,
            macAddress, userId, null)
        {
            // The chained constructor has already stored null for the requirements; this line
            // replaces it with the parser's result once that constructor returns.
            var parser = new PasswordRequirementsParser();
            PasswordRequirements = parser.GetRequirements(true, true, true);
        }

        public Guid Id { get; }
        public Guid RecorderId { get; }
        public string RecorderName { get; }

        public string ModelName { get; }
        public string Address { get; }

        public string Name { get; }
        public string UserId { get; }

        public DateTime? PasswordLastChangeDate { get; }

        /// <summary>
        /// Supported exactly when no unsupported reason is set.
        /// </summary>
        public bool PasswordChangeSupported => !PasswordChangeUnsupportedReason.HasValue;
        public PasswordChangeUnsupportedReason? PasswordChangeUnsupportedReason { get; }

        public string MacAddress { get; }
        public PhysicalDeviceCredentialIdentifier PhysicalDeviceCredentialId { get; }

        public string NewPassword { get; set; }
        public int? MinPasswordLength { get; set; }
        public int? MaxPasswordLength { get; set; }
        public bool PasswordChangeSucceeded { get; set; }

        /// <summary>
        /// Null limits fall back to the defaults: with MinPasswordLength null and MaxPasswordLength
        /// 32, the resource text is formatted with 1 and 32, using invariant culture.
        /// </summary>
        public string Tooltip => 
            $"{string.Format(CultureInfo.InvariantCulture, Resources.Page_SetPassword_Information_Tooltip, MinPasswordLength ?? MinPasswordLengthIfNotSpecified, MaxPasswordLength ?? MaxPasswordLengthIfNotSpecified)}";

        public PasswordRequirements PasswordRequirements { get; set; }

        public object Clone()
        {
            // The copy is shallow, so reference-type members are shared with the original rather
            // than duplicated.
            return MemberwiseClone();
        }

        public bool UsesTheSamePhysicalDeviceCredentialAs(HardwareObjectDetails otherHardware)
        {
            // Delegates to the static check, so a null otherHardware throws rather than returning
            // false.
            return UseTheSamePhysicalDeviceCredential(this, otherHardware);
        }

        public static bool UseTheSamePhysicalDeviceCredential(HardwareObjectDetails hardwareA, HardwareObjectDetails hardwareB)
        {
            if (hardwareA == null) throw new ArgumentNullException(nameof(hardwareA));
            if (hardwareB == null) throw new ArgumentNullException(nameof(hardwareB));
            // The result depends on how PhysicalDeviceCredentialIdentifier defines ==.
            return hardwareA.PhysicalDeviceCredentialId == hardwareB.PhysicalDeviceCredentialId;
        }
    }
}
