/*
 * Describes one call made for an incident. It holds the call, arrival and departure times, free
 * notes, an action type drawn from the dynamic options, and the incident it belongs to. The
 * timestamps are independent nullable values, and nothing here checks that arrival follows the
 * call or that departure follows arrival. Setters raise PropertyChanged only on a real change, as
 * in the base class.
 */
using System;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentCall;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall
{
    public class DtoIncidentCall : ADtoBaseEntity, IDtoIncidentCall
    {
        #region Properties

        /// <summary>
        /// Null means the time is not recorded; comparing two nullable DateTime values treats null
        /// and any set time as different, so setting a first time always notifies.
        /// </summary>
        private DateTime? _Called;
        /// <summary>
        /// Called
        /// </summary>
        public DateTime? Called
        {
            get { return _Called; }
            set
            {
                if (_Called != value)
                {
                    _Called = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime? _Arrived;
        /// <summary>
        /// Arrived
        /// </summary>
        public DateTime? Arrived
        {
            get { return _Arrived; }
            set
            {
                if (_Arrived != value)
                {
                    _Arrived = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime? _Departed;
        /// <summary>
        /// Departed
        /// </summary>
        public DateTime? Departed
        {
            get { return _Departed; }
            set
            {
                if (_Departed != value)
                {
                    _Departed = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Notes;
        /// <summary>
        /// Call notes
        /// </summary>
        public string Notes
        {
            get { return _Notes; }
            set
            {
                if (_Notes != value)
                {
                    _Notes = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The option object is compared by reference, so assigning another instance with the same
        /// Name and Title still raises PropertyChanged. Editing the current option's fields raises
        /// events on that option, not on this call.
        /// </summary>
        private DtoDynamicalDataTypesAndOptions _ActionType;
        /// <summary>
        /// Call action type
        /// </summary>
        public DtoDynamicalDataTypesAndOptions ActionType
        {
            get
            {
                return _ActionType;
            }
            set
            {
                if (_ActionType != value)
                {
                    _ActionType = value;
                    NotifyPropertyChanged();
                }
            }
        }
         /// <summary>
         /// Nullable, so a call may exist without an incident id; null and 0 are distinct values,
         /// and switching between them raises a notification.
         /// </summary>
         private long? _IncidentId;
        /// <summary>
        /// Incident id
        /// </summary>
        public long? IncidentId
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
        /// Held apart from IncidentId: setting the incident object does not update the id, and
        /// setting the id does not update the object.
        /// </summary>
        private DtoIncident _Incident;
        /// <summary>
        /// Incident details associated to call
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
