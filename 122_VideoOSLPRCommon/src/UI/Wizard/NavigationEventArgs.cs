using System;

namespace VideoOS.LPR.Common.UI.Wizard
{
    /// <summary>
    /// Defines what happened.
    /// <para>Specifically for navigation between pages and possibly request to cancel wizard.</para>
    /// </summary>
    internal class NavigationEventArgs : EventArgs
    {
        #region Public properties

        /// <summary>
        /// Navigation type.
        /// </summary>
        public NavigationType NavigationType { get; set; }

        #endregion

    }
}
