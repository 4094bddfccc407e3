using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception thrown when a feature has not been installed. 
    /// </summary>
    [Serializable]
    public class FeatureNotInstalledException : AdministrationSubsystemException
    {
        #region Retrieving Error Code

        /// <summary>
        /// Gets the unique error code for the exception type
        /// </summary>
        /// <remarks>
        /// Client applications would normally display the error message property instead.
        /// BUT, an application could move this IntNumber to a Resource file and use it to lookup translated message strings
        /// </remarks>
        protected override int ErrorCodeDefault => 63016;
        #endregion

        #region Constructors

        /// <summary>
        /// Construct a FeatureNotInstalledException
        /// </summary>
        public FeatureNotInstalledException()
        {
        }

        /// <summary>
        /// Construct a FeatureNotInstalledException
        /// </summary>
        public FeatureNotInstalledException(string message) : base(message)
        {
        }


        /// <summary>
        /// Construct a FeatureNotInstalledException
        /// </summary>
        public FeatureNotInstalledException(string message, Exception inner) : base(message, inner)
        {
        }


        /// <summary>
        /// Construct a FeatureNotInstalledException
        /// </summary>
        protected FeatureNotInstalledException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion


        #region Public methods, because it is not possible to throw 'internal classes'
        /// <summary>
        /// Creates a FeatureNotInstalledException.
        /// </summary>
        internal static FeatureNotInstalledException CreateException(string featureName)
        {
            // The parameter at index 0 carries the feature name, so a client can rebuild a
            // translated message from the error code and this parameter instead of parsing the
            // formatted text.
            MessageParameter[] which = {new MessageParameter(0, "FeatureName", featureName)};
            // The message is formatted with the invariant culture, so the server text does not
            // depend on the server's regional settings; the localised text is expected to come
            // from the parameter.
            return new FeatureNotInstalledException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO63016, featureName))
            {
                MessageParameters = { {0, which[0]} }
            };
        }

        #endregion
    }
}
