using System.Collections.Generic;

using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Represents a File type of Parameter.
    /// </summary>
    public class FileParameter : Parameter
    {
        /// <summary>
        /// The constructor replaces this list with the caller's own list, so the initializer only
        /// matters until then.
        /// </summary>
        protected List<string>  _filterStrings = new List<string>();
        protected List<string>  _filterDisplayNames = new List<string>();

        /// <summary>
        /// Constructs a FileParameter object.
        /// </summary>
        /// <param name="displayName">This is a friendly/nice name, so that the client can display a localized/nice name of the Parameter.</param>
        /// <param name="description">This is a description of the Parameter, so that the client can show what the Parameter is about.</param>
        /// <param name="name">The name of the element as used for the Install/Uninstall string, or as controller for the InstallAnswerFile.</param>
        /// <param name="filterStrings">This is a list of possible filename filters.</param>
        /// <param name="filterDisplayNames">This is a list of possible filename filter text to be displayed alongside the filters.</param>
        /// <param name="visible">Determines whether or not it should be displayed.</param>
        /// <param name="readOnly">Determines whether or not it should be enabled (read and write) or disabled (read only).</param>
        /// <param name="emptyAllowed">Determines whether or not an empty value is allowed.</param>
        /// <param name="omitIfEmpty">Determines whether or not the value should be excluded from the resulting install/uninstall string.</param>
        public FileParameter(string displayName, string description, string name, List<string> filterStrings, List<string> filterDisplayNames, bool visible, bool readOnly, bool emptyAllowed, bool omitIfEmpty)
            : base(displayName, description, name, visible, readOnly, emptyAllowed, omitIfEmpty)
        {
            // The caller's lists are kept by reference, and a null list makes the filter
            // properties throw when read.
            _filterStrings = filterStrings;
            _filterDisplayNames = filterDisplayNames;
        }

        /// <summary>
        /// Return the list of possible filename filters for this Parameter.
        /// </summary>
        public string[] FilterStrings
        {
            // Returns a copy, so changing the array does not change the parameter.
            get { return _filterStrings.ToArray(); }
        }

        /// <summary>
        /// Return the list of possible filename filter display names for this Parameter.
        /// </summary>
        public string[] FilterDisplayNames
        {
            get { return _filterDisplayNames.ToArray(); }
        }
    }
}
