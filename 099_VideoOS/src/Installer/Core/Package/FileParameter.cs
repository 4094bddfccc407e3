using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Installer.Core.Package
{
    /// <summary>
    /// This class contains a file parameter that can be specified in a TaskSuite/Task
    /// A File Parameter Value can contain a base64 encoded file
    /// </summary>
    public class FileParameter : Parameter
    {
        private List<string> _filterStrings = new List<string>();
        private List<string> _filterDisplayNames = new List<string>();

        /// <summary>
        /// The filter lists are held by reference, not copied, so later changes by the caller show
        /// through FilterStrings and FilterDisplayNames.
        /// </summary>
        public FileParameter(string displayName, string description, string name, List<string> filterStrings, List<string> filterDisplayNames, bool visible, bool readOnly, bool emptyAllowed, bool omitIfEmpty)
            : base(displayName, description, name, visible, readOnly, emptyAllowed, omitIfEmpty)
        {
            _filterStrings = filterStrings;
            _filterDisplayNames = filterDisplayNames;
        }

        /// <summary>
        /// Each read returns a fresh array, so callers cannot change the stored filters through it;
        /// a null list passed to the constructor makes these getters throw.
        /// </summary>
        public string[] FilterStrings => _filterStrings.ToArray();
        public string[] FilterDisplayNames => _filterDisplayNames.ToArray();
    }

    /// <summary>
    /// A File for the Parameter.
    /// </summary>
    public class DynamicFile
    {
        /// <summary>
        /// The Name of the File
        /// </summary>
        [SuppressMessage("Usage", "CA2227:Collection properties should be read only", Justification = "Reviewed.")]
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The content of the file.
        /// </summary>
        public byte[] Data
        {
            get;
            set;
        }
    }
}
