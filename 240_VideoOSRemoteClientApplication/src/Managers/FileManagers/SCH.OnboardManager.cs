/*
 * Decides whether to show the adaptive-view onboarding dialog and remembers when the user opts
 * out. Onboard first checks for a marker file in the temp folder, then for a known view and for
 * any adaptive-view item already on screen. Only when none of these stops it does it show
 * OnboardAdaptiveViewDialog modally. When the dialog reports that it should not be shown again, an
 * empty marker file is written, so later calls return at once.
 */
using System;
using System.IO;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Offline.AdaptiveView;
using VideoOS.UI.Common.WPF.Annotations;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.Managers.FileManagers
{
    /// <summary>
    /// Managing the onboard process.
    /// </summary>
    internal class OnboardManager
    {
        [NotNull]
        private string _filename = "OnboardSetting";
        [NotNull]
        private readonly string _fileExtension = ".txt";
        [NotNull]
        private readonly Guid _viewGuid;
        [NotNull]
        private readonly Guid _adaptiveViewDefinitionGuid;

        [NotNull]
        private readonly Controllers.ControllerManager.IControllerManager _controllerManager;

        public OnboardManager([NotNull] Controllers.ControllerManager.IControllerManager controllerManager, [NotNull] Guid viewGuid, Guid adaptiveViewDefinitionGuid)
        {
            _controllerManager = controllerManager;
            _viewGuid = viewGuid;
            _adaptiveViewDefinitionGuid = adaptiveViewDefinitionGuid;
        }

        /// <summary>
        /// Onboard process for adaptive view 
        /// </summary>
        public void Onboard()
        {
            var filePath = GetFilePath();
            // Only the file's existence is checked; its content is empty.
            if (File.Exists(filePath))
            {
                return;
            }

            // Any missing link in this null-conditional chain gives null, which ends the method
            // below without showing a dialog.
            var selectedView = _controllerManager.ApplicationController?.Configuration?.ViewGroupManager?.GetView(_viewGuid);
            //if the current selected view is adaptive view, return without showing onboard dialog
            ConfigurationItemList viewItems = _controllerManager.ApplicationController?.GlobalViewSelection?.SelectedView?.ViewItems;
            bool anyAdaptiveView = false;
            if(viewItems != null)
            {
                foreach (var item in viewItems)
                {
                    if (item is DRARIVEL.PlatformViewItem viewItem)
                    {
                        // An item counts as adaptive when its plugin definition id equals the GUID
                        // given to the constructor. The loop keeps going after a match, which does
                        // not change the result.
                        if (viewItem.PluginDefinition.Id == _adaptiveViewDefinitionGuid)
                        {
                            anyAdaptiveView = true;
                        }
                    }
                }
            }
            // No dialog is shown for a view GUID that is not found, or when an adaptive item is
            // already present.
            if (selectedView == null || anyAdaptiveView)
            {
                return;
            }

            var onboardDialog = new OnboardAdaptiveViewDialog(_controllerManager, _viewGuid.ToString());
            // ShowDialog blocks until the dialog closes, so the checkbox state read next is final.
            onboardDialog.ShowDialog();

            if(onboardDialog.ShouldNotShowThisAgain())
            {
                WriteDoNotShowAgainFile(filePath);
            }
        }

        /// <summary>
        /// A failed write is logged rather than thrown, so the dialog can appear again the next
        /// time.
        /// </summary>
        private void WriteDoNotShowAgainFile(string filePath)
        {
            try
            {
                if (filePath != null)
                {
                    File.WriteAllText(filePath, string.Empty);
                }
            }
            catch (Exception e)
            {
                Application.Logger.LogError(string.Format("OnboardManager.Onboard: Error has occurred: {0}.", e));
            }
        }

        /// <summary>
        /// Get path for onboarding file
        /// </summary>
        private string GetFilePath()
        {
            // Place file in user temp folder to ensure write permissions
            return Path.Combine(Path.GetTempPath(), _filename + _fileExtension);
        }
    }
}
