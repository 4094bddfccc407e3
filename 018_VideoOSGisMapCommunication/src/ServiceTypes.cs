/*
 * Fixed GUIDs identifying registered service types, held as static readonly fields because Guid
 * values cannot be const. ClientManagerBase passes ServiceType_EventServerService to
 * Configuration.Instance.GetRegisteredServiceUriInfo to find the address it builds clients for. If
 * that lookup yields no URI for the server, GetClient throws ServiceNotRegisteredException.
 */
using System;

namespace VideoOS.GisMapCommunication
{
    public static class ServiceTypes
    {
        /// <summary>
        /// Changing this value changes which registration every client manager looks up its service
        /// address from.
        /// </summary>
        public static readonly Guid ServiceType_EventServerService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");
        public static readonly Guid ServiceType_LogService = new Guid("002B1B2F-0817-4592-8C62-2FE5107C160C");
        public static readonly Guid ServiceType_TransactService = new Guid("50CE62AA-2CDB-4eed-BB5E-6C487D41EE81");
        public static readonly Guid ServiceType_RegisteredService = new Guid("DC4E7BB6-D8C9-4179-80B9-37ED9715EE9A");
        public static readonly Guid ServiceType_ServiceChannel = new Guid("517AFD85-CDEE-4d50-A9EA-991C0801DA21");
        public static readonly Guid ServiceType_EnterpriseRecorder = new Guid("46ECECAA-5890-4B91-89B2-D071C312321F");
        public static readonly Guid ServiceType_ReportService = new Guid("A9F27A6A-9488-44E3-AC0B-0CB1C86CCD2A");
        public static readonly Guid ServiceType_LicensePlateRecognitionService = new Guid("BA177CB7-5A9B-42B8-988D-CFBA91CA44E3");
        public static readonly Guid ServiceType_MobileService = new Guid("7510BBAE-DBA5-4C2E-B037-74A0222484C6");
        public static readonly Guid ServiceType_CorporateService = new Guid("A10CD823-BB4E-4D31-A162-DD236FC78FA6");
        public static readonly Guid ServiceType_EnterpriseService = new Guid("C66FE476-863D-4015-91A7-4AA8742F57B9");
        public static readonly Guid ServiceType_GatewayService = new Guid("E46B7BF9-03CE-44EB-BBDC-8BA16D0AAA80");
    }
}
