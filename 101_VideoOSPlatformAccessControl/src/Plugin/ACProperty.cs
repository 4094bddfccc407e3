using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Value class, defines a key-value type
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public sealed class ACProperty
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="key">Property key</param>
        /// <param name="value">Property value</param>
        public ACProperty(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Property key
        /// </summary>
        [DataMember]
        public string Key { get; private set; }

        /// <summary>
        /// Property value
        /// </summary>
        [DataMember]
        public string Value { get; private set; }

        /// <summary>
        /// This method is only intended for internal use
        /// </summary>
        public void InternalSetValue(string value)
        {
            // This is the only member that changes an ACProperty after construction. Key stays
            // fixed, so the hash code is unchanged, but Equals results change.
            Value = value;
        }

        /// <summary>
        /// Checks if supplied object equals this instance.
        /// </summary>
        /// <param name="obj">The object to compare to.</param>
        /// <returns><c>true</c> if supplied obj is an instance of ACProperty and is equal to this instance</returns>
        public override bool Equals(object obj)
        {
            ACProperty acProperty = obj as ACProperty;
            // Null and objects of other types are never equal to a property.
            if(acProperty == null)
            {
                return false;
            }
            // Both parts use ordinal, case-sensitive string equality. Two properties with null
            // keys and equal values compare equal.
            return Key == acProperty.Key && Value == acProperty.Value;
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // The hash comes from Key alone, so properties that are equal by Equals always hash
            // alike. Properties with the same key but different values share a bucket.
            return Key.GetHashCode();
        }
    }
}
