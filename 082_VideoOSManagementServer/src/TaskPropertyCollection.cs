using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a collection of task properties.
    /// </summary>
    public class TaskPropertyCollection : Collection<KeyValue>
    {
        /// <summary>
        /// Tries to get the value of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="value">When this method returns, contains the value of the property; otherwise, null.</param>
        /// <returns>true if the collection contains an element with the specified key; otherwise, false.</returns>
        public bool TryGetValue(String propertyName, out String value)
        {
            // A null name throws instead of returning false.
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            // Matching is ordinal and case-sensitive, so "Path" and "path" are different
            // properties. Duplicate keys are allowed by the collection; only the first match is
            // returned.
            KeyValue property = this.FirstOrDefault(p => string.Equals(p.Key, propertyName, StringComparison.Ordinal));
            // A null element in the collection would make p.Key throw inside the lambda, so
            // elements are expected to be non-null.
            if (property == null)
            {
                value = null;
                return false;
            }
            value = property.Value;
            return true;
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The value of the property.</returns>
        public String GetValue(String propertyName)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            KeyValue property = this.FirstOrDefault(p => string.Equals(p.Key, propertyName, StringComparison.Ordinal));
            if (property == null)
            {
                // A missing property is treated as a caller error, unlike TryGetValue, which
                // reports it through its return value.
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The task properties does not contain the property named '{0}'.", propertyName), "propertyName");
            }
            return property.Value;
        }
    }
}
