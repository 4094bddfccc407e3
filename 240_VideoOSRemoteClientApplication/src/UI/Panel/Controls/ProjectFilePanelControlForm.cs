/*
 * Shows the current project file name in a read-only text box and puts a WPF toolbar with New,
 * Open, Save, Save As and Password buttons under it. Each button is bound to a DelegateCommand
 * whose action raises the matching public event, so the owner of the form decides what each button
 * does. The owner pushes the name in through ProjectFileName and can enable or disable four of the
 * commands; the Password command has no such property. The toolbar lives inside a Windows Forms
 * ElementHost, and keyboard handling is attached to that host once the layout is built.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Panel.Controls.Theme;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class ProjectFilePanelControlForm : PanelControlFormBase
    {
        #region Controls and related fields

        private System.Windows.Forms.Label _fileNameLabel;
        private System.Windows.Forms.TextBox _fileNameTextBox;
        /// <summary>
        /// Container for designer-created components; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created in the constructor and not added to components, which is why Dispose releases it
        /// on its own.
        /// </summary>
        protected System.Windows.Forms.ToolTip _filenameToolTip;

        // Toolbar
        private System.Windows.Forms.Integration.ElementHost _toolbarHost;
        private PanelToolBar _panelToolbar;
        /// <summary>
        /// These commands must exist before InitializeComponent runs, because the toolbar button
        /// view models take their Command values from these fields at that point.
        /// </summary>
        private DelegateCommand _newCommand;
        private DelegateCommand _openCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _saveAsCommand;
        private DelegateCommand _passwordCommand;

        #endregion

        /// <summary>
        /// The resource base name is the executing assembly's name followed by the fixed resource
        /// path, and the same assembly is searched for it.
        /// </summary>
        public ProjectFilePanelControlForm() : base(
            new System.Resources.ResourceManager($"{System.Reflection.Assembly.GetExecutingAssembly().GetName().Name}.UI.Panel.Controls.ProjectFilePanelControl.resources.Strings",
                System.Reflection.Assembly.GetExecutingAssembly()))
        {

            // Commands
            _newCommand = new DelegateCommand(p => FireNewActivatedEvent());
            _openCommand = new DelegateCommand(p => FireOpenActivatedEvent());
            _saveCommand = new DelegateCommand(p => FireSaveActivatedEvent());
            _saveAsCommand = new DelegateCommand(p => FireSaveAsActivatedEvent());
            _passwordCommand = new DelegateCommand(p => FirePasswordEditActivatedEvent());

            // Must follow the command creation above, or the toolbar buttons would be built with
            // null commands.
            InitializeComponent();

            //Attach toolbar keyboard handing
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _toolbarHost);

            Caption = ProjectFilePanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgProjectFilePanelIcon");

            // ProjectFileName uses this tooltip, so it has to exist before any caller sets the
            // name.
            _filenameToolTip = new System.Windows.Forms.ToolTip();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Released here directly because it is not owned by components.
                _filenameToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The controls are docked in reverse order of adding. The toolbar host, added last, takes
        /// the bottom edge first. Then the label takes the top edge, and the text box docks under
        /// the label.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectFilePanelControlForm));

            _fileNameTextBox = new System.Windows.Forms.TextBox();
            _fileNameLabel = new System.Windows.Forms.Label();

            // Toolbar
            _panelToolbar = new PanelToolBar();
            _toolbarHost = _panelToolbar.CreateHost();

            _contentsPanel.SuspendLayout();
            SuspendLayout();

            _contentsPanel.Controls.Add(_fileNameTextBox);
            _contentsPanel.Controls.Add(_fileNameLabel);
            _contentsPanel.Controls.Add(_toolbarHost);

            // 
            // _toolbarHost
            // 
            _toolbarHost.Name = "_toolbarHost";
            _toolbarHost.Dock = System.Windows.Forms.DockStyle.Bottom;
            _toolbarHost.AutoSize = true;

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgProjectFilePanelNew", Command = _newCommand, ToolTip = resources.GetString("_newButton.ToolTip") });
            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgProjectFilePanelOpen", Command = _openCommand, ToolTip = resources.GetString("_openButton.ToolTip") });

            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgProjectFilePanelSave", Command = _saveCommand, ToolTip = resources.GetString("_saveButton.ToolTip") });
            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgProjectFilePanelSaveAs", Command = _saveAsCommand, ToolTip = resources.GetString("_saveAsButton.ToolTip") });
            _panelToolbar.ViewModel.Items.Add(new PanelToolBarButtonViewModel { ImageSourceKey = "ImgProjectFilePanelPassword", Command = _passwordCommand, ToolTip = resources.GetString("_passwordButton.ToolTip") });

            resources.ApplyResources(_fileNameTextBox, "_fileNameTextBox");
            _fileNameTextBox.Name = "_fileNameTextBox";
            _fileNameTextBox.ReadOnly = true;
            _fileNameTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(_fileNameLabel, "_fileNameLabel");
            _fileNameLabel.Name = "_fileNameLabel";
            _fileNameLabel.Dock = System.Windows.Forms.DockStyle.Top;

            resources.ApplyResources(this, "$this");
            Name = "ProjectFilePanelControlForm";
            _contentsPanel.ResumeLayout(false);
            ResumeLayout(true);
        }

        #region Properties

        /// <summary>
        /// Write-only property.
        /// Set the filename.
        /// A blank string causes the text for an empty project file name to be displayed.
        /// </summary>
        public string ProjectFileName
        {
            set
            {
                // Only an exact empty string gets the placeholder text; any other value, including
                // whitespace, is shown as given.
                if (value == String.Empty)
                {
                    _fileNameTextBox.Text = ProjectFilePanelControlResources.ProjectFileNameEmpty;
                }
                else
                {
                    _fileNameTextBox.Text = value;
                }
                // Putting the caret at the end and scrolling keeps the end of a long name in view.
                // A path wider than the box shows its file name rather than its leading folders.
                _fileNameTextBox.SelectionStart = _fileNameTextBox.TextLength;
                _fileNameTextBox.ScrollToCaret();
                // The tooltip always repeats the full text, so a name cut off by the box width can
                // still be read in full.
                _filenameToolTip.SetToolTip((System.Windows.Forms.Control)_fileNameTextBox, _fileNameTextBox.Text);
                // The tooltip is on only when there is text. An empty value is replaced by the
                // placeholder first, so it stays off only when the placeholder or the given value
                // leaves the box empty.
                if (_fileNameTextBox.Text.Length > 0)
                {
                    _filenameToolTip.Active = true;
                }
                else
                {
                    _filenameToolTip.Active = false;
                }
            }
        }

        /// <summary>
        /// Enable/Disable the _newCommand.
        /// </summary>
        public bool EnableNewButton
        {
            get
            {
                // Reports the command's state. Setting it is the only way the owner turns the New
                // button on or off.
                return _newCommand.Enabled;
            }

            set
            {
                _newCommand.Enabled = value;
            }
        }

        /// <summary>
        /// Enable/Disable the _openCommand.
        /// </summary>
        public bool EnableOpenButton
        {
            get
            {
                return _openCommand.Enabled;
            }

            set
            {
                _openCommand.Enabled = value;
            }
        }

        /// <summary>
        /// Enable/Disable the _saveCommand.
        /// </summary>
        public bool EnableSaveButton
        {
            get
            {
                return _saveCommand.Enabled;
            }

            set
            {
                _saveCommand.Enabled = value;
            }
        }

        /// <summary>
        /// Enable/Disable the _saveAsCommand.
        /// </summary>
        public bool EnableSaveAsButton
        {
            get
            {
                return _saveAsCommand.Enabled;
            }

            set
            {
                _saveAsCommand.Enabled = value;
            }
        }
        #endregion

        #region Event handling
        /// <summary>
        /// This event is fired when the user clicks the New button
        /// </summary>
        public event EventHandler NewActivatedEvent;
        /// <summary>
        /// Fires NewActivatedEvent
        /// </summary>
        protected virtual void FireNewActivatedEvent()
        {
            // Without subscribers nothing happens. Each Fire method is reached only through its
            // command's lambda, which ignores the command parameter.
            if (NewActivatedEvent != null)
            {
                NewActivatedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// This event is fired when the user clicks the Open button
        /// </summary>
        public event EventHandler OpenActivatedEvent;
        /// <summary>
        /// Fires OpenActivatedEvent
        /// </summary>
        protected virtual void FireOpenActivatedEvent()
        {
            // Same pattern as above: the check skips the call when no handler is attached.
            if (OpenActivatedEvent != null)
            {
                OpenActivatedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// This event is fired when the user clicks the Save button
        /// </summary>
        public event EventHandler SaveActivatedEvent;
        /// <summary>
        /// Fires SaveActivatedEvent
        /// </summary>
        protected virtual void FireSaveActivatedEvent()
        {
            // Raised from the Save command. An empty EventArgs is passed because the owner reads
            // everything else from its own state.
            if (SaveActivatedEvent != null)
            {
                SaveActivatedEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// This event is fired when the user clicks the SaveAs button
        /// </summary>
        public event EventHandler SaveAsActivatedEvent;
        /// <summary>
        /// Fires SaveAsActivatedEvent
        /// </summary>
        protected virtual void FireSaveAsActivatedEvent()
        {
            if (SaveAsActivatedEvent != null)
            {
                SaveAsActivatedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// This event is fired when the user clicks the Password button
        /// </summary>
        public event EventHandler PasswordEditActivatedEvent;
        /// <summary>
        /// Fires PasswordEditActivatedEvent
        /// </summary>
        protected virtual void FirePasswordEditActivatedEvent()
        {
            // Raised from the Password command, which stays enabled because no Enable property
            // exists for it.
            if (PasswordEditActivatedEvent != null)
            {
                PasswordEditActivatedEvent(this, new EventArgs());
            }
        }
        #endregion
    }
}
