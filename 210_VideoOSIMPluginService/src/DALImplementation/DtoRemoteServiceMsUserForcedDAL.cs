/*
 * Builds a composite data access layer with eight per-area services: incidents, draft sequences,
 * dynamic data types and options, calls, incident sequences, comments, activity logs and global
 * settings. All eight reach the web API through the same URI provider, HTTP client and user
 * object. The constructor validates those three dependencies, creates each service with them, and
 * then initializes the global settings manager.
 */
using VideoOS.IM.Plugin.Service.DALImplementation.Incident;
using VideoOS.IM.Plugin.Service.DALImplementation.DraftSequence;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Plugin.Service.DALImplementation.DynamicalDataTypesAndOptions;
using VideoOS.IM.Plugin.Service.DALImplementation.IncidentCall;
using VideoOS.IM.Plugin.Service.DALImplementation.IncidentSequence;
using VideoOS.IM.Plugin.Service.DALImplementation.IncidentComment;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.Service.DALImplementation.IncidentActivityLogs;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Plugin.Service.DALImplementation.GlobalSettings;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.Service.DALImplementation
{
    public sealed class DtoRemoteServiceMsUserForcedDAL : ADtoDAL
    {   
        /// <summary>
        /// All three arguments must be non-null, and the same three instances are handed to every
        /// service below.
        /// </summary>
        public DtoRemoteServiceMsUserForcedDAL([NotNull] IWebApiUriProvider webApiUriProvider, [NotNull] IWebApiClient webApiClient, [NotNull] IDtoCalbeviaUser dtoCalbeviaUser)
        {
            // Validation runs before any service is built, so a null argument fails here rather
            // than inside a service constructor.
            webApiUriProvider.NullCheck(nameof(webApiUriProvider));
            webApiClient.NullCheck(nameof(webApiClient));
            dtoCalbeviaUser.NullCheck(nameof(dtoCalbeviaUser));
                     
            IncidentDALService = new DtoIncidentDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            DraftSequenceDALService = new DtoDraftSequenceDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            DynamicalDataTypesAndOptionsDALService = new DtoDynamicalDataTypesAndOptionsDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            IncidentCallDALService = new DtoIncidentCallDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            IncidentSequenceDALService = new DtoIncidentSequenceDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            IncidentCommentDALService = new DtoIncidentCommentDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            IncidentActivityLogDALService = new DtoIncidentActivityLogsDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            GlobalSettingsDALService = new DtoGlobalSettingsDAL(webApiUriProvider, webApiClient, dtoCalbeviaUser);
            
            // Runs last, after every service property, including GlobalSettingsDALService, has
            // been assigned.
            InitializeGlobalSettingsManager(dtoCalbeviaUser);
        }
    }
}
