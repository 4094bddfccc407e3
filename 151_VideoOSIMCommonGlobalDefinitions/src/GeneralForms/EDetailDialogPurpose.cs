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
    }
}
