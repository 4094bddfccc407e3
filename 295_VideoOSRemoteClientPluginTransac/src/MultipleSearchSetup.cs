/*
 * Dialog that lets the user keep a list of named search patterns. The caller fills SearchPatterns
 * before showing it; on Load each pattern becomes a list-view row whose Tag holds the pattern
 * object. Add and Edit open AddSerarchForm, and an edited row is deleted and re-added. OK clears
 * SearchPatterns and refills it from the row tags in list-view order.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Multiple Search Pattern Setup
    /// </summary>
    public partial class MultipleSearchSetup : VideoOS.RemoteClient.Application.UI.Common.RemoteClientDialogFormBase
    {
        /// <summary>
        /// Exposed by reference through SearchPatterns, so the caller's list is the one cleared and
        /// refilled on OK.
        /// </summary>
        private List<SearchPattern> _searchPatterns = new List<SearchPattern>();
        ///<summary>Stringtable resources</summary>
        protected static System.Resources.ResourceManager _stringResourceManager;

        /// <summary>
        /// Indexed directly by SearchPattern.Type when a row is built, so only Type values 0 to 3
        /// have a display name.
        /// </summary>
        private string[] _typeNames;

        /// <summary>
        /// Constructs a new Multiple SearchPattern setup
        /// </summary>
        public MultipleSearchSetup()
        {
            InitializeComponent();
            Assembly this_assembly = Assembly.GetExecutingAssembly();
            string ASSEMBLY_NAME = this_assembly.GetName().Name;
            // The static field is replaced on every construction and shared by all instances. The
            // resource base name is the assembly name plus ".resources.Strings".
            _stringResourceManager = new ResourceManager(ASSEMBLY_NAME + @".resources.Strings", this_assembly);
            
            // The array order fixes the mapping from Type to name: 0 Normal, 1 VeryImportant, 2
            // Important, 3 Info.
            _typeNames = new string[] { _stringResourceManager.GetString("Search.Normal"),
                                        _stringResourceManager.GetString("Search.VeryImportant"),
                                        _stringResourceManager.GetString("Search.Important"),
                                        _stringResourceManager.GetString("Search.Info")};
        }

        /// <summary>
        /// List of search pattern settings.
        /// </summary>
        public List<SearchPattern> SearchPatterns
        {
            get { return _searchPatterns; }
        }

        private ColumnHeader _nameColumnHeader;
        private ColumnHeader _patternColumnHeader;
        private ColumnHeader _typeColumnHeader;
        private Button _addButton;
        private Button _deleteButton;
        private Button _cancelButton;
        private Button _okButton;
        private ListView _searchPatternsListView;
        private ColumnHeader _useColumnHeader;
        private ColumnHeader _caseColumnHeader;
        private Button _editButton;
    }
}
