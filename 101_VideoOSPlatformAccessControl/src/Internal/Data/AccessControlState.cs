using System;
using System.Runtime.Serialization;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// An Access Control State represents a snapshot
    /// of an Access Control operationable instance's 
    /// set of state type ids and properties values at a given point in time.
    /// May be used to provide additional properties or overridden properties 
    /// related to a Access Control operationable instance already known by Calbevia Meltalio.
    /// </summary>
    [DataContract(Name="AccessControlState", Namespace="urn:calbevia-systems")]
    public class AccessControlState : IExtensibleDataObject
    {
        /// <summary>
        /// Access Control System ID.
        /// </summary>
        [DataMember(Order = 1)]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Access Control Operationable Instance ID.
        /// </summary>
        [DataMember(Order = 2)]
        public Guid AccessControlOperationableInstanceId { get; set; }

        /// <summary>
        /// Set of state types ids for which to provide a state.   
        /// </summary>
        [DataMember(Order = 3)]
        public Guid[] AccessControlStateTypeIds { get; set; }

        /// <summary>
        /// Icon key from plugin for this state.   
        /// </summary>
        [DataMember(Order = 4)]
        public Guid IconKey { get; set; }

        /// <summary>
        /// Additional properties content for this state (if any).
        /// </summary>
        [DataMember(Order = 5)]
        public Property[] Properties { get; set; }
        /// <summary>
        /// Server timestamp recorded when data was accepted into Calbevia Meltalio server.
        /// </summary>
        [DataMember(Order = 6)]
        public DateTime ReceivedTime { get; set; }
        /// <summary>
        /// Internally assigned sequence number (in Calbevia Meltalio).
        /// </summary>
        [DataMember(Order = 7)]
        public long SeqNo { get; set; }


        /// <summary>
        /// Get hashcode for the AccessControlOperationalInstance id.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Only the instance id is hashed. Equals requires equal instance ids, so equal states
            // always share a hash code.
            return AccessControlOperationableInstanceId.GetHashCode();
        }

        /// <summary>
        /// Determine if the object is equal to this object.
        /// Equality requirements:
        ///   AccessControlSystemId is the same for the two objects.
        ///   Instance:
        ///     AccessControlOperationableInstanceId is the same for the two objects.
        ///   Properties:
        ///     AccessControlStateTypesIds in set for both objects are the same (same length and each id of one object is found in the other).
        ///     IconKey is the same for both objects.
        ///     Properties exists (both have some properties or neither have any properties) 
        ///         and all properties from one object have a match (key and value) in the properties of the other object.
        /// </summary>
        /// <param name="obj">Other object to check for equality.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            var state = obj as AccessControlState;
            if (state == null)
            {
                return false;
            }

            bool found;

            if (!AccessControlSystemId.Equals(state.AccessControlSystemId) ||
                !(AccessControlOperationableInstanceId.Equals(state.AccessControlOperationableInstanceId)))
            {
                return false;
            }

            // A null array and an empty array are treated as different.
            if ((AccessControlStateTypeIds == null && state.AccessControlStateTypeIds != null) ||
                (AccessControlStateTypeIds != null && state.AccessControlStateTypeIds == null))
            {
                return false;
            }
            if (AccessControlStateTypeIds != null && state.AccessControlStateTypeIds != null)
            {
                // Lengths must match, then each id is searched for in the other array, so order is
                // ignored. For example, [A, B] equals [B, A].
                if (AccessControlStateTypeIds.Length != state.AccessControlStateTypeIds.Length)
                {
                    return false;
                }
                else
                {
                    foreach (Guid stateTypeId in AccessControlStateTypeIds)
                    {
                        found = false;
                        foreach (Guid otherStateTypeId in state.AccessControlStateTypeIds)
                        {
                            if (otherStateTypeId.Equals(stateTypeId))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            return false;
                        }
                    }
                }
            }

            // IconKey takes part in equality, so the same state ids with a different icon are
            // unequal.
            if (!IconKey.Equals(state.IconKey))
            {
                return false;
            }

            // A null Properties array and an empty one are treated as different.
            if ((Properties == null && state.Properties != null) ||
                (Properties != null && state.Properties == null))
            {
                return false;
            }
            if (Properties != null && state.Properties != null)
            {
                if (Properties.Length != state.Properties.Length)
                {
                    return false;
                }
                else
                {
                    foreach (Property property in Properties)
                    {
                        found = false;
                        foreach (Property otherProperty in state.Properties)
                        {
                            // The match relies on Property.Equals for key and value comparison.
                            if (otherProperty.Equals(property))
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Input and output extensibility for data contract serialization.
        /// </summary>
        /// <returns>Input and output extensibility for data contract serialization.</returns>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
