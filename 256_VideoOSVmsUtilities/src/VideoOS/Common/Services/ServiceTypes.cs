namespace VideoOS.Common.Services
{
    using System;

    /// <summary>
    /// Service Types are used with the Automatic Discovery Service.
    /// </summary>
    public static class ServiceTypes
    {
        #region Service_Event

        /// <summary>
        /// Type of services that receive Events.
        /// The Event Server Service.
        /// </summary>
        public static readonly Guid ServiceType_EventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        #endregion

        #region Service_Transact

        /// <summary>
        /// Type of services that Transaction-based applications may access.
        /// </summary>
        public static readonly Guid ServiceType_TransactService = new Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");

        #endregion

        #region Service_Registry

        /// <summary>
        /// Type of services Registered for use by other Services.
        /// </summary>
        public static readonly Guid ServiceType_RegisteredService = new Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");

        #endregion

        #region Service_Authorization

        /// <summary>
        /// Type of service that provides User Authentication.
        /// </summary>
        public static readonly Guid ServiceType_AuthorizationServer = new Guid("C42AA231-0D16-4B5F-9157-33A818D4837F");

        #endregion

        #region Service_Reporting

        /// <summary>
        /// Type of service that provides Report Generation.
        /// </summary>
        public static readonly Guid ServiceType_ReportService = new Guid("A9F27A6A-9488-44E3-AC0B-0CB1C86CCD2A");

        #endregion

        #region ServiceType_IncidentManagerService
        /// <summary>
        /// Type of service that provides incidents.
        /// </summary>
        public static readonly Guid ServiceType_IncidentManagerService = new Guid("3CE6B5E2-D861-4C0B-9085-00B938B2F45A");
        #endregion

        #region ServiceType_LicensePlateRecognitionService
        /// <summary>
        /// Type of the license plate recognition service
        /// </summary>
        public static readonly Guid ServiceType_LicensePlateRecognitionService = new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3");

        #endregion

        #region Services_Mobile

        /// <summary>
        /// Type of service that provides access to VideoOS over a network for Mobile clients.
        /// </summary>
        public static readonly Guid ServiceType_MobileService = new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6");

        #endregion

        /// <summary>
        /// Type of service supporting ONVIF.
        /// </summary>
        public static readonly Guid ServiceType_OnvifService = new Guid("A94F5DFB-784D-45A6-AB6D-4862C4586057");

        #region CorporateService

        /// <summary>
        /// The service Guid identifying the Corporate Management Service able to
        /// manage cross site operations and configurations.
        /// </summary>
        public static readonly Guid ServiceType_CorporateService = new Guid("A10CD823-BB4E-4D31-A162-DD236FC78FA6");

        #endregion

        #region EnterpriseService

        /// <summary>
        /// The service Guid identifying the Enterprise Management Service able to
        /// control device recording and streaming operations through configurations.
        /// </summary>
        public static readonly Guid ServiceType_EnterpriseService = new Guid("C66FE476-863D-4015-91A7-4AA8742F57B9");

        /// <summary>
        /// The service Guid identifying the Management Service able to
        /// control device recording and streaming operations through configurations.
        /// </summary>
        public static readonly Guid ServiceType_ManagementService = new Guid("2D275C3A-50BC-4435-B0AD-ED3381FEDC1D");

        #endregion

        #region RecordingService

        /// <summary>
        /// The service Guid identifying the Recording Service.
        /// </summary>
        public static readonly Guid ServiceType_RecordingService = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E");

        #endregion

        #region CentralService

        /// <summary>
        /// The service Guid identifying the central service managing devices and users.
        /// </summary>
        public static readonly Guid ServiceType_CentralService = new Guid("46ECECAA-5890-4B91-89B2-D071C312321F");

        #endregion

        #region FailoverService

        /// <summary>
        /// The service Guid identifying a failover central service managing devices and users.
        /// </summary>
        public static readonly Guid ServiceType_FailoverService = new Guid("3C944CF2-668F-4956-9EBE-A1C3F6BD6CD4");

        #endregion

        #region LogService

        /// <summary>
        /// The serviceType GUID used when dealing with the Log Server logging service
        /// </summary>
        public static readonly Guid ServiceType_LogService = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        /// The serviceType GUID used when dealing with the Log Server logging service
        /// </summary>
        [Obsolete("ServiceType_LegacyLogService is deprecated. Please use ServiceType_LogService instead.")]
        public static readonly Guid ServiceType_LegacyLogService = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");

        #endregion

        #region GatewayService

        /// <summary>
        /// The service Guid identifying the gateway service managing connections between a Manager and a Recorder.
        /// </summary>
        public static readonly Guid ServiceType_GatewayService = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");

        #endregion

        #region MediaProcessingService

        /// <summary>
        /// The service Guid identifying the Media Processing service evaluating rules which requires external media processing.
        /// </summary>
        public static readonly Guid ServiceType_ProcessingServerService = new Guid("5B41B840-4DA8-4044-9AB5-B8C5E4E7C59A");

        #endregion

        #region AlarmService

        /// <summary>
        /// The automatic discovery ServiceType for the Alarm service
        /// </summary>
        public static readonly Guid ServiceType_AlarmsService = new Guid("6666C134-369A-4839-82B2-83DD109EA8A4");

        #endregion
    }
}
