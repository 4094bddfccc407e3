/*
 * Holds a named recorder feature with a visibility flag that callers may change later. The
 * constructor rejects a null or empty name before storing anything.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    /// <summary>
    /// Represents a supported recorder feature.
    /// </summary>
    internal class Feature : IFeature
    {
        /// <inheritdoc />
        public string Name { get; private set; }

        /// <inheritdoc />
        public Dictionary<string, string> Parameters { get; private set; }

        /// <inheritdoc />
        public bool Visible { get; set; }
        
        /// <inheritdoc />
        public Feature(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));

            Name = name;
            // Starts as an empty map, so callers add parameters after construction.
            Parameters = new Dictionary<string, string>();
        }
    }
}
