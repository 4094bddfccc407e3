namespace VideoOS.Common.Services
{
    /// <summary>
    /// Contains identifiers of specialized services.
    /// </summary>
    public static class ServiceTypes
    {
        /// <summary>
        /// Identifier of the Event Server Service.
        /// <p/>Use this identifier in the Configuration.Instance.GetService method to get a reference 
        /// the Event Server Service.
        /// </summary>
        public static readonly System.Guid ServiceType_EventServerService = new System.Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>
        /// Identifier of the Log Service.
        /// <p/>Use this identifier in the Configuration.Instance.GetService method to get a reference 
        /// the Log Service.
        /// </summary>
        public static readonly System.Guid ServiceType_LogService = new System.Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");

        /// <summary>
        /// Identifier of the Transact Service.
        /// <p/>Use this identifier in the Configuration.Instance.GetService method to get a reference 
        /// the Transact Service.
        /// </summary>
        public static readonly System.Guid ServiceType_TransactService = new System.Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");

        /// <summary>
        /// Identifier of the RegisteredService service.
        /// <p/>Use this identifier in the Configuration.Instance.GetService method to get a reference 
        /// the RegisteredService service.
        /// </summary>
        public static readonly System.Guid ServiceType_RegisteredService = new System.Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");

        /// <summary>
        /// Identifier of the Service Channel service.
        /// <p/>Use this identifier in the Configuration.Instance.GetService method to get a reference 
        /// the Service Channel service.
        /// </summary>
        public static readonly System.Guid ServiceType_ServiceChannel = new System.Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21");

        /// <summary>
        /// Identifier of the Enterprise Recorder service.
        /// </summary>
        public static readonly System.Guid ServiceType_EnterpriseRecorder = new System.Guid("46ECECAA-5890-4B91-89B2-D071C312321F");

    }
}
