/*
 * Connects a panel form's project-file buttons to the application's offline manager: new, open,
 * save, save as and edit password. It also keeps the form's displayed project file name current.
 * The static constructor registers a factory under the panel's fixed Id, so the control can be
 * created from a controller manager. The constructor subscribes to the form's button events and to
 * the application controller's file-name change event. It then seeds the name from the file
 * manager when that is an offline one, and marks the form unavailable unless the application is
 * offline.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    public class ProjectFilePanelControl : PanelControlBase
    {
        #region Private fields

        /// <summary>
        /// Holds the application's file manager only when it is a FileManagerOffline; otherwise it
        /// stays null.
        /// </summary>
        private FileManagerOffline _fileManagerOffline;

        #endregion

        #region Private and protected methods

        #region Startup and closing

        /// <summary>
        /// Static field initializers run before this body, so Id is already set when the factory is
        /// registered.
        /// </summary>
        static ProjectFilePanelControl()
        {
            RegisterFactoryMethod(Id, cm => new ProjectFilePanelControl(cm));
        }

        /// <summary>
        /// Every form access casts _uiComponentForm, which is the ProjectFilePanelControlForm
        /// created here and handed to the base constructor.
        /// </summary>
        public ProjectFilePanelControl(ControllerManager controllerManager)
            : base(controllerManager,
        new ProjectFilePanelControlForm())
        {
            // Handling form events
            ((ProjectFilePanelControlForm)_uiComponentForm).NewActivatedEvent += ProjectFilePanelControl_NewActivatedEvent;
            ((ProjectFilePanelControlForm)_uiComponentForm).OpenActivatedEvent += ProjectFilePanelControl_OpenActivatedEvent;
            ((ProjectFilePanelControlForm)_uiComponentForm).SaveActivatedEvent += ProjectFilePanelControl_SaveActivatedEvent;
            ((ProjectFilePanelControlForm)_uiComponentForm).SaveAsActivatedEvent += ProjectFilePanelControl_SaveAsActivatedEvent;
            ((ProjectFilePanelControlForm)_uiComponentForm).PasswordEditActivatedEvent += ProjectFilePanelControl_PasswordEditActivatedEvent;

            // Enable all buttons
            ((ProjectFilePanelControlForm)_uiComponentForm).EnableNewButton = true;
            ((ProjectFilePanelControlForm)_uiComponentForm).EnableOpenButton = true;
            ((ProjectFilePanelControlForm)_uiComponentForm).EnableSaveButton = true;
            ((ProjectFilePanelControlForm)_uiComponentForm).EnableSaveAsButton = true;

            // Listen for application events
            _controllerManager.ApplicationController.ProjectFileNameChangeEvent += ApplicationController_ProjectFileNameChangeEvent;

            // Initialize to current project file name
            if (_controllerManager.ApplicationController.FileManager is FileManagerOffline)
            {
                _fileManagerOffline = _controllerManager.ApplicationController.FileManager as FileManagerOffline;
                if (_fileManagerOffline != null)
                {
                    ((ProjectFilePanelControlForm)_uiComponentForm).ProjectFileName = _fileManagerOffline.ProjectFileName;
                }
            }
            ((ProjectFilePanelControlForm)_uiComponentForm).Unavailable = !_controllerManager.ApplicationController.IsOffline;
        }

        /// <summary>
        /// One fixed GUID serves both as the factory registration key and as PanelControlId, so the
        /// two stay in agreement.
        /// </summary>
        public static readonly Guid Id = new Guid("EF1CF0B4-7316-4F02-ACBE-963A8876C57E");

        #endregion

        #region Private methods

        #region Button events

        /// <summary>
        /// Each button handler only forwards to the offline manager; what the action does is
        /// decided there.
        /// </summary>
        private void ProjectFilePanelControl_NewActivatedEvent(object sender, EventArgs e)
        {
            _controllerManager.ApplicationController.OfflineManager.NewProject();
        }

        private void ProjectFilePanelControl_OpenActivatedEvent(object sender, EventArgs e)
        {
            _controllerManager.ApplicationController.OfflineManager.OpenProject();
        }

        private void ProjectFilePanelControl_SaveActivatedEvent(object sender, EventArgs e)
        {
            _controllerManager.ApplicationController.OfflineManager.SaveProject();
        }

        private void ProjectFilePanelControl_SaveAsActivatedEvent(object sender, EventArgs e)
        {
            _controllerManager.ApplicationController.OfflineManager.SaveAsProject();
        }

        private void ProjectFilePanelControl_PasswordEditActivatedEvent(object sender, EventArgs e)
        {
            _controllerManager.ApplicationController.OfflineManager.EditProjectPassword();
        }

        // When project file name has changed
        private void ApplicationController_ProjectFileNameChangeEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ProjectFileNameChangeEventArgs e)
        {
            // A null argument leaves the currently shown name unchanged.
            if (e != null)
                ((ProjectFilePanelControlForm)_uiComponentForm).ProjectFileName = e.ProjectFileName;
        }
        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Unique ID for this panel
        /// </summary>
        public override Guid PanelControlId
        {
            get { return Id; }

        }

        #endregion
    }
    #endregion
}
