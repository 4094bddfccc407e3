using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Fixed ids shared by clients and servers; changing a value breaks the match with data that is
    /// already stored.
    /// </summary>
    public static class CommonIds
    {
        /// <summary>
        /// Contains ids namese that relate to view group client types.
        /// </summary>
        static public class ViewGroupClientTypeIds
        {
            /// <summary>
            /// Id for SmartClient
            /// </summary>
            public static readonly Guid SmartClient = new Guid("C22C59A3-A24B-45cb-BE65-1A9DD43E6A41");

            /// <summary>
            /// Id for RemoteClient
            /// </summary>
            public static readonly Guid RemoteClient = new Guid("380D552D-9C4A-4ce5-9FF8-5F25EA4CE198");
        }

        /// <summary>
        /// IDs for private Matrix view group
        /// </summary>
        public static readonly Guid PrivateViewGroupId = new Guid("4bf8a8b0-54ab-4e82-994f-98d8e9584176");
        /// <summary>
        /// Name for private Matrix view group
        /// </summary>
        public static readonly Guid PrivateViewGroupName = new Guid("F898DAC0-F1A3-4cde-8103-54A9F73DAFDD");
        /// <summary>
        /// Text form of an empty GIS point, used where there is no position to store.
        /// </summary>
        public static readonly string GisPointEmpty = "POINT EMPTY";

        /// <summary>
        /// Contains application ids.
        /// </summary>
        static public class ApplicationIds
        {
            /// <summary>
            /// Administration application: the Admin client
            /// </summary>
            public const string Administration = "Administration";

            /// <summary>
            /// Soap service: communication service via SOAP for platform integration, environment independent
            /// </summary>
            public const string SoapCommandService = "SoapCommandService";

            /// <summary>
            /// HTTP service: communication service via HTTP for NET API integration, server environment specific
            /// </summary>
            public const string HttpRequestHandler = "HttpRequestHandler";
        }
    }
}
