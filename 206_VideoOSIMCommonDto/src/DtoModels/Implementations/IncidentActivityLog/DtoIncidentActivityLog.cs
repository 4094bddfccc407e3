/*
 * Records one logged activity on an incident: when it happened, a description, the kind and id of
 * the changed entity, and the old and new values as JSON text. It links to the incident both by a
 * numeric IncidentId and by a DtoIncident object. The two are stored separately, and setting one
 * does not fill in the other. All setters follow the base pattern of raising PropertyChanged only
 * when the value changes.
 */
using System;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentActivityLog;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog
{
    public class DtoIncidentActivityLog : ADtoBaseEntity, IDtoIncidentActivityLog
    {
        #region Properties

        /// <summary>
        /// Nullable, so a log entry may carry no time; the inherited TimeCreated is a separate
        /// value and is not used here.
        /// </summary>
        private DateTime? _TimeOfActivityLog;
        /// <summary>
        /// Time of activity log
        /// </summary>
        public DateTime? TimeOfActivityLog
        {
            get { return _TimeOfActivityLog; }
            set
            {
                if (_TimeOfActivityLog != value)
                {
                    _TimeOfActivityLog = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Description;
        /// <summary>
        /// Description of action
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    _Description = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _EntityType;
        /// <summary>
        /// Type of entity where changes was made
        /// </summary>
        public string EntityType
        {
            get { return _EntityType; }
            set
            {
                if (_EntityType != value)
                {
                    _EntityType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Stored as a string, unlike the inherited long Id, and compared by ordinal string
        /// equality.
        /// </summary>
        private string _EntityId;
        /// <summary>
        /// Id of entity where changes was made
        /// </summary>
        public string EntityId
        {
            get { return _EntityId; }
            set
            {
                if (_EntityId != value)
                {
                    _EntityId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Old and new values are kept as raw JSON strings. Nothing here parses or checks them, so
        /// any text, including null, is accepted, and two texts that differ only in spacing count
        /// as a change.
        /// </summary>
        private string _JsonOldValues;
        /// <summary>
        /// Old values in JSON
        /// </summary>
        public string JsonOldValues
        {
            get { return _JsonOldValues; }
            set
            {
                if (_JsonOldValues != value)
                {
                    _JsonOldValues = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _JsonNewValues;
        /// <summary>
        /// New values in JSON
        /// </summary>
        public string JsonNewValues
        {
            get { return _JsonNewValues; }
            set
            {
                if (_JsonNewValues != value)
                {
                    _JsonNewValues = value;
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Not nullable, so an unset id reads 0 rather than null, unlike the nullable IncidentId on
        /// calls and sequences.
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

        /// <summary>
        /// Holds the incident object; nothing here ties it to IncidentId.
        /// </summary>
        private DtoIncident _Incident;
        /// <summary>
        /// Incident details for each activity log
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
