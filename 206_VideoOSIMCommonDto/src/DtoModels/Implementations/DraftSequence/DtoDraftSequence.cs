using System;
using System.Collections.Generic;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.DraftSequence;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence
{
    /// <summary>
    /// A draft's SequenceList is not synchronized with each sequence's DraftSequence or
    /// DraftSequenceId; both sides are set separately.
    /// </summary>
    public class DtoDraftSequence : ADtoBaseEntity, IDtoDraftSequence
    {
        #region Properties

        private string _Title;
        /// <summary>
        /// A description of whole draft configuration in short string.
        /// </summary>
        public string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    _Title = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime? _TimeStamp;
        /// <summary>
        /// Time of creation or last update of draft item
        /// </summary>
        public DateTime? TimeStamp
        {
            get { return _TimeStamp; }
            set
            {
                if (_TimeStamp != value)
                {
                    _TimeStamp = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Description;
        /// <summary>
        /// Longer description of whole configuration in draft.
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

        private string _DraftSequenceIdentificationMsUSerId;
        /// <summary>
        /// An identification of associated draft with user id conclusion for full conclusion support (concurrency is not supported with a static identification without dynamic identificator)
        /// </summary>
        public string DraftSequenceIdentificationMsUSerId
        {
            get { return _DraftSequenceIdentificationMsUSerId; }
            set
            {
                if (_DraftSequenceIdentificationMsUSerId != value)
                {
                    _DraftSequenceIdentificationMsUSerId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private List<DtoIncidentSequence> _SequenceList;
        /// <summary>
        /// Sequence list of all session sequences within the draft message submission
        /// </summary>
        public List<DtoIncidentSequence> SequenceList
        {
            get { return _SequenceList; }
            set
            {
                // This compares by reference, so edits inside the list raise nothing and only a
                // new list instance notifies. The list is null until assigned.
                if (_SequenceList != value)
                {
                    _SequenceList = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

    }
}
