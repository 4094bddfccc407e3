using System;
using System.Linq;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentSequence;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence
{
    /// <summary>
    /// The id and object pairs IncidentId/Incident and DraftSequenceId/DraftSequence are separate
    /// fields. Setting one never updates the other, so callers must keep each pair consistent.
    /// </summary>
    public class DtoIncidentSequence : ADtoBaseEntity, IDtoIncidentSequence
    {
        #region Properties
        private Guid _CameraId;
        /// <summary>
        /// Id of camera for the tracking
        /// </summary>
        public Guid CameraId 
        {
            get { return _CameraId; } 
            set 
            { 
                // Each setter stores and notifies only when the value differs, so assigning the
                // same value raises no PropertyChanged. Every notifying property below follows the
                // same pattern.
                if (_CameraId != value) 
                {
                    _CameraId = value;
                    NotifyPropertyChanged();
                }
            } 
        }
        
        private string _CameraTitle;
        /// <summary>
        /// A name of camera for description of the tracking
        /// </summary>
        public string CameraTitle 
        {
            get { return _CameraTitle; } 
            set 
            { 
                if (_CameraTitle != value) 
                {
                    _CameraTitle = value;
                    NotifyPropertyChanged();
                }
            } 
        }
        
        private DateTime? _StartTime;
        /// <summary>
        /// Start of tracking in time
        /// </summary>
        public DateTime? StartTime 
        {
            get { return _StartTime; } 
            set 
            { 
                // With a nullable DateTime, going from null to a value or back counts as a change.
                // Equality compares ticks only, so assigning the same instant with a different
                // Kind is ignored and the old Kind is kept.
                if (_StartTime != value) 
                {
                    _StartTime = value;
                    NotifyPropertyChanged();
                }
            } 
        }
        
        /// <summary>
        /// IsValid is true once StartTime and EndTime are both set, whatever their order. IsValid
        /// raises no notification of its own, so bindings to it are not refreshed by these setters.
        /// </summary>
        private DateTime? _EndTime;
        /// <summary>
        /// End of tracking in time
        /// </summary>
        public DateTime? EndTime 
        {
            get { return _EndTime; } 
            set 
            { 
                if (_EndTime != value) 
                {
                    _EndTime = value;
                    NotifyPropertyChanged();
                }
            } 
        }
        /// <summary>
        /// Get value that track contain complete data for export or show
        /// </summary>
        public bool IsValid { get { return this._StartTime.HasValue && this._EndTime.HasValue; } }

        private int _OrderNumber;
        /// <summary>
        /// Order number of track in track list
        /// </summary>
        public int OrderNumber 
        {
            get { return _OrderNumber; } 
            set 
            { 
                if (_OrderNumber != value) 
                {
                    _OrderNumber = value;
                    NotifyPropertyChanged();
                }
            } 
        }

        /// <summary>
        /// This value is held apart from CameraId; nothing here copies one into the other.
        /// </summary>
        private Guid _Tmp_CameraGuid;
        /// <summary>
        /// Id of camera passed from query for temporary save
        /// </summary>
        public Guid Tmp_CameraGuid
        {
            get { return _Tmp_CameraGuid; }
            set
            {
                if (_Tmp_CameraGuid != value)
                {
                    _Tmp_CameraGuid = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private long? _IncidentId;
        /// <summary>
        /// Id of incident associated to sequence. In case of a null object of independent sequence or draft.
        /// </summary>
        public long? IncidentId
        {
            get { return _IncidentId; }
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
        /// Incident associated to sequence. In case of a null object of independent sequence.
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

        private long? _DraftSequenceId;
         /// <summary>
        /// Id of a draft associated to sequence. In case of a null object of independent sequence.
        /// </summary>
        public long? DraftSequenceId
        {
            get
            {
                return _DraftSequenceId;
            }
            set
            {
                if (_DraftSequenceId != value)
                {
                    _DraftSequenceId = value;
                    NotifyPropertyChanged();
                }
            }
        }
        
        private string _User;
        /// <summary>
        /// User name from actual taken object
        /// </summary>
        public string User
        {
            // Returns CreatedUserName unless it is null, empty or whitespace; otherwise returns
            // ModifiedUserName, which may itself be null.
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

        /// <summary>
        /// With DtoDraftSequence.SequenceList this can form a reference cycle (sequence, draft,
        /// list, same sequence), so serializers and copy code must cope with it.
        /// </summary>
        private DtoDraftSequence _DraftSequence;
        /// <summary>
        /// Sequence draft associated to session. In case of a null object of independent sequence this property contains master draft.
        /// </summary>
        public DtoDraftSequence DraftSequence
        {
            get
            {
                return _DraftSequence;
            }
            set
            {
                if (_DraftSequence != value)
                {
                    _DraftSequence = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion
    }
}
