using System;
using VideoOS.Common.Integration.DeviceDiscovery;
namespace VideoOS.IO.Drivers {
    /// <summary>
    /// Base class that plugs can inherit from, in order to get a bit more freedom and control when exposing auto detection capabilities in a plug.
    /// To be used together with <see cref="VideoOS.IO.Drivers.DriverSetupBase"/>.
    /// 
    /// This class - and in particular Detect (and DetectInternal) - are called on a background thread. Accordingly, any variables from UI thread that you need to use inside Detect must be locked. So must you lock when storing UI objects into variables during the background thread's execution.
    /// 
    /// Note that multiple Detect calls can be issued before the first one is completed, and in any order. Lock also that finishing one Detect call does not clear things which you need for the next (unless in case you want to abort the next)
    /// </summary>
    public class DriverAutoDetectBase : IDriverAutoDetect, IDisposable
    {

        /// <summary>
        /// Override this to return true, in order to indicate that HTTPS/secure detection is supported.
        /// </summary>
        protected virtual bool SupportsSecureAutoDetect
        {
            get
            {
                return false;
            }
        }

        #region IDriverAutoDetect implementation

        /// <summary>
        /// Creates a new DriverAutoDetectBase
        /// </summary>
        public DriverAutoDetectBase()
        {
            
        }
        /// <summary>
        /// Internal detection entry wrapper.
        /// 
        /// If the input parameters specify an HTTPS port, then 
        /// the DetectInternal method will only be called if <see cref="SupportsSecureAutoDetect"/> returns true. That means
        /// if the device pack does not support secure detection, then an error ("SecureNotSupported") is set in the result OutputParameters.
        /// </summary>
        /// <param name="uri">the URI entered by the user</param>
        /// <param name="userName">the username entered by the user</param>
        /// <param name="password">the password  entered by the user</param>
        /// <param name="tag">an opaque state string that is passed along one or more calls to the Detect() method.</param>
        /// <param name="inputParameters">additional inputs that this driver should/can consider where doing the detection (see <see cref="DiscoveryInputParameters"/>)</param>
        /// <returns>an AutoDetectResult object</returns>        
        public AutoDetectResult Detect(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            // Secure detection is requested only when the input parameters carry an HTTPS port. A
            // null parameter set counts as not secure, so it falls through to DetectInternal.
            if (IsSecureAutoDetectRequested(inputParameters) && !SupportsSecureAutoDetect)
            {
                // The port check runs before DetectInternal, so a subclass that does not override
                // SupportsSecureAutoDetect never sees an HTTPS request. It gets a NoMatchFound
                // result with the SecureNotSupported error instead.
                return CreateSecureAutoDetectNotSupportedResult(userName, password);
            }

            // Multiple calls can reach this point at once on background threads, so overrides must
            // not depend on state that another call changes or clears.
            return DetectInternal(uri, userName, password, tag, inputParameters);
        }

        /// <summary>
        /// Called internally from the <see cref="Detect(Uri,string,string,string,DiscoveryInputParameters)"/> method in this class after it has determine that the inputs can be handled.
        /// 
        /// Override this to implement support for scanning
        /// 
        /// </summary>
        /// <param name="uri">the URI entered by the user</param>
        /// <param name="userName">the username entered by the user</param>
        /// <param name="password">the password  entered by the user</param>
        /// <param name="tag">an opaque state string that is passed along one or more calls to the Detect() method.</param>
        /// <param name="inputParameters">additional inputs that this driver should/can consider where doing the detection (see <see cref="DiscoveryInputParameters"/>)</param>
        /// <returns>an AutoDetectResult object</returns>
        protected virtual AutoDetectResult DetectInternal(Uri uri, string userName, string password, string tag, DiscoveryInputParameters inputParameters)
        {
            // The default is an empty NoMatchFound result that echoes the credentials back. A
            // subclass that does not override this method matches nothing.
            return new AutoDetectResult(DetectionResult.NoMatchFound, userName, password, DiscoveryOutputParameters.Empty);
        }


        #endregion



        #region IDisposable implementation

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize runs after Dispose(true), so a subclass that adds a finalizer is
            // not finalized again once disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose resources
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        private static bool IsSecureAutoDetectRequested(DiscoveryInputParameters inputParameters)
        {
            if (inputParameters == null)
            {
                return false;
            }
            // A present port value counts as secure whatever its number, so even port 0 means
            // secure here.
            return inputParameters.HttpsPort.HasValue;
        }

        private static AutoDetectResult CreateSecureAutoDetectNotSupportedResult(string userName, string password)
        {
            // Only Error is set on these output parameters. Every other property stays at its
            // default.
            DiscoveryOutputParameters parameters =
                new DiscoveryOutputParameters
                {
                    Error = DiscoveryOutputParametersError.SecureNotSupported
                };

            // The user name and password are passed back unchanged, the same as in an ordinary
            // no-match result.
            return new AutoDetectResult(
                DetectionResult.NoMatchFound,
                userName,
                password,
                parameters);
        }
    }

}
