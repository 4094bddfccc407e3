using System;

namespace VideoOS.Shared
{
    /// <summary>
    /// This class contains Ids which are common to all clients
    /// </summary>
    public static class CommonIds
    {
        /// <summary>
        /// Identifier of the clientTypeIds in viewGroup
        /// </summary>
        public static class ViewGroupClientTypeIds
        {
            /// <summary>
            /// Identifying the SmartClient
            /// </summary>
            public static readonly Guid SmartClient = new Guid("C22C59A3-A24B-45cb-BE65-1A9DD43E6A41");

            /// <summary>
            /// Identifying the RemoteClient
            /// </summary>
            public static readonly Guid RemoteClient = new Guid("380D552D-9C4A-4ce5-9FF8-5F25EA4CE198");
        }

        /// <summary>
        /// Identifier of the application containing the extension.
        /// </summary>
        public static class ApplicationIds
        {
            /// <summary>
            /// Identifying the Management Application
            /// </summary>
            public const string Administration = "Administration";

            /// <summary>
            /// Identifying the SoapCommandService
            /// </summary>
            public const string SoapCommandService = "SoapCommandService";

            /// <summary>
            /// Identifying the processing of SoapCommand from External Access paged html files
            /// </summary>
            public const string ExternalAccess = "ExternalAccess";

            /// <summary>
            /// Identifying the processing of SoapCommand from any http request on the management server
            /// </summary>
            public const string HttpRequestHandler = "HttpRequestHandler";
        }
    }
}
