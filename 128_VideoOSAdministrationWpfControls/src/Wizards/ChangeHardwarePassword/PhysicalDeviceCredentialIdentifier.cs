/*
 * Identifies the credential of one physical device by MAC address and user id, so that identifiers
 * can serve as keys in dictionaries and sets. Equals, GetHashCode and both operators agree with
 * each other: the MAC address is compared without regard to case, and the user id is compared
 * exactly.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    /// <summary>
    /// The credential of one physical device: its MAC address (compared without case) with the user id. Hardware
    /// entries with the same identifier share the device's password.
    /// </summary>
    public sealed class PhysicalDeviceCredentialIdentifier : IEquatable<PhysicalDeviceCredentialIdentifier>
    {
        public PhysicalDeviceCredentialIdentifier(string macAddress, string userId)
        {
            MacAddress = macAddress;
            UserId = userId;
        }

        public string MacAddress { get; }

        public string UserId { get; }

        public bool Equals(PhysicalDeviceCredentialIdentifier other)
        {
            return other != null
                && string.Equals(MacAddress, other.MacAddress, StringComparison.OrdinalIgnoreCase)
                && string.Equals(UserId, other.UserId, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhysicalDeviceCredentialIdentifier);
        }

        public override int GetHashCode()
        {
            // Hashes the MAC address without regard to case, so "AA" and "aa" get the same hash,
            // as Equals requires. A null part is hashed as an empty string, and the two hashes are
            // combined with XOR.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(MacAddress ?? string.Empty) ^ (UserId ?? string.Empty).GetHashCode();
        }

        public static bool operator ==(PhysicalDeviceCredentialIdentifier left, PhysicalDeviceCredentialIdentifier right)
        {
            // This calls the static object.Equals: two nulls are equal, a null and a non-null are
            // not, and otherwise left.Equals(right) decides.
            return Equals(left, right);
        }

        public static bool operator !=(PhysicalDeviceCredentialIdentifier left, PhysicalDeviceCredentialIdentifier right)
        {
            return !Equals(left, right);
        }
    }
}
