using System;

namespace VideoOS.CertificateRegistration.Common
{
    /// <summary>
    /// Definition of all known services that can be registered with Registration Service.
    /// </summary>
    public static class ServiceTypes
    {
        /// <summary>
        /// The service type event server service
        /// </summary>
        public static readonly Guid ServiceType_EventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>
        /// The service type log service
        /// </summary>
        [Obsolete("ServiceType_LegacyLogService is deprecated. Please use ServiceType_LogService instead.")]
        public static readonly Guid ServiceType_LegacyLogService = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");

        /// <summary>
        /// The service type transact service
        /// </summary>
        public static readonly Guid ServiceType_TransactService = new Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");

        /// <summary>
        /// The service type registered service
        /// </summary>
        public static readonly Guid ServiceType_RegisteredService = new Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");

        /// <summary>
        /// The service type authorization server
        /// </summary>
        public static readonly Guid ServiceType_AuthorizationServer = new Guid("C42AA231-0D16-4B5F-9157-33A818D4837F");

        /// <summary>
        /// The service type report service
        /// </summary>
        public static readonly Guid ServiceType_ReportService = new Guid("A9F27A6A-9488-44E3-AC0B-0CB1C86CCD2A");

        /// <summary>
        /// The service type license plate recognition service
        /// </summary>
        public static readonly Guid ServiceType_LicensePlateRecognitionService = new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3");

        /// <summary>
        /// The service type mobile service
        /// </summary>
        public static readonly Guid ServiceType_MobileService = new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6");

        /// <summary>
        /// The service type ONVIF service
        /// </summary>
        public static readonly Guid ServiceType_OnvifService = new Guid("A94F5DFB-784D-45A6-AB6D-4862C4586057");

        /// <summary>
        /// The service type corporate service
        /// </summary>
        public static readonly Guid ServiceType_CorporateService = new Guid("A10CD823-BB4E-4D31-A162-DD236FC78FA6");

        /// <summary>
        /// The service type enterprise service
        /// </summary>
        public static readonly Guid ServiceType_EnterpriseService = new Guid("C66FE476-863D-4015-91A7-4AA8742F57B9");

        /// <summary>
        /// The service type management service
        /// </summary>
        public static readonly Guid ServiceType_ManagementService = new Guid("2D275C3A-50BC-4435-B0AD-ED3381FEDC1D");

        /// <summary>
        /// The service type recording service
        /// </summary>
        public static readonly Guid ServiceType_RecordingService = new Guid("2B2D3601-5857-44A3-880F-BE7957B5B27E");

        /// <summary>
        /// The service type central service
        /// </summary>
        public static readonly Guid ServiceType_CentralService = new Guid("46ECECAA-5890-4B91-89B2-D071C312321F");

        /// <summary>
        /// The service type failover service
        /// </summary>
        public static readonly Guid ServiceType_FailoverService = new Guid("3C944CF2-668F-4956-9EBE-A1C3F6BD6CD4");

        /// <summary>
        /// The service type log service
        /// </summary>
        public static readonly Guid ServiceType_LogService = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        /// <summary>
        /// The service type gateway service
        /// </summary>
        public static readonly Guid ServiceType_GatewayService = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");

        /// <summary>
        /// The service type incident manager service, used for IMDB access.
        /// </summary>
        public static readonly Guid ServiceType_IncidentManagerService = new Guid("3CE6B5E2-D861-4C0B-9085-00B938B2F45A");

    }
}
