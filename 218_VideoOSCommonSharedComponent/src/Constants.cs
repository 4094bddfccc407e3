namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Use to check for standard constants instead of using hard coded values
    /// </summary>
    public class Constants
    {
        /// <summary>Transaction specific Header info "AuthorizationId"</summary>
        public const string AuthorizationIdHeaderName = "AuthorizationId";

        /// <summary>Maximum device coverage depth</summary>
        public const double MaximumDeviceCoverageDepth = 1000000000;

        /// <summary>
        /// Constants for client profiles
        /// </summary>
        public class ClientProfileSpecifications
        {
            /// <summary>
            /// Feature ID of SmartMap feature used to enable or disable this feature for a client profile
            /// </summary>
            public const string SmartMapFeatureId = "SmartMap";
        }
    }
}
