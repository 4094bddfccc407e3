/*
 * Runs a modal, page-by-page dialog that adds one offline recording source to the current offline
 * project. Window button events and the repair page's completion event call GotoNextState or the
 * other state methods. Those methods move _currentState and then let ShowWizardPage build a fresh
 * page control for the new state. The source, its device information and the passwords chosen on
 * earlier pages are kept in fields until the final step, which registers the source with the
 * offline manager. Window position and size are restored on load and saved on close through the
 * state manager.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using VideoOS.Common.Proxy.Server.WCF;

using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource
{
    internal class AddSourceWizard : IDisposable
    {
        private AddSourceWizardWindow _wizardWindow;

        /// <summary>
        /// Starts at Init, the enum's default value, which the first GotoNextState call in
        /// ShowDialog turns into SelectDatabase.
        /// </summary>
        private State _currentState;
        private SelectSourceControl _selectSourceControlUI;
        private PasswordControl _passwordControl;
        private DecryptAndRepairControl _decryptAndRepairControl;
        private FinishControl _finishControl;

        private DeviceInformation _deviceInformation;
        /// <summary>
        /// Built fresh each time a source is picked and holds exactly that one source; later steps
        /// read index 0, and the decrypt page receives the whole list.
        /// </summary>
        private IList<OfflineSourceInfo> _offlineSourcesBeingAddedToProject;
        /// <summary>
        /// Empty means no new project password was entered; the final step only overwrites the
        /// project password when this is non-empty.
        /// </summary>
        private string _newProjectPassword = string.Empty;
        /// <summary>
        /// Restart does not reset this, so the signed-source message is posted at most once per
        /// wizard instance, even if several sources are added in turn.
        /// </summary>
        private bool _signedOfflineSourceHasBeenAdded;

        /// <summary>
        /// Set by the decrypt page's completion event, and forced to false when the source turns
        /// out to be a duplicate; the Finish page displays both values.
        /// </summary>
        private bool _decryptAndRepairSuccess;
        private string _decryptAndRepairStatusText;

        /// <summary>
        /// Captured after the saved placement is applied, so closing only writes state when the
        /// user has moved or resized the window since then.
        /// </summary>
        private Size _originalWizardSize;
        private Point _originalWizardLocation;

        internal enum State { Init, SelectDatabase, Password, DecryptAndRepair, Finish }

        public AddSourceWizard()
        {
            _wizardWindow = new AddSourceWizardWindow();
            Application.ControllerManager.ThemeController.AddWpfControl(_wizardWindow, true);
            // Lets the WPF window receive keyboard input correctly when it is opened from a
            // Windows Forms host.
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(_wizardWindow);
 
            // All navigation comes through these window events; Cancel and Close both just close
            // the window, which raises Closing and saves the placement.
            _wizardWindow.OnRestart += _wizardWindow_OnRestart;
            _wizardWindow.OnPrevious += _wizardWindow_OnPrevious;
            _wizardWindow.OnNext += _wizardWindow_OnNext;
            _wizardWindow.OnCancel += _wizardWindow_OnCancel;
            _wizardWindow.OnClose += _wizardWindow_OnClose;
            _wizardWindow.Closing += _wizardWindow_Closing;
            _wizardWindow.Loaded += _wizardWindow_Loaded;
        }

        /// <summary>
        /// Detaches only from the decrypt page held in the field; every visit to that step creates
        /// a new control and subscribes to it.
        /// </summary>
        public void Dispose()
        {
            if (_decryptAndRepairControl != null)
            {
                _decryptAndRepairControl.DoneDecryptingAndRepair -= _decryptAndRepairControl_DoneDecryptingAndRepair;
            }
        }

        #region Wizard Window Events

        private void _wizardWindow_OnRestart(object sender, EventArgs e)
        {
            GotoStartState();
        }

        private void _wizardWindow_OnPrevious(object sender, EventArgs e)
        {
            GotoPreviousState();
        }

        private void _wizardWindow_OnNext(object sender, EventArgs e)
        {
            GotoNextState();
        }

        private void _wizardWindow_OnCancel(object sender, EventArgs e)
        {
            _wizardWindow.Close();
        }

        private void _wizardWindow_OnClose(object sender, EventArgs e)
        {
            _wizardWindow.Close();
        }

        private void _wizardWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The saved placement is applied first and the originals are read afterwards, so a
            // restored placement that is left unchanged is not written back.
            LoadWizardStates();

            _originalWizardLocation = new Point(_wizardWindow.Left, _wizardWindow.Top);
            _originalWizardSize = new Size(_wizardWindow.Width, _wizardWindow.Height);
        }

        private void _wizardWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveWizardStates();
        }

        #endregion

        #region DecryptAndRepairControl Delegates

        /// <summary>
        /// The decrypt page shows no Next button, so this event is the way forward from that step;
        /// it records the outcome and advances to Finish.
        /// </summary>
        private void _decryptAndRepairControl_DoneDecryptingAndRepair(object sender, DecryptAndRepairControl.DoneDecryptingAndRepairEventArgs e)
        {
            _decryptAndRepairStatusText = e.StatusText;
            _decryptAndRepairSuccess = e.Success;
            GotoNextState();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The first GotoNextState moves Init to SelectDatabase and shows the selection page before
        /// the modal loop starts.
        /// </summary>
        public void ShowDialog()
        {
            GotoNextState();

            _wizardWindow.ShowDialog();
        }

        #endregion

        #region State Methods

        /// <summary>
        /// Restart from the Finish page lands here; fields such as the signed flag and the new
        /// project password keep their values.
        /// </summary>
        private void GotoStartState()
        {
            _currentState = State.SelectDatabase;
            ShowWizardPage();
        }

        private void GotoPreviousState()
        {
            // Goes back to source selection whatever the current step is; Password is the only
            // page that shows a Previous button.
            _currentState = State.SelectDatabase;
            ShowWizardPage();
        }

        /// <summary>
        /// Reads input from the page of the current state, picks the next state, then rebuilds the
        /// page. Example: an encrypted MediaStorage source goes SelectDatabase, Password,
        /// DecryptAndRepair, Finish; an unencrypted one skips Password.
        /// </summary>
        private void GotoNextState()
        {
            SourceInformation sourceInformation = null;

            switch (_currentState)
            {
                case State.Init:
                    _currentState = State.SelectDatabase;
                    break;

                case State.SelectDatabase:
                    sourceInformation = _selectSourceControlUI.SourceInformation;
                    _deviceInformation = sourceInformation.DeviceInformation;
                    _offlineSourcesBeingAddedToProject = new List<OfflineSourceInfo>();
                    _offlineSourcesBeingAddedToProject.Add(sourceInformation.OfflineSource);
                    // For any other database type the state stays SelectDatabase, and
                    // ShowWizardPage shows a new, empty selection page.
                    if ( sourceInformation.OfflineSource.DatabaseType == OfflineDatabaseType.MediaStorage)
                    {
                        if (sourceInformation.OfflineSource.IsEncrypted)
                        {
                            _currentState = State.Password;
                        }
                        else
                        {
                            _currentState = State.DecryptAndRepair;
                        }
                    }
                    break;

                case State.Password:
                    if (_passwordControl != null)
                    {
                        // The decryption password is stored on the source itself, which is the
                        // object the decrypt page later receives.
                        _offlineSourcesBeingAddedToProject[0].ClearPassword = _passwordControl.DecryptionPassword;
                        if (_passwordControl.NewProjectPasswordEntered)
                        {
                            _newProjectPassword = _passwordControl.NewProjectPassword;
                        }
                    }
                    _currentState = State.DecryptAndRepair;
                    break;

                case State.DecryptAndRepair:
                    // On failure nothing is registered, and the wizard goes straight to Finish to
                    // show the status text.
                    if (_decryptAndRepairSuccess)
                    {
                        var info = _offlineSourcesBeingAddedToProject[0]; // Only one source added at a time using Wizard
                        // Empty serialized data yields null, so these device fields are cleared
                        // rather than left with earlier values.
                        _deviceInformation.PanoramicLensInfo = DeserializePanoramicLensInfo(info.SerializedPanoramicLensInfo);
                        _deviceInformation.IpixInfo = DeserializeIpixInfo(info.SerializedIpixInfo);

                        try
                        {
                            // Registers the source, then updates the source list and raises the
                            // change event so listeners see the new source.
                            Application.ControllerManager.ApplicationController.OfflineManager.AddSourceInformation(_deviceInformation, _offlineSourcesBeingAddedToProject[0]);
                            Application.ControllerManager.ApplicationController.OfflineManager.UpdateSourceInformation(_offlineSourcesBeingAddedToProject);
                            Application.ControllerManager.ApplicationController.OfflineManager.FireSystemInformationChangedEvent();
                            if (_newProjectPassword != string.Empty)
                            {
                                Application.ControllerManager.ApplicationController.OfflineManager.ProjectPassword = _newProjectPassword;
                            }

                            //alert the user they added a signed database
                            if ( _signedOfflineSourceHasBeenAdded == false &&
                                _offlineSourcesBeingAddedToProject[0].SigningStatus == OfflineSourceSigningStatus.Signed &&
                                _offlineSourcesBeingAddedToProject[0].SourceIsReady == true)
                            {
                                // The flag is set before the message is posted, so later additions
                                // in this wizard do not repeat it; the Finish page also receives
                                // this flag.
                                _signedOfflineSourceHasBeenAdded = true;
                                Application.ControllerManager.ClientMessageController.AddMessage(string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                                    Offline.AddSource.resources.Strings.AddSourceWizard_AddedSourceIsSigned, OemResourceController.Instance.ProductNameString), 
                                    ClientMessagePriority.Normal, new Guid("3042D245-1BF0-41CF-9E15-4483297D1AE0"), MessageType.None);
                            }
                        }
                        catch (VideoOS.Shared.ServerAPI.IdenticalItemException ex)
                        {
                            // A duplicate source is reported as a failure, with a status text
                            // naming the existing item, which the Finish page then shows.
                            _decryptAndRepairSuccess = false;
                            _decryptAndRepairStatusText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Offline.AddSource.resources.Strings.FinishCtrlWizardIdenticalItemAdded, ex.IdenticalItem.Item.Name);
                        }
                    }
                    // Finish follows whether or not the add succeeded.
                    _currentState = State.Finish;
                    break;
            }
            ShowWizardPage();
        }

        /// <summary>
        /// Returns null for null or empty input; otherwise reads the XML through the shared
        /// converter.
        /// </summary>
        private static PanoramicLensInfo DeserializePanoramicLensInfo(string serializedPanoramicLensInfo)
        {
            if (string.IsNullOrEmpty(serializedPanoramicLensInfo) )
                return null;

            var stringReader = new System.IO.StringReader(serializedPanoramicLensInfo);
            var reader = System.Xml.XmlReader.Create(stringReader);
            return ConfigurationInfoConverter.ReadCameraPanoramicLensSettings(reader);
        }

        private static IpixInfo DeserializeIpixInfo(string serializedIpixInfo)
        {
            if (string.IsNullOrEmpty(serializedIpixInfo))
                return null;

            var stringReader = new System.IO.StringReader(serializedIpixInfo);
            var reader = System.Xml.XmlReader.Create(stringReader);
            return ConfigurationInfoConverter.ReadCameraIpixSettings(reader);
        }

        /// <summary>
        /// Each visit creates a new page control, themes it, places it in the window and chooses
        /// which buttons to show; Init has no case, so the page is left unchanged for it.
        /// </summary>
        private void ShowWizardPage()
        {
            switch (_currentState)
            {
                case State.SelectDatabase:
                    _selectSourceControlUI = new SelectSourceControl();
                    Application.ControllerManager.ThemeController.AddWpfControl(_selectSourceControlUI, false);
                    ((AddSourceWizardWindow)_wizardWindow).SetControl(_selectSourceControlUI);
                    ((AddSourceWizardWindow)_wizardWindow).ShowWizardButtons(AddSourceWizardWindow.WizardButtons.Help | AddSourceWizardWindow.WizardButtons.Next | AddSourceWizardWindow.WizardButtons.Cancel);
                    break;

                case State.Password:
                    _passwordControl = new PasswordControl();
                    Application.ControllerManager.ThemeController.AddWpfControl(_passwordControl, false);
                    // The project password fields are offered only when the project file is not
                    // already protected.
                    if (Application.ControllerManager.ApplicationController.OfflineManager.ProjectFileProtectionLevel != OfflineManager.ProtectionLevel.ProjectProtected)
                    {
                        _passwordControl.DisplayProjectPasswordControls = true;
                    }
                    ((AddSourceWizardWindow)_wizardWindow).SetControl(_passwordControl);
                    ((AddSourceWizardWindow)_wizardWindow).ShowWizardButtons(AddSourceWizardWindow.WizardButtons.Help | AddSourceWizardWindow.WizardButtons.Previous | AddSourceWizardWindow.WizardButtons.Next | AddSourceWizardWindow.WizardButtons.Cancel);
                    break;

                case State.DecryptAndRepair:
                    // Receives the list built in the select step; the page signals completion
                    // through DoneDecryptingAndRepair because it shows no Next button.
                    _decryptAndRepairControl = new DecryptAndRepairControl(_offlineSourcesBeingAddedToProject);
                    Application.ControllerManager.ThemeController.AddWpfControl(_decryptAndRepairControl, false);
                    _decryptAndRepairControl.DoneDecryptingAndRepair += _decryptAndRepairControl_DoneDecryptingAndRepair;
                    ((AddSourceWizardWindow)_wizardWindow).SetControl(_decryptAndRepairControl);
                    ((AddSourceWizardWindow)_wizardWindow).ShowWizardButtons(AddSourceWizardWindow.WizardButtons.Help | AddSourceWizardWindow.WizardButtons.Cancel);
                    break;

                case State.Finish:
                    // Built from the outcome fields; the Restart button here returns to source
                    // selection.
                    _finishControl = new FinishControl(_decryptAndRepairSuccess, _decryptAndRepairStatusText, _signedOfflineSourceHasBeenAdded);
                    Application.ControllerManager.ThemeController.AddWpfControl(_finishControl, false);
                    ((AddSourceWizardWindow)_wizardWindow).SetControl(_finishControl);
                    ((AddSourceWizardWindow)_wizardWindow).ShowWizardButtons(AddSourceWizardWindow.WizardButtons.Help | AddSourceWizardWindow.WizardButtons.Restart | AddSourceWizardWindow.WizardButtons.Close);
                    break;
            }
        }

        private void LoadWizardStates()
        {
            AddDatabaseDialogState addDatabaseDialogState = Application.ControllerManager.ApplicationController.StateManager.GetState(StateTypes.AddDatabaseDialogState) as AddDatabaseDialogState;
            if (addDatabaseDialogState != null)
            {
                // A coordinate of -1 or a dimension of zero marks a value that was never saved, so
                // the window keeps its default placement for it.
                if (addDatabaseDialogState.WizardLocation.X != -1.0 && addDatabaseDialogState.WizardLocation.Y != -1.0)
                {
                    _wizardWindow.Left = addDatabaseDialogState.WizardLocation.X;
                    _wizardWindow.Top = addDatabaseDialogState.WizardLocation.Y;
                }
                if (addDatabaseDialogState.WizardSize.Height != 0.0 && addDatabaseDialogState.WizardSize.Width != 0.0)
                {
                    // The cast to int drops the fraction, so a saved width of 640.7 becomes 640.
                    _wizardWindow.Width = (int)addDatabaseDialogState.WizardSize.Width;
                    _wizardWindow.Height = (int)addDatabaseDialogState.WizardSize.Height;
                }
            }
        }

        /// <summary>
        /// Runs from Closing and does nothing if no state object exists.
        /// </summary>
        private void SaveWizardStates()
        {
            IStateManager stateManager = Application.ControllerManager.ApplicationController.StateManager;
            AddDatabaseDialogState addDatabaseDialogState = stateManager.GetState(StateTypes.AddDatabaseDialogState) as AddDatabaseDialogState;
            if (addDatabaseDialogState == null)
                return;

            Point wizardLocation = new Point(_wizardWindow.Left, _wizardWindow.Top);
            Size wizardSize = new Size(_wizardWindow.Width, _wizardWindow.Height);
            // Writes only when the placement differs from the one in effect after loading.
            if (_originalWizardLocation != wizardLocation || _originalWizardSize != wizardSize)
            {
                addDatabaseDialogState.WizardLocation = wizardLocation;
                addDatabaseDialogState.WizardSize = wizardSize;
                stateManager.SetState(addDatabaseDialogState);
            }
        }

        #endregion
    }
}
