/*
 * Lets the user pick a time profile from a tree loaded from the management server, and stores the
 * choice as the profile's Guid string. The VmoClient and image list passed to the constructor are
 * shared by all three methods. GetDisplayString and ValidateSelectionExists parse the stored Guid
 * and look it up in the client's repositories. A missing profile shows as a deleted-profile label
 * or fails validation.
 */
using System;

using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;

using VideoOS.Management.VmoClient;
using TimeProfile = VideoOS.Management.VmoClient.TimeProfile;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Used when selecting a TimeProfile
    /// </summary>
    public class PickerTimeProfile : IPicker
    {
        private System.Windows.Forms.ImageList imageList;
        private VmoClient _vmoClient;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vmoClient">Client used to look up time profiles</param>
        /// <param name="imageList">Used to show nice images in dialog</param>
        public PickerTimeProfile(VmoClient vmoClient, System.Windows.Forms.ImageList imageList)
        {
            this.imageList = imageList;
            _vmoClient = vmoClient;
        }
        /// <summary>
        /// <see cref="IPicker.GetChoice"/>
        /// </summary>
        public string GetChoice(string selection)
        {
            using (DialogTimeProfile dlg = new DialogTimeProfile())
            {
                dlg.TimeProfileTree.ImageList = imageList;
                // The tree is loaded before any preselection, so the node for the stored profile
                // can be found and selected.
                dlg.TimeProfileTree.Load(_vmoClient.ManagementServer, false);

                if (!string.IsNullOrEmpty(selection))
                {
                    _vmoClient.ManagementServer.TimeProfiles.Refresh(false);

                    // The stored selection must be a Guid string; a malformed value makes new Guid
                    // throw FormatException, which is not caught here.
                    TimeProfile tp = _vmoClient.Repositories.GetObjectById<TimeProfile>(new Guid(selection), false);
                    // A profile that is not found leaves the tree with no preselected node.
                    if (tp != null)
                    {
                        dlg.TimeProfileTree.SelectTimeProfileNode(tp);
                    }
                }

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The selection changes only when the first selected node carries a
                    // TimeProfile in its Tag. Other nodes, no selection, or cancel keep the
                    // previous value.
                    if ((dlg.TimeProfileTree.SelectedNodes.Count > 0) && dlg.TimeProfileTree.SelectedNodes[0].Tag is TimeProfile)
                    {
                        selection = ((TimeProfile)dlg.TimeProfileTree.SelectedNodes[0].Tag).Id.ToString();
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// <see cref="IPicker.GetDisplayString"/>
        /// </summary>
        public string GetDisplayString(string selection)
        {
            string str = "";

            // A null, empty or malformed selection throws here before any lookup.
            TimeProfile tp = _vmoClient.Repositories.GetObjectById<TimeProfile>(new Guid(selection), false);
            if (tp != null)
            {
                str = tp.Name;
            }
            else
            {
                // A Guid with no matching profile is shown as the deleted-profile text rather than
                // an empty string.
                str = Pickers.DeletedProfile;
            }
            return str;
        }

        /// <summary>
        /// <see cref="IPicker.ValidateSelectionExists"/>
        /// </summary>
        public bool ValidateSelectionExists(string selection)
        {
            TimeProfile tp = null;
            try
            {
                // Only VmoException is caught, so a lookup failure counts as "does not exist". A
                // FormatException from a malformed Guid still propagates to the caller.
                tp = _vmoClient.Repositories.GetObjectById<TimeProfile>(new Guid(selection), false);
            }
            catch (VmoException)
            { }
            return tp != null;
        }
    }
}
