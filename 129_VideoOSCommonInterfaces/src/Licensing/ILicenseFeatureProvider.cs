using System;
using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Provides a way to identify what the SLC is licensed for.
    /// </summary>
    public interface ILicenseFeatureProvider
    {
        /// <summary>
        /// Determines whether a specified feature is licensed...
        /// </summary>
        /// <param name="featureName">Name of the feature.</param>
        /// <returns>
        ///   <c>true</c> if the specified feature name is licensed; otherwise, <c>false</c>.
        /// </returns>
        ///
        bool IsFeatureLicensed(string featureName);

        /// <summary>
        /// IFeature.Visible has a setter, so which features count as visible is not fixed by the
        /// license alone. The result is an IEnumerable; copy it to a list before enumerating more
        /// than once.
        /// </summary>
        IEnumerable<IFeature> QueryVisibleFeatures();

        /// <summary>
        /// Try gets the expiry date for a feature as local date. UTC should already be converted when returned.
        /// </summary>
        /// <param name="featureName"></param>
        /// <param name="expiryDate"></param>
        /// <returns></returns>
        bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate);
    }
}
