/*
 * Passes optical-media queries through to the application controller's
 * OpticalMediaRecorderManager. The prerequisite check and recorder detection go straight through,
 * and DetectedRecorders wraps each recorder the manager reports in a new
 * OpticalMediaRecorderViewModel on every read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// Provider of optical media information.
    /// </summary>
    public class OpticalMediaProvider : IOpticalMediaProvider
    {
        private readonly IApplicationController _applicationController;

        /// <summary>
        /// OpticalMediaProvider constructor.
        /// </summary>
        /// <param name="applicationController">Reference to the application controller.</param>
        public OpticalMediaProvider([NotNull]IApplicationController applicationController)
        {
            // Null is rejected up front because every member reads the controller's
            // OpticalMediaRecorderManager.
            applicationController.NullCheck();
            _applicationController = applicationController;
        }

        /// <inheritdoc />
        public bool IsPrerequisitesSatisfied => _applicationController.OpticalMediaRecorderManager.IsPrerequisitesSatisfied;

        /// <inheritdoc/>
        public void DetectRecorders()
        {
            // DetectedRecorders keeps no cache. Each read builds a new read-only list from the
            // recorders the manager reports at that moment.
            _applicationController.OpticalMediaRecorderManager.DetectRecorders();
        }

        /// <inheritdoc/>
        public ReadOnlyCollection<OpticalMediaRecorderViewModel> DetectedRecorders => _applicationController.OpticalMediaRecorderManager.DetectedRecorders.Select(r => new OpticalMediaRecorderViewModel {OpticalMediaRecorder = r}).ToList().AsReadOnly();
    }
}
