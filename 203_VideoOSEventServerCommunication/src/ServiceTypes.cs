using System;

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Fixed identifiers for the server's services. The values form a contract with the server, so
    /// changing any of them breaks matching against services registered under the old value.
    /// </summary>
    public static class ServiceTypes
    {
        /// <summary>
        /// The Event Server Guid
        /// </summary>
        public static readonly Guid ServiceType_EventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
        /// <summary>
        /// The Log Guid
        /// </summary>
        public static readonly Guid ServiceType_LogService = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");
        /// <summary>
        /// The Transaction Guid
        /// </summary>
        public static readonly Guid ServiceType_TransactService = new Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");
        /// <summary>
        /// The Registered Service Guid
        /// </summary>
        public static readonly Guid ServiceType_RegisteredService = new Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");
        /// <summary>
        /// The Service Channel Guid
        /// </summary>
        public static readonly Guid ServiceType_ServiceChannel = new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21");
        /// <summary>
        /// The Enterprise Recorder Guid
        /// </summary>
        public static readonly Guid ServiceType_EnterpriseRecorder = new Guid("46ECECAA-5890-4B91-89B2-D071C312321F");
    }
}
