using System;
        
namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    /// <summary>
    /// These values describe how much of the frame is selected for recognition, from no area to a
    /// complex area.
    /// </summary>
    public enum AreaSelection { NoArea, SimpleArea, ComplexArea }

    /// <summary>
    /// Interface for a Tab shown in <see cref="LPRVideoSourceOptionPanel"/>.  Used by the <see cref="TabControlUserControl"/> to feed the returned objects
    /// into the proper hosts.
    /// </summary>
    public interface IVideoSourceTab
    {
        /// <summary>
        /// Raised when the user edits a setting in the tab, so the host can mark the configuration
        /// as changed.
        /// </summary>
        event System.EventHandler ConfigurationChangedByUser;

        event EventHandler ShowTestPreview;

        /// <summary>
        /// Called if some page has been changed so that the tab can update any displayed items
        /// </summary>
        /// <param name="item"></param>
        void UpdateItem(VideoOS.LPR.Common.Config.VideoSourceItem item);

        /// <summary>
        /// Call this when panel is ready to show content
        /// </summary>
        /// <param name="item"></param>
        void FillContent(VideoOS.LPR.Common.Config.VideoSourceItem item);

        /// <summary>
        /// Validate content that is showing currently
        /// </summary>
        /// <returns></returns>
        bool ValidateContent();

        /// <summary>
        /// Clean up the content, stop any pending activities (like data queries) 
        /// </summary>
        void ClearContent();
    }
}
