using System.Collections.Generic;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    ///  Provides client profile section report entry for reporting.
    /// </summary>
    public class ClientProfileSectionReportEntry
    {
        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public ClientProfileSectionReportEntry() { }

        /// <summary>
        /// Stores the list reference as passed, so later changes to that list show in this entry.
        /// </summary>
        internal ClientProfileSectionReportEntry(string title, List<ClientProfileSettingReportEntry> entries)
        {
            LocalizedSectionTitle = title;
            ClientProfileSettingReportEntries = entries;
        }

        /// <summary>
        /// Localized section title.
        /// </summary>
        public string LocalizedSectionTitle { get; private set; }

        /// <summary>
        /// List of report setting entries.
        /// </summary>
        public List<ClientProfileSettingReportEntry> ClientProfileSettingReportEntries { get; private set; }
    }

    /// <summary>
    /// Provides client profile view group name with parent name (if any).
    /// </summary>
    public class ClientProfileReportViewGroups
    {
        /// <summary>
        /// Name of view group.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Name of parent view group (if any).
        /// </summary>
        public string ParentGroupName { get; set; }
    }
}
