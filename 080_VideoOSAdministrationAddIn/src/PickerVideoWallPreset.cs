using System;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// PickerVideoWallPreset - opens a dialog for choosing a Video Wall Preset.
    /// </summary>
    public class PickerVideoWallPreset:
        IPicker
    {
        /// <summary>
        /// The wall whose presets the dialog lists.
        /// </summary>
        Guid videoWallId;
        /// <summary>
        /// Constructor for the PickerVideoWallPreset - needs the video wall GUID (identifying the video wall)
        /// </summary>
        /// <param name="videoWallId">OutputObjectId for the VideoWall Object</param>
        /// <example> optionsFeaturePickLayout.Picker = new VideoOS.Administration.AddIn.PickerVideoWallPreset(adminItem.Configuration.VideoWallOutputId);</example>
        public PickerVideoWallPreset(string videoWallId)
        {
            // Parsed at construction, so a non-GUID string throws here rather than when the picker
            // is used.
            this.videoWallId = new Guid(videoWallId);
        }

        /// <summary>
        /// Bring on this in the interface along with the GetDisplayString.
        /// I still find it more tidy to have the choice, because I want a standardized
        /// way of calling the pickers - so I do not want to needlessly combine multiple
        /// activities in the same method call.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetChoice(string selection)
        {
            using (DialogVideoWallItems dialogVideoWall = new DialogVideoWallItems())
            {
                // Only presets of this wall are offered. Cancel returns the incoming selection
                // unchanged.
                dialogVideoWall.LoadTreePresets(videoWallId);
                if (dialogVideoWall.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    selection = dialogVideoWall.SelectedId;
                }
            }
            return selection;
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetDisplayString(string selection)
        {
            try
            {
                // Presets are looked up by their own ID alone, so the wall ID plays no part in
                // display or validation.
                VideoWallPreset videoWallPreset =
                    StaticApp.App.VmoClient.Repositories.GetObjectById<VideoWallPreset>(
                        new Guid(selection), false);

                if (videoWallPreset != null)
                {
                    return videoWallPreset.Name;
                }
                else
                {
                    return Pickers.DeletedPreset;
                }
            }
            catch (VmoException )
            {
                // A server error shows placeholder text instead of propagating.
                return Pickers.VmoException;
            }
        }

        //Check the existence of the video wall preset
        /// <summary>
        /// Validates the selection exists.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            VideoWallPreset videoWallPreset = null;
            try
            {
                 videoWallPreset = 
                    StaticApp.App.VmoClient.Repositories.GetObjectById<VideoWallPreset>(
                        new Guid(selection), false);
            }
            catch (VmoException )
            {
            }
            // A VmoException leaves the preset null, so it counts as missing. A non-GUID selection
            // still throws from new Guid.
            return videoWallPreset != null;
        }
   }
}
