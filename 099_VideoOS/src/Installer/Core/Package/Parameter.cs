using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Package
{
    /// <summary>
    /// This class contains a parameter that can be specified in a TaskSuite/Task
    /// </summary>
    public abstract class Parameter
    {
        private string _displayName;
        private string _description;
        private string _name;
        private bool _visible;
        private bool _readOnly;
        private bool _emptyAllowed;
        private bool _omitIfEmpty;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        [SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Reviewed.")]
        protected string _value = "";

        /// <summary>
        /// The flags are fixed at construction; only the value can change afterwards, and only
        /// while the parameter is not read-only.
        /// </summary>
        public Parameter(string displayName, string description, string name, bool visible, bool readOnly, bool emptyAllowed, bool omitIfEmpty)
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
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public virtual string DisplayName => _displayName;

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public virtual string Description => _description;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public virtual string Name => _name;

        /// <summary>
        /// Gets the visible.
        /// </summary>
        /// <value>The visible.</value>
        public virtual bool Visible => _visible;

        /// <summary>
        /// Gets the read only.
        /// </summary>
        /// <value>The read only.</value>
        public virtual bool ReadOnly => _readOnly;

        /// <summary>
        /// Gets the empty allowed.
        /// </summary>
        /// <value>The empty allowed.</value>
        public virtual bool EmptyAllowed => _emptyAllowed;

        /// <summary>
        /// Gets the omit if empty.
        /// </summary>
        /// <value>The omit if empty.</value>
        public virtual bool OmitIfEmpty => _omitIfEmpty;

        /// <summary>
        /// Gets or sets the value of the parameter.
        /// </summary>
        /// <value>The value.</value>
        public virtual string Value
        {
            get
            {
                return _value;
            }

            set
            {
                // On a read-only parameter the assignment is silently ignored and the value stays
                // at its initial empty string, or whatever a subclass set in _value.
                if (!_readOnly)
                {
                    _value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the display value of a parameter.
        /// </summary>
        /// <value>The display value.</value>
        public virtual string DisplayValue
        {
            get
            {
                return _value;
            }

            // DisplayValue shares _value with Value, so setting either changes both unless a
            // subclass overrides one of them.
            set
            {
                if (!_readOnly)
                {
                    _value = value;
                }
            }
        }
    }
}
