using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Describes a feature.
    /// </summary>
    public interface IFeature
    {
        /// <summary>
        /// Gets the name of the feature.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        Dictionary<string, string> Parameters { get; }

        /// <summary>
        /// Indicates whether this instance should be visible at VMS Admin UI.
        /// Some features such as 'Maintenance' are invisible and in the Licensing UI they should not be shown, even if they are licensed.
        /// </summary>

        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        bool Visible { get; set; }
    }
}
