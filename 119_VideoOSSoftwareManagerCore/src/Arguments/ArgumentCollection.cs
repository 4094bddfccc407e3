/*
 * Holds the installation arguments in a dictionary keyed by string, together with a license type
 * fixed at construction. The indexer reads and writes that dictionary, and enumeration yields only
 * the stored argument values.
 */
using System.Collections;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Arguments.Interfaces;

namespace VideoOS.SoftwareManager.Core.Arguments
{
    /// <summary>
    /// Contains all the parameters for installing, configure and run the SCS.
    /// </summary>
    internal sealed class ArgumentCollection : IArgumentCollection
    {
        /// <summary>
        /// With no license type given, the collection is marked Unspecified.
        /// </summary>
        public ArgumentCollection() : this(Interfaces.LicenseType.Unspecified) { }
        public ArgumentCollection(Interfaces.LicenseType licenseType)
        {
            LicenseType = licenseType;
        }

        private Dictionary<string, IArgument> _arguments = new Dictionary<string, IArgument>();

        public IArgument this[string key]
        {
            get
            {
                // A missing key yields null instead of throwing KeyNotFoundException, so callers
                // must check the result.
                if (!_arguments.TryGetValue(key, out var value))
                {
                    return null;
                }

                return value;
            }
            set
            {
                // Assigning to an existing key replaces its argument, and assigning to a new key
                // adds it.
                _arguments[key] = value;
            }
        }

        public Interfaces.LicenseType LicenseType { get; private set; }

        public IEnumerator<IArgument> GetEnumerator()
        {
            return _arguments.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
