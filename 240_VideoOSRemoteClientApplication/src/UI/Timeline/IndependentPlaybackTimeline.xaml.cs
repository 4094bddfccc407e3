/*
 * Code-behind for a timeline tied to one camera and to a browse controller that the caller
 * supplies for asynchronous playback. Init checks both reference arguments and builds a
 * SmartClientTimelineHelper with that controller. It then registers the camera with no all-cameras
 * list. Close releases the helper and needs Init to have run first.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Client;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Interaction logic for IndependentPlaybackTimeline.xaml
    /// </summary>
    public partial class IndependentPlaybackTimeline
    {
        private SmartClientTimelineHelper _smartClientTimelineHelper;

        public IndependentPlaybackTimeline()
        {
            InitializeComponent();
        }

        internal void Init([NotNull] IWorkroom workroom, Guid cameraId, [NotNull] IBrowseControllerForAsyncPlayback browseController)
        {
            workroom.NullCheck();
            browseController.NullCheck();

            _smartClientTimelineHelper = new SmartClientTimelineHelper();
            _smartClientTimelineHelper.Init(_timeline, workroom, browseController, FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.Disabled, FeatureMode.FollowOption,
                FeatureMode.Disabled, FeatureMode.FollowOption, FeatureMode.Disabled, FeatureMode.FollowOption);
            // The empty second list and empty labels give this timeline no all-cameras row.
            _smartClientTimelineHelper.SetDevices(new List<Guid> { cameraId }, new List<Guid>(), string.Empty, string.Empty, true);
        }

        public void Close()
        {
            _smartClientTimelineHelper.Close();
        }
    }
}
