/*
 * Describes one dynamic data option record. On top of the inherited value, name and class fields
 * it adds a runtime type with its text form, entity and property scope texts, and a count of
 * foreign references. It also holds seven incident lists, one for each role the option can fill in
 * an incident: type, status and categories one to five. Every setter stores the new value and
 * raises PropertyChanged under its own property name only when the value differs, so assigning an
 * equal value stays silent. ToString yields the inherited Title.
 */
using System;
using System.Collections.Generic;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions
{
    public class DtoDynamicalDataTypesAndOptions : ADtoDynamicalDataTypesAndOptions
    {
        #region Properties
        /// <summary>
        /// The type text and the Type object are held apart: setting either one leaves the other
        /// unchanged, so a caller that needs both must set both.
        /// </summary>
        private string _typeOfItemStr;
        private Type _typeOfItem;
        /// <summary>
        /// Nullable, so null can stand for a count not yet known while zero is a known count of
        /// none; going from null to 0 counts as a change and raises PropertyChanged.
        /// </summary>
        private int? _numberOfForeignReferences;

        /// <summary>
        /// Scope texts are stored and compared as plain strings with ordinal equality, so values
        /// that differ only in letter case count as different and raise a notification.
        /// </summary>
        private string _entityScopeStr;
        private string _propertyScopeStr;


        /// <summary>
        /// Each list is held by reference. The inherited ShallowCopy and DeepCopy both use
        /// MemberwiseClone and are not overridden here, so a copy shares these list instances with
        /// its source.
        /// </summary>
        private List<DtoIncident> _usedInIncidentAsType;
        private List<DtoIncident> _usedInIncidentAsStatus;
        private List<DtoIncident> _usedInIncidentAsCategory1;
        private List<DtoIncident> _usedInIncidentAsCategory2;
        private List<DtoIncident> _usedInIncidentAsCategory3;
        private List<DtoIncident> _usedInIncidentAsCategory4;
        private List<DtoIncident> _usedInIncidentAsCategory5;

        public string TypeOfItemStr
        {
            get { return _typeOfItemStr; }
            set
            {
                if (_typeOfItemStr != value)
                {
                    _typeOfItemStr = value;
                    NotifyPropertyChanged();
                }
            }
        }
        
        public Type TypeOfItem
        {
            get { return _typeOfItem; }
            set
            {
                // Compares Type objects, so assigning the same Type object again raises nothing.
                if (_typeOfItem != value)
                {
                    _typeOfItem = value;
                    NotifyPropertyChanged();
                }
            }
        }


        public int? NumberOfForeignReferences
        {
            get { return _numberOfForeignReferences; }
            set
            {
                if (_numberOfForeignReferences != value)
                {
                    _numberOfForeignReferences = value;
                    NotifyPropertyChanged();
                }
            }
        }


        public string EntityScopeStr
        {
            get { return _entityScopeStr; }
            set
            {
                if (_entityScopeStr != value)
                {
                    _entityScopeStr = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string PropertyScopeStr
        {
            get { return _propertyScopeStr; }
            set
            {
                if (_propertyScopeStr != value)
                {
                    _propertyScopeStr = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion


        public List<DtoIncident> UsedInIncident_AsType
        {
            get
            {
                return _usedInIncidentAsType;
            }
            set
            {
                // The list is compared by reference. Assigning a new list with the same incidents
                // raises PropertyChanged, while adding to or removing from the current list in
                // place raises nothing.
                if (_usedInIncidentAsType != value)
                {
                    _usedInIncidentAsType = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsStatus
        {
            get
            {
                return _usedInIncidentAsStatus;
            }
            set
            {
                if (_usedInIncidentAsStatus != value)
                {
                    _usedInIncidentAsStatus = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsCategory1
        {
            get
            {
                return _usedInIncidentAsCategory1;
            }
            set
            {
                if (_usedInIncidentAsCategory1 != value)
                {
                    _usedInIncidentAsCategory1 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsCategory2
        {
            get
            {
                return _usedInIncidentAsCategory2;
            }
            set
            {
                if (_usedInIncidentAsCategory2 != value)
                {
                    _usedInIncidentAsCategory2 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsCategory3
        {
            get
            {
                return _usedInIncidentAsCategory3;
            }
            set
            {
                if (_usedInIncidentAsCategory3 != value)
                {
                    _usedInIncidentAsCategory3 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsCategory4
        {
            get
            {
                return _usedInIncidentAsCategory4;
            }
            set
            {
                if (_usedInIncidentAsCategory4 != value)
                {
                    _usedInIncidentAsCategory4 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<DtoIncident> UsedInIncident_AsCategory5
        {
            get
            {
                return _usedInIncidentAsCategory5;
            }
            set
            {
                if (_usedInIncidentAsCategory5 != value)
                {
                    _usedInIncidentAsCategory5 = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// To string for correct binding
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null when Title was never set; ValueStr, Name and the other fields play no
            // part in the text.
            return Title;
        }
    }
}
