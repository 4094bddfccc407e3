namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// This is the common base for String, File and Enum parameters. It holds the shared flags and
    /// the value entered by the user.
    /// </summary>
    public abstract class Parameter
    {
        /// <summary>
        /// The direct string value
        /// </summary>
        protected string _value = "";

        /// <summary>
        /// DisplayName including any translations
        /// </summary>
        protected string _displayName;

        /// <summary>
        /// Description including any translations
        /// </summary>
        protected string _description;

        /// <summary>
        /// Name of the parameter - this is not translated
        /// </summary>
        protected string _name;

        /// <summary>
        /// Should the parameter be visible in the GUI
        /// Note: If PROPERTY element contains ENUM and/or FILTER elements, then there will be more than 1 parameter.
        /// One for the property itself (if visible, presented to the user), and one for each ENUM/FILTER (should NOT be).
        /// Setting one's Visible property to false, will make all of them invisible
        /// </summary>
        protected bool _visible;

        /// <summary>
        /// Is the parameter read only
        /// </summary>
        protected bool _readOnly;

        /// <summary>
        /// Is it allowed for a readOnly parameter to have an empty value.
        /// This setting is not relevant for a non-readOnly parameter
        /// </summary>
        protected bool _emptyAllowed;

        /// <summary>
        /// Should the paramter be omited, if it has no value when building the parameter list
        /// </summary>
        protected bool _omitIfEmpty;

        public Parameter(string displayName,
                         string description,
                         string name,
                         bool visible,
                         bool readOnly,
                         bool emptyAllowed,
                         bool omitIfEmpty)
        {
            _displayName = displayName;
            _description = description;
            _name = name;
            _visible = visible;
            _readOnly = readOnly;
            _emptyAllowed = emptyAllowed;
            _omitIfEmpty = omitIfEmpty;
        }

        /// <summary>
        /// DisplayName including any translations
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Description including any translations
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Name of the parameter - this is not translated
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Is the parameter visible in the GUI
        /// Note: If PROPERTY element contains ENUM and/or FILTER elements, then there will be more than 1 parameter.
        /// One for the property itself (if visible, presented to the user), and one for each ENUM/FILTER (should NOT be).
        /// Setting one's Visible property to false, will make all of them invisible
        /// </summary>
        public virtual bool Visible
        {
            get { return _visible; }
        }

        /// <summary>
        /// Is the parameter read only
        /// </summary>
        public virtual bool ReadOnly
        {
            get { return _readOnly; }
        }

        /// <summary>
        /// Is it allowed for a readOnly parameter to have an empty value.
        /// This setting is not relevant for a non-readOnly parameter
        /// </summary>
        public virtual bool EmptyAllowed
        {
            get { return _emptyAllowed; }
        }

        /// <summary>
        /// Should the paramter be omited, if it has no value when building the parameter list
        /// </summary>
        public virtual bool OmitIfEmpty
        {
            get { return _omitIfEmpty; }
        }

        /// <summary>
        /// The direct string value
        /// </summary>
        public virtual string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Writes to a read-only parameter are silently ignored, so _value keeps whatever
                // it held before, the empty string at first.
                if (!_readOnly)
                    _value = value;
            }
        }

        /// <summary>
        /// The actual string value that will eventually be passed on to the installer
        /// </summary>
        public virtual string DisplayValue
        {
            get
            {
                return _value;
            }
            // This setter writes the same _value as Value, so both properties always read back the
            // same string in this base class.
            set
            {
                if (!_readOnly)
                    _value = value;
            }
        }
    }
}
