using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Common;

namespace VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common
{
    /// <summary>
    /// Implementation of base for other DTO classes
    /// </summary>
    public abstract class ADtoBaseEntity : IDtoBaseEntity, INotifyPropertyChanged
    {
        #region Implementation of IDtoBaseEntity

        /// <summary>
        /// Non-nullable, so a fresh instance has Id 0.
        /// </summary>
        private long _Id;

        /// <summary>
        /// Database identificator base definition
        /// </summary>
        public long Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime? _TimeCreated;

        /// <summary>
        /// Time of database item creation.
        /// </summary>
        public DateTime? TimeCreated
        {
            get { return _TimeCreated; }
            set
            {
                if (_TimeCreated != value)
                {
                    _TimeCreated = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// User ids and readable names are stored separately; setting CreatedUserId does not fill
        /// CreatedUserName. The User properties in derived DTOs read only the names.
        /// </summary>
        private string _CreatedUserId;

        /// <summary>
        /// Id of user wich created this entity in database 
        /// </summary>
        public string CreatedUserId
        {
            get { return _CreatedUserId; }
            set
            {
                if (_CreatedUserId != value)
                {
                    _CreatedUserId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime? _TimeModified;

        /// <summary>
        /// Time of last database item change identification summary
        /// </summary>
        public DateTime? TimeModified
        {
            get { return _TimeModified; }
            set
            {
                if (_TimeModified != value)
                {
                    _TimeModified = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _ModifiedUserId;

        /// <summary>
        /// Id of user wich last modified this entity in database 
        /// </summary>
        public string ModifiedUserId
        {
            get { return _ModifiedUserId; }
            set
            {
                if (_ModifiedUserId != value)
                {
                    _ModifiedUserId = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _SystemString;
        /// <summary>
        /// For internal database use and debugging, use Kind of text like for videos or pictures
        /// </summary>
        public string SystemString
        {
            get { return _SystemString; }
            set
            {
                if (_SystemString != value)
                {
                    _SystemString = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _CreatedUserName;

        /// <summary>
        /// Readable name of created user
        /// </summary>
        public string CreatedUserName
        {
            get { return _CreatedUserName; }
            set
            {
                if (_CreatedUserName != value)
                {
                    _CreatedUserName = value;
                    NotifyPropertyChanged();
                }
            }
        }
        
        private string _ModifiedUserName;

        /// <summary>
        /// Readable name of modified user
        /// </summary>
        public string ModifiedUserName
        {
            get { return _ModifiedUserName; }
            set
            {
                if (_ModifiedUserName != value)
                {
                    _ModifiedUserName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion

        #region IDtoBaseEntity

        /// <summary>
        /// Selection state for the UI is kept on the DTO itself, so copies made with ShallowCopy
        /// carry the selection too.
        /// </summary>
        bool _UiIsSelected;
        /// <summary>
        /// For ui is selected item and multiselect
        /// </summary>
        public bool UIIsSelected
        {
            get
            {
                return _UiIsSelected;
            }

            set
            {
                if (_UiIsSelected != value)
                {
                    _UiIsSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }


        /// <summary>
        /// The FlagNoDb_ values are plain notifying fields; nothing in this class sets or reads
        /// them.
        /// </summary>
        bool _FlagNoDbUserOpenedIncident;
        /// <summary>
        /// Flag is true if user open incident 
        /// </summary>
        public bool FlagNoDb_UserOpenedIncident
        {
            get
            {
                return _FlagNoDbUserOpenedIncident;
            }

            set
            {
                if (_FlagNoDbUserOpenedIncident != value)
                {
                    _FlagNoDbUserOpenedIncident = value;
                    NotifyPropertyChanged();
                }
            }
        }


        private string _FlagNoDbUserOpenedIncidentStrInfo;
        /// <summary>
        /// Info to UI for mark
        /// </summary>
        public string FlagNoDb_UserOpenedIncidentStrInfo
        {
            get
            {
                return _FlagNoDbUserOpenedIncidentStrInfo;
            }

            set
            {
                if (_FlagNoDbUserOpenedIncidentStrInfo != value)
                {
                    _FlagNoDbUserOpenedIncidentStrInfo = value;
                    NotifyPropertyChanged();
                }
            }
        }


        bool _FlagNoDbUpdatingInSingleActivityLogNoNewOperatorActivityLog;
        /// <summary>
        /// True if update in entity except operator activity log
        /// </summary>
        public bool FlagNoDb_ResavingUpdateingInSingleActivityLogNoNewOperatorActivityLog
        {
            get
            {
                return _FlagNoDbUpdatingInSingleActivityLogNoNewOperatorActivityLog;
            }

            set
            {
                if (_FlagNoDbUpdatingInSingleActivityLogNoNewOperatorActivityLog != value)
                {
                    _FlagNoDbUpdatingInSingleActivityLogNoNewOperatorActivityLog = value;
                    NotifyPropertyChanged();
                }
            }
        }



        #endregion

        /// <summary>
        /// Create a shallow copy of this instance.
        /// Override if there is some inherited property
        /// </summary>
        public virtual ADtoBaseEntity ShallowCopy()
        {
            // MemberwiseClone copies every field, including the PropertyChanged delegate, so
            // handlers attached to the original also receive changes made on the copy. Lists and
            // linked DTOs are shared, not cloned.
            return (ADtoBaseEntity)this.MemberwiseClone();
        }

        /// <summary>
        /// Create a deep copy of this instance.
        /// Override in inherited deep copy with some specific parts
        /// </summary>
        public virtual ADtoBaseEntity DeepCopy()
        {
            return (ADtoBaseEntity)this.MemberwiseClone();
        }

        #region Notify property change

        /// <summary>
        /// Raised synchronously on whichever thread runs the setter.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so setters pass no
        /// argument. Renaming a property changes the name sent to listeners and bindings.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
