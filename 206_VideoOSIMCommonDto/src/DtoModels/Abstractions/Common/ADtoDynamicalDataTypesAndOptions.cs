using VideoOS.IM.Common.Dto.DtoModels.Interfaces.DynamicalDataTypesAndOptions;

namespace VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common
{
    /// <summary>
    /// Abstract implementation
    /// </summary>
    public abstract class ADtoDynamicalDataTypesAndOptions : ADtoBaseEntity, IDtoDynamicalDataTypesAndOptions
    {
        #region Implementation of IDtoDynamicalDataTypesAndOptions

        #region Values

        /// <summary>
        /// ValueInt, ValueStr, ValueDecimal and ValueBool are independent slots, and nothing here
        /// marks which one is in use. The value types default to 0 and false.
        /// </summary>
        private int _ValueInt;

        /// <summary>
        /// An Int value for up to database supported value
        /// </summary>
        public int ValueInt
        {
            get { return _ValueInt; }
            set
            {
                if (_ValueInt != value)
                {
                    _ValueInt = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _ValueStr;
        /// <summary>
        /// An Str value for up to database supported value
        /// </summary>
        public string ValueStr
        {
            get { return _ValueStr; }
            set
            {
                if (_ValueStr != value)
                {
                    _ValueStr = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private decimal _ValueDecimal;
        /// <summary>
        /// An Decimal value for up to database supported value
        /// </summary>
        public decimal ValueDecimal
        {
            get { return _ValueDecimal; }
            set
            {
                // Decimal equality ignores scale: 1.0m equals 1.00m, so assigning 1.00m over 1.0m
                // neither notifies nor stores the new scale.
                if (_ValueDecimal != value)
                {
                    _ValueDecimal = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private bool _ValueBool;
        /// <summary>
        /// A Bool value for up to database supported value
        /// </summary>
        public bool ValueBool
        {
            get { return _ValueBool; }
            set
            {
                if (_ValueBool != value)
                {
                    _ValueBool = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #region Stored fix Name and localized value

        /// <summary>
        /// Name and Title are separate fields. ToString in DtoDynamicalDataTypesAndOptions returns
        /// Title, not Name.
        /// </summary>
        private string _Name;
        /// <summary>
        /// System value name in short name from database, can be used in manager level logic switcher
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _Title;
        /// <summary>
        /// Localized value for database item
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

        private string _Description;
        /// <summary>
        /// Localized longer description of item store in database only if set.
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
        #endregion

        #region CLassOfData option

        /// <summary>
        /// ClassOfData and ClassOfDataint are set independently; nothing here keeps them in step.
        /// </summary>
        private string _ClassOfData;
        /// <summary>
        /// Name of class where the value is used.
        /// </summary>
        public string ClassOfData
        {
            get { return _ClassOfData; }
            set
            {
                if (_ClassOfData != value)
                {
                    _ClassOfData = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private int _ClassOfDataint;
        /// <summary>
        /// Id of class where the value is used.
        /// </summary>
        public int ClassOfDataint
        {
            get { return _ClassOfDataint; }
            set
            {
                if (_ClassOfDataint != value)
                {
                    _ClassOfDataint = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _CustomAction;
        /// <summary>
        /// Specific custom action ID
        /// </summary>
        public string CustomAction
        {
            get { return _CustomAction; }
            set
            {
                if (_CustomAction != value)
                {
                    _CustomAction = value;
                    NotifyPropertyChanged();
                }
            }
        }
        #endregion

        #endregion
    }
}
