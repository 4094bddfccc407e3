using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using System.Collections.Generic;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem
{
    /// <summary>
    /// Comparer for "OperationableInstances". Compares Id and enabled status.
    /// </summary>
    internal class OperationableInstanceIdEnabledComparer : IEqualityComparer<OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData>
    {
        /// <summary>
        /// Checks whether to instances are equal.
        /// </summary>
        /// <param name="x">OperationableInstanceConfigurationData instance.</param>
        /// <param name="y">OperationableInstanceConfigurationData instance.</param>
        /// <returns>True|False</returns>
        public bool Equals(OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData x,
            OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            {
                return false;
            }

            return x.AccessControlOperationableInstanceId == y.AccessControlOperationableInstanceId && x.Enabled == y.Enabled;
        }

        /// <summary>
        /// Calculates hash code for object.
        /// </summary>
        /// <param name="obj">OperationableInstanceConfigurationData instance.</param>
        /// <returns>Hash code.</returns>
        public int GetHashCode(OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return 0;
            }

            // Hashes on the id alone; this is valid because equal entries always share an id, and
            // entries that differ only in the flag land in the same bucket.
            return obj.AccessControlOperationableInstanceId.GetHashCode();
        }
    }
}
