/*
 * Turns on timeline selection mode in the selected workroom, applies the default selection
 * interval, and shows a five-second error toast that uses resource strings for its message and
 * title. It is an application-group action found by reflection and included in plugin export.
 */
using System;
using System.Reflection;

using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Actions.resources;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Toast.Data;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class EnablePlaybackTimelineSelectionModeAndDisplayToastAction : ActionBase, IPluginExporter
    {
        public override Guid Id
        {
            get { return new Guid("B9FF8D73-8117-4199-B33E-24114C2B2A6E"); }
        }

        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("EnablePlaybackTimelineSelectionModeAndDisplayToast"); }
        }

        public override IActionGroup Group
        {
            get { return ActionGroupManager.ApplicationGroup; }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override bool ApiVisible
        {
            get { return true; }

        }

        public bool EnablePlaybackTimelineSelectionModeAndDisplayToast()
        {
            // The mode is switched on before the default interval is applied to the same timeline
            // state.
            SelectedWorkroom.TimelineState.Mode = Controllers.TimelineState.TimelineSelectionModeType.TimelineSelectionModeEnabled;
            SelectedWorkroom.TimelineState.ApplyDefaultInterval();

            // A new Guid per call gives each toast its own identity; the three nulls and the empty
            // last string are passed to TextToast as they stand.
            TextToast errorToast = new TextToast(Guid.NewGuid(), TimeSpan.FromSeconds(5),
                null, null, null, new VideoOSIconUriSource
                {
                    Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/resources/ToastError.png")
                }, Strings.RestrictedMediaPlaybackCreateNoSelectionToastMessage, Strings.RestrictedMediaPlaybackCreateNoSelectionToastTitle, string.Empty);
            ControllerManager.ApplicationController.ToastManager.AddToast(errorToast);
            // Returns true in every case where nothing above throws.
            return true;
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
