using System;
using System.Collections.Generic;

using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Represents an Enum type of Parameter.
    /// </summary>
    public class EnumParameter : Parameter
    {
        protected int _defaultIndex;
        protected int _index;
        protected List<string> _enumValues = new List<string>();
        protected List<string> _enumDisplayValues = new List<string>();

        /// <summary>
        /// Constructs an EnumParameter object.
        /// </summary>
        /// <param name="displayName">This is a friendly/nice name, so that the client can display a localized/nice name of the Parameter.</param>
        /// <param name="description">This is a description of the Parameter, so that the client can show what the Parameter is about.</param>
        /// <param name="name">The name of the element as used for the Install/Uninstall string, or as controller for the InstallAnswerFile.</param>
        /// <param name="defaultIndex">The default index of the Enum.</param>
        /// <param name="enumValues">The possible values of the Enum.</param>
        /// <param name="enumDisplayValues">The possible display values (nice name's) of the Enum.</param>
        /// <param name="visible">Determines whether or not it should be displayed.</param>
        /// <param name="readOnly">Determines whether or not it should be enabled (read and write) or disabled (read only).</param>
        /// <param name="emptyAllowed">Determines whether or not an empty value is allowed.</param>
        /// <param name="omitIfEmpty">Determines whether or not the value should be excluded from the resulting install/uninstall string.</param>
        public EnumParameter(string displayName, string description, string name, int defaultIndex, List<string> enumValues, List<string> enumDisplayValues, bool visible, bool readOnly, bool emptyAllowed, bool omitIfEmpty)
            : base(displayName, description, name, visible, readOnly, emptyAllowed, omitIfEmpty)
        {
            _defaultIndex = defaultIndex;
            // The default index is not checked against the list, so an index out of range throws
            // only when Value is read.
            _index = defaultIndex;
            _enumValues = enumValues;
            _enumDisplayValues = enumDisplayValues;
        }

        /// <summary>
        /// Return the default index of the Enum.
        /// </summary>
        public int DefaultIndex
        {
            get { return _defaultIndex; }
        }

        /// <summary>
        /// Return the possible values for the Enum.
        /// </summary>
        public string[] EnumValues
        {
            get { return _enumValues.ToArray(); }
        }

        /// <summary>
        /// Return the possible display values for the Enum.
        /// </summary>
        public string[] EnumDisplayValues
        {
            get { return _enumDisplayValues.ToArray(); }
        }

        /// <summary>
        /// Return or set the current index of the Enum, which determines which value is used.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                // An out-of-range index is ignored, so the old index stays; the failure is only
                // recorded in the audit log.
                if (value >= 0 && value < _enumValues.Count)
                    _index = value;
                else
                    if (Constants.AUDITLOG_ENABLED)
                    {
                        // The last two values logged are the valid range, 0 to count minus 1.
                        Utils.Utils.TaskLog.EnumParameterSetIndexFailed("TOKEN", _name, GetType().ToString(), "", "", DateTime.Now, _name, Convert.ToString(value), "0", Convert.ToString(_enumValues.Count - 1));
                    }
            }
        }

        /// <summary>
        /// Return or set the current active value for the Enum.
        /// </summary>
        public override String Value
        {
            get
            {
                // Reading this throws if the enum has no values or the index is outside the list.
                return _enumValues[_index];
            }
            set
            {
                // A read-only parameter ignores writes, and so does a value that is not in the
                // list; neither case raises an error.
                if (!_readOnly)
                {
                    int index = _enumValues.IndexOf(value);
                    if (index >= 0)
                        _index = index;
                }
            }
        }

        /// <summary>
        /// Return or set the current active display value for the Enum.
        /// </summary>
        public override string DisplayValue
        {
            get
            {
                // This assumes the display list is at least as long as the value list; if it is
                // shorter, this read throws.
                return _enumDisplayValues[_index];
            }
            set
            {
                if (!_readOnly)
                {
                    // Matching is exact; when a display value appears more than once, the first
                    // index is picked.
                    int index = _enumDisplayValues.IndexOf(value);
                    if (index >= 0)
                        _index = index;
                }
            }
        }
    }
}
