/*
 * Holds one comment text for an incident, linked by an IncidentId and by a DtoIncident object that
 * are set separately. Its User value is derived on each read from the inherited creator and
 * modifier names.
 */
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentComment;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment
{
    public class DtoIncidentComment : ADtoBaseEntity, IDtoIncidentComment
    {
        #region Properties

        private string _User;
        /// <summary>
        /// User name from actual taken object
        /// </summary>
        public string User
        {
            // Returns CreatedUserName unless it is null, empty or only whitespace; in that case it
            // returns ModifiedUserName, which may itself be null. For example, CreatedUserName " "
            // and ModifiedUserName "op2" gives "op2". Setting CreatedUserName later raises
            // PropertyChanged for CreatedUserName only, not for User.
            get { return string.IsNullOrWhiteSpace(CreatedUserName) ? ModifiedUserName : CreatedUserName; }
            set
            {
                if (_User != value)
                {
                    _User = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Comment;
        /// <summary>
        /// Comment of incident
        /// </summary>
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    _Comment = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Not nullable, so an unset id reads 0, unlike the nullable id on calls.
        /// </summary>
        private long _IncidentId;
        /// <summary>
        /// Id of incident
        /// </summary>
        public long IncidentId
        {
            get
            {
                return _IncidentId;
            }
            set
            {
                if (_IncidentId != value)
                {
                    _IncidentId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DtoIncident _Incident;
        /// <summary>
        /// Incident details for each comment
        /// </summary>
        public DtoIncident Incident
        {
            get
            {
                return _Incident;
            }
            set
            {
                if (_Incident != value)
                {
                    _Incident = value;
                    NotifyPropertyChanged();
                }
            }
        }


        #endregion

    }
}
