using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Common.Service.Interfaces.DraftSequence;
using VideoOS.IM.Common.Service.Interfaces.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Service.Interfaces.GlobalSettings;
using VideoOS.IM.Common.Service.Interfaces.Incident;
using VideoOS.IM.Common.Service.Interfaces.IncidentActivityLog;
using VideoOS.IM.Common.Service.Interfaces.IncidentCall;
using VideoOS.IM.Common.Service.Interfaces.IncidentComment;
using VideoOS.IM.Common.Service.Interfaces.IncidentSequence;

namespace VideoOS.IM.Common.Service.Abstractions
{
    /// <summary>
    /// The set of data access services of the incident manager, one per kind of item. An implementation
    /// assigns the services in its constructor, then calls <see cref="InitializeGlobalSettingsManager"/>.
    /// </summary>
    public abstract class ADtoDAL
    {
        /// <summary>
        /// The site's options, shared by all the sets; set up by the first set that is created.
        /// </summary>
        public static GlobalSettingsManager GlobalSettingsManager { get; private set; }

        public IDtoIncidentDAL IncidentDALService { get; protected set; }
        public IDtoDraftSequenceDAL DraftSequenceDALService { get; protected set; }
        public IDtoDynamicalDataTypesAndOptionsDAL DynamicalDataTypesAndOptionsDALService { get; protected set; }
        public IDtoIncidentCallDAL IncidentCallDALService { get; protected set; }
        public IDtoIncidentSequenceDAL IncidentSequenceDALService { get; protected set; }
        public IDtoIncidentCommentDAL IncidentCommentDALService { get; protected set; }
        public IDtoIncidentActivityLogDAL IncidentActivityLogDALService { get; protected set; }
        public IDtoGlobalSettingsDAL GlobalSettingsDALService { get; protected set; }

        public IDtoIncidentDAL GetIncidentDAL() => IncidentDALService;
        public IDtoDraftSequenceDAL GetDraftSequenceDAL() => DraftSequenceDALService;
        public IDtoDynamicalDataTypesAndOptionsDAL GetDynamicalDataTypesAndOptionsDAL() => DynamicalDataTypesAndOptionsDALService;
        public IDtoIncidentCallDAL GetIncidentCallDAL() => IncidentCallDALService;
        public IDtoIncidentSequenceDAL GetIncidentSequenceDAL() => IncidentSequenceDALService;
        public IDtoIncidentCommentDAL GetIncidentCommentDAL() => IncidentCommentDALService;
        public IDtoIncidentActivityLogDAL GetIncidentActivityLogDAL() => IncidentActivityLogDALService;

        /// <summary>
        /// Sets up the shared <see cref="GlobalSettingsManager"/> over this set's global settings service,
        /// once; the options are read when first used.
        /// </summary>
        protected void InitializeGlobalSettingsManager(IDtoCalbeviaUser dtoCalbeviaUser)
        {
            if (GlobalSettingsManager == null)
            {
                GlobalSettingsManager = new GlobalSettingsManager(GlobalSettingsDALService);
            }
        }

        /// <summary>
        /// Stores changed options of the site through the shared <see cref="GlobalSettingsManager"/>.
        /// </summary>
        /// <returns>True when they were stored.</returns>
        public bool SaveChangedGlobalSettingsToDb(ManagerOptions managerOptions)
        {
            return GlobalSettingsManager.Save(managerOptions);
        }
    }
}
