namespace VideoOS.UI.Common.Forms
{
   /// <summary>
    /// Defines the highest level view mode of a login dialog.
    /// </summary>
    public enum LoginViewMode
    {
        /// <summary>
        /// No view mode.
        /// </summary>
        None,
 
        /// <summary>
        /// Simple mode, one simple dialog for one control - a Server Address edit box for access to video data 
        /// </summary>
        Simple,

        /// <summary>
        /// Complete mode, complete form with details about sources being added. 
        /// </summary>
        SmartClient
    }
}
