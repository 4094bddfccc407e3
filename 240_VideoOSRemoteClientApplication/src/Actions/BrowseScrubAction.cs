using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Math;


namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Global build in action: Scrub 
    /// </summary>
    public class BrowseScrubAction: AxisActionBase, IPluginExporter
    {
        /// <summary>Unique id, remember to change the id if you copy this action :)
        /// 
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("BD858F24-C6EB-4263-BCF3-8B163B3E7381"); }
        }

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk 
        { 
        	get { return true; } 
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

		/// <summary>
        /// The workspace method info of this action
        /// </summary>
        public override MethodInfo MethodInfo
        {
			get { return GetType().GetMethod("Scrub"); }
        }

        /// <summary>
        /// This action does not accept absolute axis updates, it needs to be relative
        /// </summary>
        public override bool IsAbsoluteSupported
        {
            // Returning false makes this axis action accept only relative updates.
            get { return false; }
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport
        {
	        get { return true; }
        }

        /// <summary>
        /// Scrub 
        /// </summary>
        /// <param name="axisValue">Value between -axisRange and axisRange. -axisRange is the most left position of a T-bar and axisRange is the most right position. Negative numbers mean playback backwards and positive number mean playback forwards</param>
        /// <param name="axisRange"></param>
        public void Scrub(int axisValue, int axisRange)
        {
            if (!IsReady)
            return;
            
            // The speed defaults to 0, so outside normal playback any axis input stops navigation.
            double navspeed = 0;
            if (SelectedWorkroom.WorkSpaceController.IsPlayback && SelectedWorkroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Normal)
            {
                // The axis value is mapped onto the range -1 to 1, so with a range of 100 a value
                // of 50 gives 0.5.
                navspeed = Normalization.NormalizeValue(axisValue, -1, 1, 0, axisRange);
                // A dead zone of plus or minus 0.05 around the centre snaps small stick drift to a
                // full stop.
                if (navspeed > -0.05 && navspeed < 0.05)
                    navspeed = 0;
            }
            // The speed is always written, so releasing the axis or leaving playback resets it.
            SelectedWorkroom.BrowseController.PlaybackPrimaryNavigationSpeed = navspeed;
        }
    }
}
