using System;
using VideoOS.RemoteClient.Plugin.CameraNavigation.History;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// The state of the Camera Navigtor.
    /// </summary>
    internal class CameraNavigationState : ICloneable
    {
        /// <summary>
        /// Defaults for a fresh state: an empty history, a right panel 150 wide and a map list
        /// panel 100 high.
        /// </summary>
        public CameraNavigationState()
        {
            CameraHistory = new NavigationHistory();
            RightPanelWidth = 150;
            MapsListPanelHeight = 100;
        }

        /// <summary>
        /// Back and forcward history.
        /// </summary>
        public NavigationHistory CameraHistory { get; set; }

        /// <summary>
        /// Width of the right panel.
        /// </summary>
        public int RightPanelWidth { get; set; }

        /// <summary>
        /// Height of the map list panel.
        /// </summary>
        public int MapsListPanelHeight { get; set; }

        #region ICloneable Members

        /// <summary>
        /// Returns a copy whose history is cloned separately, so navigating in the copy does not
        /// change this instance's history.
        /// </summary>
        public object Clone()
        {
            return new CameraNavigationState
                       {
                           CameraHistory = CameraHistory.Clone() as NavigationHistory,
                           RightPanelWidth = RightPanelWidth,
                           MapsListPanelHeight = MapsListPanelHeight
                       };
        }

        #endregion
    }
}
