namespace VideoOS.Shared.Gis.DTOS
{
    using System;

    /// <summary>
    /// Class that handles basic information about an access control unit related to a map. 
    /// </summary>
    /// <seealso cref="System.IEquatable{VideoOS.Shared.Gis.DTOS.AccessControlUnitDataObject}" />
    [Serializable]
    public class AccessControlUnitDataObject : IEquatable<AccessControlUnitDataObject>
    {
        /// <summary>
        /// Gets the access control unit id.
        /// </summary>
        /// <value>
        /// The access control unit id.
        /// </value>
        public Guid AccessControlUnitId { get; }

        /// <summary>
        /// Not part of equality, so units with the same unit id under different access control
        /// systems compare equal.
        /// </summary>
        public Guid AccessControlSystemId { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlUnitDataObject"/> class.
        /// </summary>
        /// <param name="acUnitId">The access control unit id.</param>
        /// <param name="acSystemId">The access control system id.</param>
        public AccessControlUnitDataObject(Guid acUnitId, Guid acSystemId)
        {
            AccessControlUnitId = acUnitId;
            AccessControlSystemId = acSystemId;
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="AccessControlUnitDataObject"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(AccessControlUnitDataObject other)
        {
            // Identity is AccessControlUnitId alone, so the system id never makes two records
            // differ.
            return other != null && other.AccessControlUnitId == AccessControlUnitId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="AccessControlUnitDataObject"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The class is not sealed, so a derived instance with the same unit id also compares
            // equal.
            var other = obj as AccessControlUnitDataObject;
            return other != null && other.AccessControlUnitId == AccessControlUnitId;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only AccessControlUnitId, matching Equals, so equal records always hash alike.
            return AccessControlUnitId.GetHashCode();
        }
    }
}
