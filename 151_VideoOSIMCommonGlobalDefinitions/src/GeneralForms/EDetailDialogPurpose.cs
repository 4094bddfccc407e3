namespace VideoOS.IM.Common.GlobalDefinitions.GeneralForms
{
    /// <summary>The Detail Dialog Mode</summary>
    public enum EDetailDialogPurpose
    {
        /// <summary>Show the details</summary>
        ReadOnly,
        /// <summary>Enable the user to edit</summary>
        Edit,
        /// <summary>Dialog to create new</summary>
        CreateNew,
        /// <summary>Execute the delete operation</summary>
        Delete,
        // The names below are the ones the plug-in's detail forms use (103, 202).
        /// <summary>No purpose set yet</summary>
        Undefined,
        /// <summary>Dialog to add a new item</summary>
        AddNew,
        /// <summary>Dialog to add a new item</summary>
        Add,
        /// <summary>Pick the shown item</summary>
        Select,
        /// <summary>Show an item that was changed</summary>
        ShowChanged,
        /// <summary>Show the details</summary>
        ViewDetails,
        /// <summary>Show the selected item, editable</summary>
        ViewEditSelected,
        /// <summary>Show the selected item</summary>
        ViewSelected,
    }
}
