namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents the status of a firmware upgrade operation.
    /// </summary>
    /// <remarks>
    /// Described in PRIBEZO documentation.
    /// </remarks>
    public struct FirmwareUpgradeStatus
    {
        /// <summary>
        /// Gets or sets the completion percentage (0-100).
        /// </summary>
        /// <value>
        /// An integer between 0 and 100 where
        /// 0 means starting and
        /// 100 means complete. Completed with
        /// errors is still 100 (the status should
        /// then include some information about the
        /// problem/errors).
        /// </value>
        /// <remarks>
        /// Described in PRIBEZO documentation.
        /// </remarks>
        public int CompletionPercentage { get; set; }

        /// <summary>
        /// Gets or sets the new firmware version.
        /// </summary>
        /// <remarks>
        /// This property returns exactly what it is set by (no sanitation is done).
        /// Described in PRIBEZO documentation.
        /// </remarks>
        public string NewFirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the raw status.
        /// </summary>
        /// <remarks>
        /// This property returns exactly what it is set by (no sanitation is done).
        /// Described in PRIBEZO documentation.
        /// </remarks>
        public int RawStatus { get; set; }

        /// <summary>
        /// Compares the current <see cref="FirmwareUpgradeStatus"/> instance to an object.
        /// </summary>
        /// <remarks>
        /// This is a member of and overrides the <see cref="object"/> structure.
        /// Described in PRIBEZO documentation.
        /// </remarks>
        /// <param name="obj">The right.</param>
        /// <returns>True if equal.</returns>
        public override bool Equals(object obj)
        {
            // Boxed values of other types, and null, are never equal.
            if (!(obj is FirmwareUpgradeStatus))
                return false;

            var right = (FirmwareUpgradeStatus)obj;
            // Version strings are compared ordinally and case-sensitively. Two null versions count
            // as equal.
            return CompletionPercentage == right.CompletionPercentage
                && string.Equals(NewFirmwareVersion, right.NewFirmwareVersion)
                && RawStatus == right.RawStatus;
        }

        /// <summary>
        /// Returns a value indicating whether two instances of <see cref="FirmwareUpgradeStatus"/> are equal.
        /// </summary>
        /// <remarks>
        /// Described in PRIBEZO documentation.
        /// </remarks>
        /// <param name="left">Left side value.</param>
        /// <param name="right">Right side value.</param>
        /// <returns>True if equal.</returns>
        public static bool operator ==(FirmwareUpgradeStatus left, FirmwareUpgradeStatus right)
        {
            // The operators go through Equals, which boxes the argument, so they agree with it.
            return left.Equals(right);
        }

        /// <summary>
        /// Returns a value indicating whether two instances of <see cref="FirmwareUpgradeStatus"/> are not equal.
        /// </summary>
        /// <remarks>
        /// Described in PRIBEZO documentation.
        /// </remarks>
        /// <param name="left">Left side value.</param>
        /// <param name="right">Right side value.</param>
        /// <returns>True if not equal.</returns>
        public static bool operator !=(FirmwareUpgradeStatus left, FirmwareUpgradeStatus right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Returns a hash code for the object.
        /// </summary>
        /// <remarks>
        /// This is a member of and overrides the <see cref="object"/> structure.
        /// Described in PRIBEZO documentation.
        /// </remarks>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            // All three fields used by Equals feed the hash, keeping equal values at equal hashes.
            // A null version hashes as 0 through the default comparer.
            var hashCode = -1393695867;
            // The arithmetic is unchecked, so overflow wraps around instead of throwing.
            hashCode = hashCode * -1521134295 + CompletionPercentage.GetHashCode();
            hashCode = hashCode * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(NewFirmwareVersion);
            hashCode = hashCode * -1521134295 + RawStatus.GetHashCode();
            return hashCode;
        }
    }
}
