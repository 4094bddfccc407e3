namespace VideoOS.IM.Plugin.WPFControls.SmartClient.Enums
{
    /// <summary>
    /// Actions of the incident list window; Cancel closes the window without a selection.
    /// </summary>
    public enum IncidentContentActionId
    {
        /// <summary>
        /// User clicks the Incident Report button
        /// </summary>
        IncidentReport,
        /// <summary>
        /// User clicks the Incident Remove button
        /// </summary>
        IncidentRemove,
        /// <summary>
        /// User clicks a row in the content of the Incident Report window.
        /// </summary>
        SelectIncident,
        /// <summary>
        /// Close the window with cancel
        /// </summary>
        Cancel
    }
}
