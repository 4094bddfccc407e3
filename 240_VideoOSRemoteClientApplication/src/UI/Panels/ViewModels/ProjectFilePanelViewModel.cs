using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// View model for side panel containing project file information and button commands for operating with project files.
    /// </summary>
    public class ProjectFilePanelViewModel : PanelViewModelBase
    {
        private DelegateCommand _newCommand;
        private DelegateCommand _openCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _saveAsCommand;
        private DelegateCommand _passwordEditActivatedCommand;
        private string _projectFileName;
        private FileManagerOffline _fileManagerOffline;

        /// <summary>
        /// Gets or sets the project file name.
        /// </summary>
        public string ProjectFileName
        {
            get { return _projectFileName; }
            set { SetProperty(ref _projectFileName, value, () => ProjectFileName); }
        }

        /// <summary>
        /// Initializes a new instance of the class <see cref="ProjectFilePanelViewModel"/>.
        /// </summary>
        /// <param name="parentViewModel">The parent view model</param>
        /// <param name="workroom">The context</param>
        public ProjectFilePanelViewModel([NotNull]SidePanelsViewModel parentViewModel, [NotNull]IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
            // The project file name is read only from an offline file manager; with any other file
            // manager it stays null until a change event arrives.
            if (ControllerManager.ApplicationController.FileManager is FileManagerOffline manager)
            {
                _fileManagerOffline = manager;
                if (_fileManagerOffline != null)
                {
                    ProjectFileName = _fileManagerOffline.ProjectFileName;
                }
            }

            // Outside offline mode the panel is unavailable and the commands stay null, so
            // bindings to them get no command.
            IsAvailable = ControllerManager.ApplicationController.IsOffline;
            if (IsAvailable)
            {
                _newCommand = new DelegateCommand(_ =>
                {
                    ControllerManager.ApplicationController.OfflineManager.NewProject();
                });

                _openCommand = new DelegateCommand(_ =>
                {
                    ControllerManager.ApplicationController.OfflineManager.OpenProject();
                });

                _saveCommand = new DelegateCommand(_ =>
                {
                    ControllerManager.ApplicationController.OfflineManager.SaveProject();
                });

                _saveAsCommand = new DelegateCommand(_ =>
                {
                    ControllerManager.ApplicationController.OfflineManager.SaveAsProject();
                });

                _passwordEditActivatedCommand = new DelegateCommand(_ =>
                {
                    ControllerManager.ApplicationController.OfflineManager.EditProjectPassword();
                });
            }
        }

        /// <inheritdoc />
        protected override void OnActivated()
        {
            base.OnActivated();
            // The file name only follows changes while active; a change while inactive is not
            // picked up on the next activation.
            ControllerManager.ApplicationController.ProjectFileNameChangeEvent += ApplicationController_ProjectFileNameChangeEvent;
        }

        /// <inheritdoc />
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            ControllerManager.ApplicationController.ProjectFileNameChangeEvent -= ApplicationController_ProjectFileNameChangeEvent;
        }

        private void ApplicationController_ProjectFileNameChangeEvent(object sender, ProjectFileNameChangeEventArgs e)
        {
            ProjectFileName = e.ProjectFileName;
        }

        /// <summary>
        /// Gets or sets the command for creating a new project to work with.
        /// </summary>
        public DelegateCommand NewCommand
        {
            get { return _newCommand; }
            set
            {
                SetProperty(ref _newCommand, value, () => NewCommand);
            }
        }

        /// <summary>
        /// Gets or sets the command for opening a project.
        /// </summary>
        public DelegateCommand OpenCommand
        {
            get { return _openCommand; }
            set
            {
                SetProperty(ref _openCommand, value, () => OpenCommand);
            }
        }

        /// <summary>
        /// Gets or sets the save command for saving changes directly into the open project file.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                SetProperty(ref _saveCommand, value, () => SaveCommand);
            }
        }

        /// <summary>
        /// Gets or sets the save as command for saving changes into another project.
        /// </summary>
        public DelegateCommand SaveAsCommand
        {
            get { return _saveAsCommand; }
            set
            {
                SetProperty(ref _saveAsCommand, value, () => SaveAsCommand);
            }
        }

        /// <summary>
        /// Gets or sets the command for editing the current project password.
        /// </summary>
        public DelegateCommand PasswordEditActivatedCommand
        {
            get { return _passwordEditActivatedCommand; }
            set
            {
                SetProperty(ref _passwordEditActivatedCommand, value, () => PasswordEditActivatedCommand);
            }
        }
    }
}
