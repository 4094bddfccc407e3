namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence
{
    /// <summary>
    /// Actions raised from the sequence list. The ViewDraftSequence_ members act on the draft
    /// sequence, and SingleSelect returns one item and closes the view.
    /// </summary>
    public enum EManageIncidentSequenceActionId
    {
        /// <summary>
        /// Create new configuration
        /// </summary>
        CreateNew,
        /// <summary>
        /// Edit configuration
        /// </summary>
        Edit,
        /// <summary>
        /// Delete configuration
        /// </summary>
        Delete,
        /// <summary>
        /// Close edit window
        /// </summary>
        CloseWindow,
        /// <summary>
        /// Only select one and close view. Used by the include in incident
        /// </summary>
        SingleSelect,
        /// <summary>
        ///  Remove the item in the draft sequence
        /// </summary>
        ViewDraftSequence_RemoveItem,
        /// <summary>
        /// Enter as new sequence movies to MPI
        /// </summary>
        ViewDraftSequence_SaveAllAsNew,
        /// <summary>
        /// Enter as new sequence movies to an incident
        /// </summary>
        ViewDraftSequence_AddAllToIncident,
        /// <summary>
        /// Select items and enter as a new sequence to MPI
        /// </summary>
        ViewDraftSequence_SelectiveSave,
        /// <summary>
        /// Play the movie
        /// </summary>
        ViewDraftSequence_PlayClip,
        /// <summary>
        /// Clear the current draft sequence
        /// </summary>
        ViewDraftSequence_ClearDraftSequence,
    }

    /// <summary>
    /// Closing actions of the sequence details view. Cancel is 0 and is therefore the default
    /// value; the confirming member is spelled Ok here, not OK.
    /// </summary>
    public enum EDetailsIncidentSequenceActionId
    {
        /// <summary>
        /// Cancel
        /// </summary>
        Cancel,
        /// <summary>
        /// OK configuration
        /// </summary>
        Ok
    }
}
