namespace VideoOS.IM.Common.GlobalDefinitions.GeneralForms
{
    /// <summary>
    /// The List Dialog Mode
    /// </summary>
    public enum EListDialogPurpose
    {
        /// <summary>Manage Mode</summary>
        Manage,
        /// <summary>Single-Select Mode</summary>
        SingleSelect,
        /// <summary>Multi-Select Mode</summary>
        MultiSelect,
        // The names below are the ones the plug-in's list forms use (103, 202).
        /// <summary>Browse</summary>
        Browse,
        /// <summary>CompleteUserInterface</summary>
        CompleteUserInterface,
        /// <summary>FormOverview_Manage</summary>
        FormOverview_Manage,
        /// <summary>ListPurpose</summary>
        ListPurpose,
        /// <summary>View</summary>
        View,
        /// <summary>ViewList</summary>
        ViewList,
        /// <summary>Select</summary>
        Select,
        /// <summary>SelectEntity</summary>
        SelectEntity,
        /// <summary>SelectFromList</summary>
        SelectFromList,
        /// <summary>ReturnSingle</summary>
        ReturnSingle,
        /// <summary>SelectMultiple</summary>
        SelectMultiple,
        /// <summary>SelectMultipleFromList</summary>
        SelectMultipleFromList,
        /// <summary>ReturnMultiple</summary>
        ReturnMultiple,
    }
}
