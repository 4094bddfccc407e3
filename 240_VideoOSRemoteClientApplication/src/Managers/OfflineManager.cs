/*
 * Runs the offline side of the client, where a project file on disk stands in for a live server.
 * Login loads and checks the project, starts an offline server session, reads its configuration
 * and hands control to an OfflineLoginManager. That manager's ProceedLogin callback builds the
 * SystemInformation and reports it through LoginCompleted. New, Open, Save and Save As prompt
 * about unsaved work, then restart the session through LogoutRestartEvent. Workroom events drive a
 * one-time calculation of the recorded time span for the time navigation control. Device add,
 * remove and rename calls edit the shared server configuration and post a configuration-changed
 * message; they rely on the ServerId and RecorderId captured at login.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.CallbackMechanism;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using static VideoOS.RemoteClient.Application.Controllers.ServiceChannelController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.Managers.MainWindowManager;
using VideoOS.RemoteClient.Application.Managers.Offline;
using VideoOS.RemoteClient.Application.Managers.Offline.Resources;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.UI.Comments;
using VideoOS.RemoteClient.Application.UI.Offline;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.UI.Common;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using ChangeType = VideoOS.Platform.Messaging.ChangeType;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;

namespace VideoOS.RemoteClient.Application.Managers
{
  using Configuration = global::VideoOS.Platform.Configuration;

  /// <summary>
  /// Owns the offline project workflow and offline device editing; it wraps the application's
  /// FileManagerOffline and keeps per-session state that ties the login steps and the workroom
  /// event handlers together.
  /// </summary>
  public class OfflineManager
  {
    /// <summary>
    /// Shared by every instance; set from the offline configuration during Login and then stamped
    /// onto every device, source and mapping added later, so those add calls need a completed Login
    /// first.
    /// </summary>
    private static Guid ServerId = Guid.Empty;
    /// <summary>
    /// Taken from the first recorder of the offline configuration in Login; every offline device
    /// and source created here is attached to it.
    /// </summary>
    private static Guid RecorderId = Guid.Empty;
    private IControllerManager _controllerManager;
    /// <summary>
    /// Null when the application's file manager is not the offline kind; most public entry points
    /// check for null and then do nothing.
    /// </summary>
    private FileManagerOffline _fileManagerOffline;
    /// <summary>
    /// True only while New or Open raises LogoutRestartEvent, so a SaveBeforeLogout call made while
    /// that event is handled returns true at once. The user has already answered the save prompt by
    /// then.
    /// </summary>
    private bool _ignoreSaveBeforeLogoutCall;
    private IServerConfiguration _serverConfiguration;
    /// <summary>
    /// The first view whose time span was pushed to the time navigation control; null means no
    /// update has happened yet in this session.
    /// </summary>
    private Data.Configuration.View _initialView;
    /// <summary>
    /// Set once a second qualifying workspace or view event arrives after the first update; from
    /// then on the time navigation is left as it is until New or Open resets it.
    /// </summary>
    private bool _timeNavigationUpdateComplete;
    private FrontPageModel _frontPageModel;
    /// <summary>
    /// Kept so ProceedLogin, which runs later as an event callback, can report the same first-login
    /// flag in LoginCompleted.
    /// </summary>
    private bool _firstLogin;

    /// <summary> The login settings </summary> 
    private LoginSettings _loginSettings;

    /// <summary>
    /// Raised by New and Open to restart the session; the argument carries the project file name,
    /// which is empty after New and the chosen file after Open.
    /// </summary>
    internal event EventHandler<OfflineRestartEventArgs> LogoutRestartEvent;

    protected virtual void FireLogoutRestartEvent()
    {
      EventHandler<OfflineRestartEventArgs> handler = LogoutRestartEvent;
      if (handler != null)
      {
        handler(this, new OfflineRestartEventArgs(_fileManagerOffline.ProjectFileName));
      }
    }

    /// <summary>
    /// Raised before unsaved changes are checked and before a save as, so subscribers can push
    /// their pending state into the project first.
    /// </summary>
    internal event EventHandler PreProjectSaveEvent;

    protected virtual void FirePreProjectSaveEvent()
    {
      EventHandler handler = PreProjectSaveEvent;
      if (handler != null)
      {
        handler(this, new EventArgs());
      }
    }

    internal event EventHandler LoadOfflineDefaults;

    protected virtual void FireLoadOfflineDefaults()
    {
      EventHandler handler = LoadOfflineDefaults;
      if (handler != null)
      {
        handler(this, new EventArgs());
      }
    }

    /// <summary>
    /// Raised by RemoveDevice after the device has been removed from the configuration and before
    /// affected views are reloaded.
    /// </summary>
    internal event EventHandler<DeviceEventArgs> DeviceRemoved;

    /// <summary>
    /// Carries the span MaxTime minus MinTime computed by UpdateTimeNavigation.
    /// </summary>
    internal event EventHandler<OfflineSpanEventArgs> OfflineSpanChanged;
    /// <summary>
    /// Raised once per Login attempt on every path that ends it, whether it fails, is aborted or
    /// succeeds; only the success path in ProceedLogin sets SystemInformation.
    /// </summary>
    internal event EventHandler<LoginCompletedEventArgs> LoginCompleted;

    /// <summary>
    /// Starts true and becomes false after a successful save; ProjectLoaded sets it to true again
    /// whenever the loaded project has no file name.
    /// </summary>
    public bool IsUnsavedProject { get; private set; } = true;

    /// <summary>
    /// Subscribes for the whole lifetime of this object: project load notices from the file
    /// manager, and creation or destruction of main UI window managers, whose workroom events feed
    /// the time navigation logic.
    /// </summary>
    internal OfflineManager(IControllerManager controllerManager, FrontPageModel frontPageModel)
    {
      _controllerManager = controllerManager;
      _frontPageModel = frontPageModel;
      _fileManagerOffline = _controllerManager.ApplicationController.FileManager as FileManagerOffline;// this would never change since this class is a singleton
      if (_fileManagerOffline != null)
      {
        _fileManagerOffline.ProjectLoaded += FileManagerOffline_ProjectLoaded;// this would never change since it is a singleton   
      }

      _controllerManager.MultiWindowController.MainUIWindowManagerCreatedEvent += MultiWindowController_MainUIWindowManagerCreatedEvent;
      _controllerManager.MultiWindowController.MainUIWindowManagerDestroyedEvent += MultiWindowController_MainUIWindowManagerDestroyedEvent;
    }

    /// <summary>
    /// Display name for the project: the Untitled string when no file is set, otherwise the file
    /// name without folder or extension, so a file named Case1 with any extension in any folder
    /// shows as Case1; empty when there is no offline file manager.
    /// </summary>
    internal string ProjectFileName
    {
      get
      {
        string displayName = string.Empty;
        if (_fileManagerOffline != null)
        {
          if (_fileManagerOffline.ProjectFileName == string.Empty)
          {
            displayName = Strings.OfflineProjectFileNameUntitled;
          }
          else
          {
            displayName = Path.GetFileNameWithoutExtension(_fileManagerOffline.ProjectFileName);
          }
        }

        return displayName;
      }
    }

    /// <summary>
    /// True when the file manager holds a non-blank project file name; the ProjectLoaded handler
    /// uses it to set IsUnsavedProject.
    /// </summary>
    public bool IsProjectFileLoaded => !string.IsNullOrWhiteSpace(_fileManagerOffline.ProjectFileName);

    public string DataDirectory
    {
      get
      {
        string dataDirectory = string.Empty;
        if (_fileManagerOffline != null)
        {
          dataDirectory = _fileManagerOffline.DataDirectory;
        }

        return dataDirectory;
      }
    }

    /// <summary>
    /// ProjectProtected makes EditProjectPassword offer a password change; any other level offers
    /// password creation.
    /// </summary>
    internal ProtectionLevel ProjectFileProtectionLevel => _fileManagerOffline.ProjectFileProtectionLevel;

    internal string ProjectPassword
    {
      set => _fileManagerOffline.ProjectPassword = value;
    }

    /// <summary>
    /// Earliest begin time found by the last UpdateTimeNavigation run, in the same time base as the
    /// table time slices.
    /// </summary>
    public DateTime MinTime { get; private set; }

    public DateTime MaxTime { get; private set; }

    /// <summary>
    /// Returns null when there is no offline file manager; SetExportProperty likewise does nothing
    /// in that case.
    /// </summary>
    public ExportProperty GetExportProperty(Guid id)
    {
      if (_fileManagerOffline != null)
      {
        return _fileManagerOffline.GetExportProperty(id);
      }

      return null;
    }

    public void SetExportProperty(Guid id, ExportProperty exportProperty)
    {
      if (_fileManagerOffline != null)
      {
        _fileManagerOffline.SetExportProperty(id, exportProperty);
      }
    }

    /// <summary>
    /// Runs the offline login up to the password step and blocks the calling thread on the async
    /// server calls. On tamper, refused validation or duplicate items it shows a message, raises
    /// LoginCompleted without SystemInformation and returns; other failures are thrown to the
    /// caller.
    /// </summary>
    internal void Login(bool firstLogin, CancellationToken cancellationToken)
    {
      _firstLogin = firstLogin;
      // On a first login the project is not loaded here; on any later login the file manager's
      // current project file is loaded before the checks below.
      if (!firstLogin)
      {
        if (_fileManagerOffline != null)
        {
          try
          {
            _fileManagerOffline.LoadProject();
          }
          catch (Exception e)
          {
            // Every load failure except the OfflineFipsAlgorithmException type shows the generic
            // project error box; in both cases the load is then retried.
            if (!(e is OfflineFipsAlgorithmException))
            {
              WpfMessageBox.Show(null, resources.Strings.ProjectFileError, resources.Strings.ProjectFileErrorTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
            }

            // Clears the file name and loads again, so the session continues with an untitled
            // project instead of failing.
            _fileManagerOffline.ProjectFileName = string.Empty;
            _fileManagerOffline.LoadProject();
          }
        }
      }

      // A tampered project ends the login at once, with no option to continue.
      if (_fileManagerOffline.IsProjectTampered)
      {
        var msg = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}",
          Strings.LoadProjectTampered, Environment.NewLine, Strings.LoadProjectTamperedLine2);
        WpfMessageBox.Show(null, msg, Strings.LoadProjectTamperedTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
        FireLoginCompleted(new LoginCompletedEventArgs { FirstLogin = firstLogin });
        return;
      }
      else if (!_fileManagerOffline.IsProjectTamperingValidationPossible)
      {
        // When tampering cannot be checked the user chooses: Yes continues with the login, No ends
        // it the same way the tamper case does.
        var result = WpfMessageBox.Show(null, Strings.LoadProjectTamperingDetectionNotPossibleText,
          Strings.LoadProjectTamperingDetectionNotPossibleTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Warning);
        if (result == WpfMessageBoxResult.No)
        {
          FireLoginCompleted(new LoginCompletedEventArgs { FirstLogin = firstLogin });
          return;
        }
      }

      // A null URI and empty credentials are passed because the offline session has no real server
      // to connect to.
      var connectionUri = (Uri) null;
      var credential = new NetworkCredential();

      try
      {
        // Task.Run with Wait makes the async initialize and login calls synchronous; initialize
        // has to finish before login starts.
        Task.Run(async () =>
        {
          await _controllerManager.ServerCommandController.InitializeAsync(credential, connectionUri, true, new AuthenticationType(), true, string.Empty, cancellationToken);
          await _controllerManager.ServerCommandController.LoginAsync(true, cancellationToken);
        }).Wait();
      }
      catch (AggregateException e)
      {
        // Rethrows the first inner exception, so callers see the original exception type rather
        // than the AggregateException wrapper that Wait adds.
        throw e.InnerException;
      }

      // Fixed settings for the offline user; the same object is reused in ProceedLogin when
      // building SystemInformation.
      _loginSettings = new LoginSettings(ServerTypes.Offline, null, null, "OfflineUser", "", AuthenticationType.Offline, null);

      var task = Task.Run(async () => { return await _controllerManager.ServerCommandController.GetConfigurationsAsync(_loginSettings, Controllers.ApplicationController.FetchType.OnlyServer, cancellationToken); }, cancellationToken);

      ServerConfiguration serverConfiguration = null;
      try
      {
        // An error inside GetConfigurationsAsync reaches this point wrapped in an
        // AggregateException through Result. An IdenticalItemException is caught on its own, so it
        // has to come from the ServerConfiguration constructor, which runs outside the task.
        serverConfiguration = new ServerConfiguration(task.Result);
      }
      catch (AggregateException e)
      {
        throw e.InnerException;
      }
      catch (IdenticalItemException)
      {
        // Duplicate items in the project configuration end the login with an error box that tells
        // the user to close the application.
        WpfMessageBox.Show(null, resources.Strings.ProjectFileErrorCloseApp, resources.Strings.ProjectFileErrorTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
        FireLoginCompleted(new LoginCompletedEventArgs { FirstLogin = firstLogin });
        return;
      }

      // Gives the server command controller the parsed configuration for its lookups before
      // anything else reads from it.
      _controllerManager.ServerCommandController.SetLookupConfiguration(serverConfiguration);

      ServerId = serverConfiguration.RawProxy.ServerId;
      // Indexing throws if the offline configuration has no recorder.
      RecorderId = serverConfiguration.Recorders[0].RecorderId;

      // Clears temporary source folders that are no longer in use before the new session starts.
      SourceFilesHandler.RemoveUnusedTemopraryDirectories();

      // Compares the language stored in the settings file with the language the UI is running in;
      // a notice appears only when the stored one is non-empty and different.
      var projectInterfaceLanguage = CultureInfo.GetCultureInfo(ApplicationSettings.SettingsFileLanguage).Name;
      var currentInterfaceLanguage = LanguageControl.SelectedLanguage.Name;
      if (projectInterfaceLanguage != string.Empty && projectInterfaceLanguage != currentInterfaceLanguage)
      {
        // Show message that the user is loading an offline project file which contains a different language
        // than is in the current settings.
        WpfMessageBox.Show(null, string.Format(CultureInfo.CurrentCulture, Strings.LoadProjectWithDifferentLanguage, projectInterfaceLanguage, currentInterfaceLanguage),
          Strings.LoadProjectWithDifferentLanguageTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Information);
      }

      // Stored only now, after every early return, so the later steps of this login and the device
      // lookups use the configuration that was actually accepted.
      _serverConfiguration = serverConfiguration;

      // Show password guard and "continue" button on frontpage
      OfflineLoginManager loginManager = new OfflineLoginManager(_controllerManager, serverConfiguration, _frontPageModel);
      // The handler removes itself on the first ProceedLogin, so each OfflineLoginManager drives
      // exactly one continuation of this login.
      loginManager.ProceedLogin += loginManager_ProceedLogin;
      loginManager.Login();
    }

    /// <summary>
    /// Callback from the OfflineLoginManager made in Login; it detaches, then continues or ends the
    /// login according to the reported result.
    /// </summary>
    void loginManager_ProceedLogin(object sender, ProceedLoginEventArgs e)
    {
      OfflineLoginManager loginManager = sender as OfflineLoginManager;
      if (loginManager != null)
      {
        loginManager.ProceedLogin -= loginManager_ProceedLogin;
      }

      ProceedLogin(e.LoginSucceeded);
    }

    private void ProceedLogin(bool loginSuceeded)
    {
      if (loginSuceeded == false) //Tried to open the same project while process is running.
      {
        FireLoginCompleted(new LoginCompletedEventArgs { FirstLogin = _firstLogin });
        return;
      }

      // Refreshes the file manager's system information cache before the user data below is read
      // through the server command controller.
      _fileManagerOffline.UpdateSystemInformationCache();

      // Builds SystemInformation on a worker thread from the stored configuration and login
      // settings, plus user options, state data, view layouts, view groups and video walls read
      // through the server command controller.
      var systemInformationTask = Task.Run(async () =>
      {
        var systemInformation = new SystemInformation(_serverConfiguration, _loginSettings);
        (systemInformation.OptionUserDataTo2020R3, systemInformation.OptionUserDataFrom2021R1) = await OptionManager.GetUserOptionsAsync(_controllerManager, CancellationToken.None);
        systemInformation.StateUserData = await _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(StateManager.StateSettingsId, CancellationToken.None, false);
        systemInformation.ViewLayoutData = _controllerManager.ServerCommandController.GetViewLayouts(false);
        systemInformation.ViewGroups = await ViewGroupManager.LoadDataAsync(_controllerManager.ServerCommandController, true, CancellationToken.None);
        systemInformation.SmartWalls = await _controllerManager.ServerCommandController.GetVideoWallsAsync(false, CancellationToken.None);
        systemInformation.ServiceChannelController = _controllerManager.ServiceChannelController;
        return systemInformation;
      });

      // Result blocks until every read above has finished, so LoginCompleted always carries a
      // fully populated SystemInformation.
      FireLoginCompleted(new LoginCompletedEventArgs { SystemInformation = systemInformationTask.Result, FirstLogin = _firstLogin });
    }

    /// <summary>
    /// Logging out only removes all temporary source directories; the project is not saved here,
    /// which SaveBeforeLogout handles.
    /// </summary>
    internal void Logout()
    {
      DeleteTemporarySources();
    }

    internal void MarkProjectUnchanged()
    {
      _fileManagerOffline.MarkProjectFileUnchanged();
    }

    /// <summary>
    /// Starts an untitled project after handling unsaved work: Cancel, or a Yes whose save does not
    /// finish, leaves the current project open.
    /// </summary>
    internal void NewProject()
    {
      if (_fileManagerOffline == null)
      {
        return;
      }

      // HasUnsavedChanges also persists window state and raises PreProjectSaveEvent before it
      // answers.
      if (HasUnsavedChanges())
      {
        WpfMessageBoxResult msgBoxResult = WpfMessageBox.Show(null, Strings.SaveUnsavedDataToProjectFileBeforeNewConfirmationBoxText,
          Strings.SaveUnsavedDataToProjectFileBeforeNewConfirmationBoxTitle, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Question);
        if (msgBoxResult == WpfMessageBoxResult.Cancel)
        {
          // Do not create new project
          return;
        }
        else if (msgBoxResult == WpfMessageBoxResult.Yes)
        {
          // Save project before starting a new project
          if (!SaveProjectInternal(false))
          {
            // Do not create new project
            return;
          }
        }
      }

      // Resets the password, the file name and the time navigation state so the restarted session
      // behaves like a fresh start.
      ProjectPassword = string.Empty;
      _fileManagerOffline.ProjectFileName = string.Empty;
      _initialView = null;
      _timeNavigationUpdateComplete = false;
      // Raising the restart event inside this flag pair keeps SaveBeforeLogout from asking about
      // unsaved changes a second time.
      _ignoreSaveBeforeLogoutCall = true;
      FireLogoutRestartEvent();
      _ignoreSaveBeforeLogoutCall = false;
    }

    /// <summary>
    /// Same unsaved-changes handling as NewProject, then asks for a file; cancelling the file
    /// dialog leaves the current project and state untouched.
    /// </summary>
    internal void OpenProject()
    {
      if (_fileManagerOffline == null)
      {
        return;
      }

      if (HasUnsavedChanges())
      {
        WpfMessageBoxResult msgBoxResult = WpfMessageBox.Show(null, Strings.SaveUnsavedDataToProjectFileBeforeOpenConfirmationBoxText,
          Strings.SaveUnsavedDataToProjectFileBeforeOpenConfirmationBoxTitle, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Question);
        if (msgBoxResult == WpfMessageBoxResult.Cancel)
        {
          // Do not open a new project
          return;
        }
        else if (msgBoxResult == WpfMessageBoxResult.Yes)
        {
          // Save project before opening a new project
          if (!SaveProjectInternal(false))
          {
            // Do not open a new project
            return;
          }
        }
      }

      var projectFileOpen = new ProjectFileOpen();
      if (!projectFileOpen.GetFileName(out var fileName))
      {
        return;
      }

      // State is reset only after a file was chosen, then the session restarts on the new file
      // through LogoutRestartEvent.
      _initialView = null;
      _timeNavigationUpdateComplete = false;
      _fileManagerOffline.ProjectFileName = fileName;
      _ignoreSaveBeforeLogoutCall = true;
      FireLogoutRestartEvent();
      _ignoreSaveBeforeLogoutCall = false;
    }

    /// <summary>
    /// Returns true when logout may go on and false when it must stop.
    /// </summary>
    internal bool SaveBeforeLogout()
    {
      if (_ignoreSaveBeforeLogoutCall)
      {
        return true;
      }

      // Cancel, or a save that does not complete, stops the logout. No discards the changes and returns true.
      if (HasUnsavedChanges())
      {
        WpfMessageBoxResult msgBoxResult = WpfMessageBox.Show(null, Strings.SaveUnsavedDataToProjectFileBeforeCloseConfirmationBoxText,
          Strings.SaveUnsavedDataToProjectFileBeforeCloseConfirmationBoxTitle, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Warning);
        if (msgBoxResult == WpfMessageBoxResult.Cancel)
        {
          // Do not close and logout
          return false;
        }
        else if (msgBoxResult == WpfMessageBoxResult.Yes)
        {
          return SaveProjectInternal(false);
        }
      }

      return true;
    }

    /// <summary>
    /// An untitled project always goes through the save-as path; a named project is written only
    /// when it has major unsaved changes, otherwise nothing happens.
    /// </summary>
    internal void SaveProject()
    {
      if (_fileManagerOffline == null)
      {
        return;
      }

      if (_fileManagerOffline.ProjectFileName == string.Empty)
      {
        SaveProjectInternal(true);
      }
      else
      {
        if (HasUnsavedChanges())
        {
          SaveProjectInternal(false);
        }
      }
    }

    /// <summary>
    /// Always asks for a new file name, even when nothing changed.
    /// </summary>
    internal void SaveAsProject()
    {
      if (_fileManagerOffline == null)
      {
        return;
      }

      // The return value is not used; the call is made for its side effects, the window state save
      // and PreProjectSaveEvent, so the project holds current state before it is written.
      HasUnsavedChanges();
      SaveProjectInternal(true);
    }

    /// <summary>
    /// Collects the project comment first, then one entry per offline source with a non-blank
    /// comment, named by that source's devices; the read-only dialog opens only when at least one
    /// entry exists.
    /// </summary>
    internal void ShowCommentsDialog()
    {
      var commentViewModels = new List<CommentViewModel>();

      var offlineFileManager = _controllerManager.ApplicationController.FileManager as FileManagerOffline;

      if (!string.IsNullOrWhiteSpace(offlineFileManager.ProjectComment))
      {
        CommentData commentData = CommentData.CreateProjectComment(Strings.ProjectCommentDisplayTitle, offlineFileManager.ProjectComment);
        commentViewModels.Add(new CommentViewModel(commentData));
      }

      var serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
      // Sources whose comment is null, empty or whitespace are skipped.
      var sourcesWithComments = serverConfiguration.AllOfflineSources.Where((source) => { return !string.IsNullOrWhiteSpace(source.DeviceComment); });
      foreach (var source in sourcesWithComments)
      {
        var devices = _controllerManager.ApplicationController.OfflineManager.GetOfflineDeviceNames(source.SourceId);
        var commentData = new CommentData { DisplayName = devices, Text = source.DeviceComment };
        commentViewModels.Add(new CommentViewModel(commentData));
      }

      if (commentViewModels.Count > 0)
      {
        var viewModel = new CommentsWindowViewModel(commentViewModels) { IsReadOnly = true };
        var dialogController = NotRecommendedIoCUtils.ResolveDependency<IDialogController>(true);
        dialogController.ShowDialog(viewModel, dialogController.GetWindowContextFromMainWindow());
      }
    }

    /// <summary>
    /// Finds the earliest and latest recorded time over every offline device shown in the selected
    /// view of this workroom and all linked child workrooms, stores them in MinTime and MaxTime,
    /// raises OfflineSpanChanged and moves browse time to the earliest point.
    /// </summary>
    private void UpdateTimeNavigation(IWorkroom workroom)
    {
      if (workroom.ViewSelector.SelectedView != null)
      {
        if (_controllerManager.ApplicationController.IsOffline)
        {
          // Starting values chosen so any real time slice replaces them; if no table or archive is
          // non-empty, MinTime stays the current UTC time, MaxTime stays DateTime.MinValue and the
          // reported span is negative.
          DateTime minTime = DateTime.UtcNow;
          DateTime maxTime = DateTime.MinValue;

          // The selected view comes first, followed by the views of all linked child workrooms at
          // any depth.
          var allViews = new List<Data.Configuration.View>() { workroom.ViewSelector.SelectedView };

          // Add all linked workroom views
          allViews.AddRange(FindAllLinkedWorkroomsViews(workroom));

          foreach (var view in allViews)
          {
            foreach (var viewItem in view.ViewItems)
            {
              OfflineSourceInfo offlineSource = null;
              IOfflineDevice device = null;

              // Camera, audio and platform view items are mapped to their devices; any other kind
              // of item, or a device that is not an offline device, adds nothing.
              var cameraViewItem = viewItem as CameraViewItem;
              if (cameraViewItem != null)
              {
                device = _serverConfiguration.GetDevice(cameraViewItem.CameraId) as IOfflineDevice;
              }
              else
              {
                var audioViewItem = viewItem as AudioViewItem;
                if (audioViewItem != null)
                {
                  device = _serverConfiguration.GetDevice(audioViewItem.DeviceId) as IOfflineDevice;
                }
                else
                {
                  var platformViewItem = viewItem as PlatformViewItem;
                  if (platformViewItem != null)
                  {
                    device = _serverConfiguration.GetDevice(platformViewItem.EmbeddedCameraId) as IOfflineDevice;
                  }
                }
              }

              // Only sources marked ready are opened; each named table in the bank adds its time
              // slice when the table is non-empty.
              if (device != null)
              {
                offlineSource = _serverConfiguration.GetOfflineSource(device.SourceId);
                if (offlineSource != null && offlineSource.SourceIsReady)
                {
                  // The bank is disposed after its tables and archives are read, once for each
                  // device that resolves to a ready source.
                  using (BankInfo bank = new BankInfo(offlineSource.BankPath))
                  {
                    foreach (var tableName in offlineSource.TableNames)
                    {
                      var table = bank.FindTable(tableName);
                      if (table != null)
                      {
                        // Example: a table from 10:00 to 11:00 and an included archive from 08:00
                        // to 09:00 give MinTime 08:00 and MaxTime 11:00, a span of three hours.
                        if (!table.IsEmpty)
                        {
                          if (table.TimeSlice.BeginTime < minTime)
                          {
                            minTime = table.TimeSlice.BeginTime;
                          }
                        }

                        if (!table.IsEmpty)
                        {
                          if (table.TimeSlice.EndTime > maxTime)
                          {
                            maxTime = table.TimeSlice.EndTime;
                          }
                        }

                        // Archives count only when the source includes archives and the bank maps
                        // this table to archive entries.
                        if (bank.ArchiveMap.ContainsKey(table) && offlineSource.IncludeArchives)
                        {
                          foreach (var archive in bank.ArchiveMap[table])
                          {
                            if (!archive.IsEmpty)
                            {
                              if (archive.TimeSlice.BeginTime < minTime)
                              {
                                minTime = archive.TimeSlice.BeginTime;
                              }
                            }

                            if (!archive.IsEmpty)
                            {
                              if (archive.TimeSlice.EndTime > maxTime)
                              {
                                maxTime = archive.TimeSlice.EndTime;
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }

          // Written back only in offline mode with a selected view; otherwise both properties keep
          // their last values.
          MinTime = minTime;
          MaxTime = maxTime;

          OfflineSpanChanged?.Invoke(this, new OfflineSpanEventArgs(maxTime - minTime));

          // Moves the browse position to the start of the found span.
          workroom.BrowseController.SetBrowseTime(minTime, true, true);
        }
      }
    }

    internal bool IsProjectPasswordValid(string password)
    {
      return _fileManagerOffline.IsProjectPasswordValid(password);
    }

    internal void DecryptSourcePasswords(string password)
    {
      _fileManagerOffline.DecryptSourcePasswords(password);
    }

    /// <summary>
    /// Opens the password dialog in change mode for a project-protected file and in create mode for
    /// every other protection level; the password is applied only when the dialog returns true with
    /// a non-null new password.
    /// </summary>
    internal void EditProjectPassword()
    {
      ProjectPasswordEdit.ProjectPasswordMode projectPasswordMode;
      if (ProjectFileProtectionLevel == ProtectionLevel.ProjectProtected)
      {
        projectPasswordMode = ProjectPasswordEdit.ProjectPasswordMode.ChangePassword;
      }
      else
      {
        projectPasswordMode = ProjectPasswordEdit.ProjectPasswordMode.CreatePassword;
      }

      ProjectPasswordEdit projectPasswordEdit = new ProjectPasswordEdit(projectPasswordMode, this);
      // Lets the WPF dialog receive keyboard input when it is shown from a Windows Forms message
      // loop.
      ElementHost.EnableModelessKeyboardInterop(projectPasswordEdit);
      projectPasswordEdit.ShowDialog();
      if (projectPasswordEdit.DialogResult != null)
      {
        if (projectPasswordEdit.DialogResult.Value)
        {
          if (projectPasswordEdit.NewProjectPassword != null)
          {
            ProjectPassword = projectPasswordEdit.NewProjectPassword;
          }
        }
      }
    }

    /// <summary>
    /// Joins the names of all offline devices on the source with a comma and space, for example a
    /// camera and a microphone give "Cam A, Mic A". With no named devices it falls back to the
    /// first source path, and then to an empty string.
    /// </summary>
    internal string GetOfflineDeviceNames(Guid sourceId)
    {
      var offlineDevices = GetOfflineDevices(sourceId, _serverConfiguration);
      var deviceNames = "";
      foreach (var offlineDevice in offlineDevices)
      {
        if (!string.IsNullOrWhiteSpace(deviceNames))
        {
          deviceNames += ", ";
        }

        deviceNames += offlineDevice.Name;
      }

      if (string.IsNullOrWhiteSpace(deviceNames))
      {
        var offlineSource = _serverConfiguration.GetOfflineSource(sourceId);
        if (offlineSource != null && offlineSource.SourcePaths != null && offlineSource.SourcePaths.Length > 0)
        {
          return offlineSource.SourcePaths[0];
        }
      }

      return deviceNames;
    }

    /// <summary>
    /// Gathers devices from cameras, microphones, speakers and metadata devices, in that order,
    /// into one list whose order sets the order of the joined names.
    /// </summary>
    private static List<Device> GetOfflineDevices(Guid sourceId, IServerConfiguration serverConfig)
    {
      var devices = new List<Device>();
      GetOfflineDevices(sourceId, devices, serverConfig.AllCameras);
      GetOfflineDevices(sourceId, devices, serverConfig.AllMicrophones);
      GetOfflineDevices(sourceId, devices, serverConfig.AllSpeakers);
      GetOfflineDevices(sourceId, devices, serverConfig.AllMetadataDevices);
      return devices;
    }

    /// <summary>
    /// Adds each item of the collection that is an offline device tied to the given source; despite
    /// the parameter name, it is called for every device kind.
    /// </summary>
    private static void GetOfflineDevices(Guid sourceId, List<Device> devices, System.Collections.ICollection cameras)
    {
      foreach (Device device in cameras)
      {
        var offlineDevice = device as IOfflineDevice;
        if (offlineDevice != null)
        {
          if (offlineDevice.SourceId.Equals(sourceId))
          {
            devices.Add(device);
          }
        }
      }
    }

    /// <summary>
    /// Maps the protected source ids from the file manager to source entries; ids missing from the
    /// configuration are left out.
    /// </summary>
    internal List<OfflineSourceInfo> GetPasswordProtectedSources()
    {
      var passwordProtectedSources = new List<OfflineSourceInfo>();
      var passwordProtectedSourceIds = _fileManagerOffline.GetPasswordProtectedSources();
      foreach (var sourceId in passwordProtectedSourceIds)
      {
        OfflineSourceInfo offlineSourceInfo = _serverConfiguration.GetOfflineSource(sourceId);
        if (offlineSourceInfo != null)
        {
          passwordProtectedSources.Add(offlineSourceInfo);
        }
      }

      return passwordProtectedSources;
    }

    /// <summary>
    /// Has side effects before it answers: it saves the main window state and raises
    /// PreProjectSaveEvent, so subscribers can mark changes that the check then sees.
    /// </summary>
    private bool HasUnsavedChanges()
    {
      Application.MainWindowManager.PersistWindowState.Save(); // Save any changes to main window
      FirePreProjectSaveEvent();
      var result = false;

      if (_fileManagerOffline != null)
      {
        // Only major unsaved changes count; without an offline file manager the answer is false.
        result = _fileManagerOffline.MajorUnsavedChanges;
      }

      return result;
    }

    /// <summary>
    /// Writes the project and returns true only when the file was written. With newProjectFileName,
    /// or when the project is untitled, it first confirms the save as and asks for a file;
    /// declining any prompt returns false.
    /// </summary>
    private bool SaveProjectInternal(bool newProjectFileName)
    {
      if (_fileManagerOffline == null)
      {
        return false;
      }

      // An untitled project cannot be saved in place, so the save-as path is forced.
      if (_fileManagerOffline.ProjectFileName == string.Empty)
      {
        newProjectFileName = true;
      }

      if (newProjectFileName)
      {
        WpfMessageBoxResult msgBoxResult = WpfMessageBox.Show(null, Strings.SaveAsNotification,
          Strings.SaveAsNotificationTitle, WpfMessageBoxButton.YesNoCancel, WpfMessageBoxImage.Warning);
        // Any answer other than Yes, No included, cancels the save.
        if (msgBoxResult != WpfMessageBoxResult.Yes)
        {
          return false;
        }

        var projectFileSaveAs = new ProjectFileSaveAs();
        if (!projectFileSaveAs.GetFileName(out var fileName))
        {
          return false;
        }

        // Declining to overwrite starts the whole save-as sequence again, so the loop ends only
        // when the user picks a file, agrees to overwrite, or cancels a prompt.
        if (File.Exists(fileName))
        {
          if (!ConfirmOverwriting())
          {
            // recursion: continue until the user gets a choice to cancel
            return SaveProjectInternal(newProjectFileName);
          }
        }

        // The new name is set before window state is saved and PreProjectSaveEvent is raised
        // again, so subscribers see the new file name.
        _fileManagerOffline.ProjectFileName = fileName;
        // Save any changes to main window
        _controllerManager.MultiWindowController.MainUIWindowManager.PersistWindowState.Save();
        FirePreProjectSaveEvent();
      }

      // IsUnsavedProject turns false only after SaveProject returns without throwing.
      try
      {
        _fileManagerOffline.SaveProject();
        IsUnsavedProject = false;
      }
      catch (UnauthorizedAccessException)
      {
        // An access denial on the chosen location restarts the save-as sequence so the user can
        // pick another file.
        return SaveProjectInternal(true);
      }
      catch (Exception e)
      {
        var log = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        if (log != null)
        {
          var exceptionMessage = e.Message;
          // Chains every inner message after the outer one, for example "A --> B --> C", so the
          // log holds the full cause; the user only sees the generic save error.
          for (Exception innerException = e.InnerException; innerException != null; innerException = innerException.InnerException)
          {
            exceptionMessage = exceptionMessage + " --> " + innerException.Message;
          }

          log.LogError("OfflineManager:SaveProjectInternal(...) throws an exception with message: {Message}", exceptionMessage);
        }

        WpfMessageBox.Show(null, Strings.SaveErrorMessage, Strings.SaveErrorTitle, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
        return false;
      }

      return true;
    }

    private bool ConfirmOverwriting()
    {
      WpfMessageBoxResult msgBoxResult = WpfMessageBox.Show(null, Strings.OverwriteProjectFileConfirmationBoxText,
        Strings.OverwriteProjectFileConfirmationBoxTitle, WpfMessageBoxButton.YesNo, WpfMessageBoxImage.Question);
      if (msgBoxResult == WpfMessageBoxResult.Yes)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Removes the temporary folder of one source when no other device still uses it; every
    /// configured source with the same id and a non-empty temp path has its folder removed.
    /// </summary>
    private void DeleteTemporarySource(Guid sourceId)
    {
      // If the source is still used by another device it is not safe to delete it. It might be used by the other device.
      if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.IsSourceInUse(sourceId))
      {
        // Do not delete
        return;
      }

      foreach (var offlineSource in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllOfflineSources)
      {
        if (offlineSource.SourceId.Equals(sourceId))
        {
          if (!string.IsNullOrEmpty(offlineSource.TempPath))
          {
            SourceFilesHandler.RemoveTemporaryDirectory(offlineSource.TempPath);
          }
        }
      }
    }

    /// <summary>
    /// Removes every temporary source directory, whether or not a device still refers to it.
    /// </summary>
    private void DeleteTemporarySources()
    {
      SourceFilesHandler.RemoveAllTemporaryDirectories();
    }

    /// <summary>
    /// Reads the install path from the local machine registry in the given 32-bit or 64-bit view;
    /// returns an empty string when the key or value is missing.
    /// </summary>
    private string GetInstallationPath(RegistryView regMode)
    {
      string regKey = @"SOFTWARE\VideoOS\SmartClient\Installation";
      string regValueInstallPath = "InstallPath";
      string installPath = "";
      using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regMode))
      {
        using (RegistryKey key = hklm.OpenSubKey(regKey))
        {
          if (key != null)
          {
            object value = key.GetValue(regValueInstallPath);
            if (value != null)
            {
              installPath = value.ToString();
            }
          }
        }
      }

      return installPath;
    }

    /// <summary>
    /// Shared raise point for every Login outcome.
    /// </summary>
    private void FireLoginCompleted(LoginCompletedEventArgs e)
    {
      EventHandler<LoginCompletedEventArgs> handler = LoginCompleted;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Depth-first walk over linked child workrooms, collecting each child's selected view when one
    /// is set, followed by the views of that child's own children.
    /// </summary>
    private IEnumerable<Data.Configuration.View> FindAllLinkedWorkroomsViews(IWorkroom workroom)
    {
      var allWorkroomViews = new List<Data.Configuration.View>();

      // Iterate over workroom children
      foreach (var workroomChild in workroom.LinkedWorkroomChildren)
      {
        if (workroomChild.ViewSelector.SelectedView != null)
        {
          allWorkroomViews.Add(workroomChild.ViewSelector.SelectedView);
        }

        allWorkroomViews.AddRange(FindAllLinkedWorkroomsViews(workroomChild));
      }

      return allWorkroomViews;
    }

    /// <summary>
    /// Follows LinkedWorkroomParent links up to the topmost workroom; a workroom with no parent is
    /// returned as is.
    /// </summary>
    private IWorkroom FindParentWorkroom(IWorkroom childWorkroom)
    {
      if (childWorkroom.LinkedWorkroomParent == null)
      {
        return childWorkroom;
      }

      return FindParentWorkroom(childWorkroom.LinkedWorkroomParent);
    }

    /// <summary>
    /// A project loaded without a file name counts as unsaved; a loaded named file does not.
    /// </summary>
    private void FileManagerOffline_ProjectLoaded(object sender, ProjectLoadedEventArgs e)
    {
      IsUnsavedProject = !IsProjectFileLoaded;
    }

    /// <summary>
    /// Each main UI window manager gets workroom add and remove handlers here, and they are
    /// detached again when that manager is destroyed.
    /// </summary>
    private void MultiWindowController_MainUIWindowManagerCreatedEvent(object sender, MainUIWindowManagerCreatedEventArgs e)
    {
      e.MainWindowManager.WorkroomController.WorkroomAdded += WorkroomController_WorkroomAdded;
      e.MainWindowManager.WorkroomController.WorkroomRemoved += WorkroomController_WorkroomRemoved;
    }

    private void MultiWindowController_MainUIWindowManagerDestroyedEvent(object sender, MainUIWindowManagerDestroyedEventArgs e)
    {
      e.MainWindowManager.WorkroomController.WorkroomAdded -= WorkroomController_WorkroomAdded;
      e.MainWindowManager.WorkroomController.WorkroomRemoved -= WorkroomController_WorkroomRemoved;
    }

    /// <summary>
    /// Only tab workrooms that are the master for the workspace view id are watched; their
    /// workspace state, view selection and linked children changes drive the time navigation
    /// update.
    /// </summary>
    private void WorkroomController_WorkroomAdded(object sender, WorkroomAddedEventArgs e)
    {
      var workroomTab = e.AddedWorkroom as ITabWorkroom;
      if (workroomTab != null)
      {
        if (workroomTab.IsMasterWorkroom(WorkSpaceController.WsViewId))
        {
          // Watch for changes in the WorkSpaceController so that the begin and end times in the
          // TimeNavigation control can be updated
          workroomTab.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
          workroomTab.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
          workroomTab.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
        }
      }
    }

    /// <summary>
    /// Detaches exactly the handlers that WorkroomAdded attached, under the same master-workroom
    /// test.
    /// </summary>
    private void WorkroomController_WorkroomRemoved(object sender, WorkroomRemovedEventArgs e)
    {
      var workroomTab = e.RemovedWorkroom as ITabWorkroom;
      if (workroomTab != null)
      {
        if (workroomTab.IsMasterWorkroom(WorkSpaceController.WsViewId))
        {
          workroomTab.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
          workroomTab.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
          workroomTab.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
        }
      }
    }

    /// <summary>
    /// The first qualifying event, live or playback in normal state with a selected view, computes
    /// the time navigation and records the initial view. The next qualifying event marks the update
    /// complete, after which this handler and the view handler do nothing.
    /// </summary>
    private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
    {
      IWorkroom workroom = ((IWorkSpaceController) sender).Workroom;

      // Only update the TimeNavigation control once with beginning and end time of the selected view
      if (workroom.WorkSpaceController.IsLiveOrPlayback && e.WorkSpaceState == WorkSpaceState.Normal && workroom.ViewSelector.SelectedView != null && !_timeNavigationUpdateComplete)
      {
        if (_initialView == null)
        {
          // Update time navigation
          UpdateTimeNavigation(workroom);
          _initialView = workroom.ViewSelector.SelectedView;
        }
        else
        {
          // Once the tree is updated the first time stop notifying view selection and workroom changes
          // UNLESS the selected view is changed again
          _timeNavigationUpdateComplete = true;
        }
      }
    }

    /// <summary>
    /// Same two-step logic as the workspace handler, but driven by a view change and reading the
    /// view from the event instead of the selector.
    /// </summary>
    private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
    {
      // The sender is the view selector, and its Host is the workroom that owns it.
      IWorkroom workroom = ((IWorkroomViewSelector) sender).Host;

      // Only update the TimeNavigation control once with beginning and end time of the selected view
      if (workroom.WorkSpaceController.IsLiveOrPlayback && workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && e.View != null && !_timeNavigationUpdateComplete)
      {
        if (_initialView == null)
        {
          // Update time navigation
          UpdateTimeNavigation(workroom);
          _initialView = e.View;
        }
        else
        {
          // Once the tree is updated the first time stop notifying view selection and workroom changes
          // UNLESS the selected view is changed again
          _timeNavigationUpdateComplete = true;
        }
      }
    }

    /// <summary>
    /// One-shot handler for a linked child's first view change: it detaches itself, then recomputes
    /// the time navigation for the topmost workroom if that workroom still shows the initial view
    /// and the update is not yet complete.
    /// </summary>
    private void ChildViewSelector_SelectedViewChangedEvent(object sender, SelectedViewChangedEventArgs e)
    {
      IWorkroom childWorkroom = ((IWorkroomViewSelector) sender).Host;
      childWorkroom.ViewSelector.SelectedViewChanged -= ChildViewSelector_SelectedViewChangedEvent;

      // The span is computed from the topmost workroom, which includes views of every linked
      // child.
      var workroom = FindParentWorkroom(childWorkroom);

      if (workroom.WorkSpaceController.IsLiveOrPlayback && workroom.ViewSelector.SelectedView == _initialView && !_timeNavigationUpdateComplete)
      {
        // Update the time navigation control
        UpdateTimeNavigation(workroom);
      }
    }

    /// <summary>
    /// A child added before the update completes gets the one-shot view handler; a removed child
    /// always has it detached, whether it was attached or not.
    /// </summary>
    private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
    {
      if (e.IsAdded)
      {
        // Only catch changes in the viewselector until we've updated the time navigation control
        if (!_timeNavigationUpdateComplete)
        {
          e.ChildWorkroom.ViewSelector.SelectedViewChanged += ChildViewSelector_SelectedViewChangedEvent;
        }
      }
      else
      {
        e.ChildWorkroom.ViewSelector.SelectedViewChanged -= ChildViewSelector_SelectedViewChangedEvent;
      }
    }

    /// <summary>
    /// Creates an offline camera in the first sub-group of the first camera group, with browse,
    /// export, sequence and bookmark rights but no smart search, no PTZ capabilities or presets,
    /// and a new device id, which it returns.
    /// </summary>
    private Guid AddOfflineCameraInfo(string name, Guid sourceId, PanoramicLensInfo panoramicLensInfo)
    {
      var ipix = new IpixInfo();

      // Indexing throws when the configuration has no camera group or the first group has no
      // sub-group.
      var groupId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups[0].CameraGroups[0].GroupId;
      var cameraInfo = new OfflineCameraInfo();
      cameraInfo.BrowsableStream = false;
      cameraInfo.CameraSecurity = new CameraSecurityInfo();
      cameraInfo.CameraSecurity.Browse = true;
      cameraInfo.CameraSecurity.ExportAvi = true;
      cameraInfo.CameraSecurity.ExportDatabase = true;
      cameraInfo.CameraSecurity.ExportJpeg = true;
      cameraInfo.CameraSecurity.GetSequences = true;
      cameraInfo.CameraSecurity.PtzSecurity = new PtzSecurityInfo();
      cameraInfo.CameraSecurity.SmartSearch = false;
      cameraInfo.DeviceId = Guid.NewGuid();
      cameraInfo.IpixSettings = ipix;
      cameraInfo.MaxFPS = 0.0;
      cameraInfo.Name = name;
      var ptzInfo = new PtzInfo();
      ptzInfo.Capabilities = new CapabilityInfo[0];
      ptzInfo.Presets = new PresetInfo[0];
      cameraInfo.PtzSettings = ptzInfo;
      // Uses the RecorderId and ServerId captured at login, so Login must have finished before
      // devices are added.
      cameraInfo.RecorderId = RecorderId;
      cameraInfo.SourceId = sourceId;
      cameraInfo.PanoramicLensSettings = panoramicLensInfo;
      cameraInfo.CameraSecurity.BookmarkView = true;
      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddCamera(cameraInfo, groupId, ServerId);

      return cameraInfo.DeviceId;
    }

    /// <summary>
    /// Creates an offline microphone with browse, sequence and database export rights in the first
    /// microphone sub-group and returns its new id.
    /// </summary>
    private Guid AddOfflineMicrophoneInfo(string name, Guid sourceId)
    {
      var groupId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MicrophoneGroups[0].MicrophoneGroups[0].GroupId;

      OfflineMicrophoneInfo microphoneInfo = new OfflineMicrophoneInfo();
      microphoneInfo.DeviceId = Guid.NewGuid();
      microphoneInfo.MicrophoneSecurity = new MicrophoneSecurityInfo();
      microphoneInfo.MicrophoneSecurity.Browse = true;
      microphoneInfo.MicrophoneSecurity.GetSequences = true;
      microphoneInfo.MicrophoneSecurity.ExportDatabase = true;
      microphoneInfo.Name = name;
      microphoneInfo.SourceId = sourceId;
      microphoneInfo.RecorderId = RecorderId;

      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddMichrophone(microphoneInfo, groupId, ServerId);

      return microphoneInfo.DeviceId;
    }

    /// <summary>
    /// Creates an offline speaker with browse, sequence and database export rights in the first
    /// speaker sub-group and returns its new id.
    /// </summary>
    private Guid AddOfflineSpeakerInfo(string name, Guid sourceId)
    {
      var groupId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.SpeakerGroups[0].SpeakerGroups[0].GroupId;

      var offlineSpeakerInfo = new OfflineSpeakerInfo();
      offlineSpeakerInfo.DeviceId = Guid.NewGuid();
      offlineSpeakerInfo.Name = name;
      offlineSpeakerInfo.RecorderId = RecorderId;
      offlineSpeakerInfo.SpeakerSecurity = new SpeakerSecurityInfo();
      offlineSpeakerInfo.SpeakerSecurity.Browse = true;
      offlineSpeakerInfo.SpeakerSecurity.GetSequences = true;
      offlineSpeakerInfo.SpeakerSecurity.ExportDatabase = true;
      offlineSpeakerInfo.SourceId = sourceId;
      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddSpeaker(offlineSpeakerInfo, groupId, ServerId);

      return offlineSpeakerInfo.DeviceId;
    }

    /// <summary>
    /// Creates an offline metadata device in the first metadata sub-group with one bounding-box
    /// metadata type and returns its new id.
    /// </summary>
    private Guid AddOfflineMetadataDeviceInfo(string name, Guid sourceId)
    {
      var groupId = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.MetadataDeviceGroups[0].MetadataDeviceGroups[0].GroupId;

      var offlineMetadataDeviceInfo = new OfflineMetadataDeviceInfo();
      offlineMetadataDeviceInfo.DeviceId = Guid.NewGuid();
      offlineMetadataDeviceInfo.Name = name;
      offlineMetadataDeviceInfo.RecorderId = RecorderId;
      offlineMetadataDeviceInfo.MetadataDeviceSecurity = new MetadataDeviceSecurityInfo();
      offlineMetadataDeviceInfo.MetadataDeviceSecurity.Browse = true;
      offlineMetadataDeviceInfo.MetadataDeviceSecurity.GetSequences = true;
      offlineMetadataDeviceInfo.MetadataDeviceSecurity.ExportDatabase = true;
      offlineMetadataDeviceInfo.SourceId = sourceId;
      offlineMetadataDeviceInfo.MetadataTypes = new MetadataTypeInfo[1];
      offlineMetadataDeviceInfo.MetadataTypes[0] = new MetadataTypeInfo();
      offlineMetadataDeviceInfo.MetadataTypes[0].DisplayId = MetadataType.BoundingBoxDisplayId;
      offlineMetadataDeviceInfo.MetadataTypes[0].DisplayName = "Metadata bounding box";
      offlineMetadataDeviceInfo.MetadataTypes[0].Id = MetadataType.BoundingBoxTypeId;
      offlineMetadataDeviceInfo.MetadataTypes[0].Name = "META_DATA_BOUNDING_BOX";
      offlineMetadataDeviceInfo.MetadataTypes[0].ValidTime = 3;

      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddMetadataDevice(offlineMetadataDeviceInfo, groupId, ServerId);

      return offlineMetadataDeviceInfo.DeviceId;
    }

    /// <summary>
    /// Picks the platform item kind from the concrete offline device type and looks the item up;
    /// other device types keep an empty kind, and a missing item gives null.
    /// </summary>
    private static FQID GetDeviceFQID(IOfflineDevice device)
    {
      Guid kind = Guid.Empty;
      if (device is OfflineCamera)
      {
        kind = Kind.Camera;
      }
      else if (device is OfflineMicrophone)
      {
        kind = Kind.Microphone;
      }
      else if (device is OfflineSpeaker)
      {
        kind = Kind.Speaker;
      }
      else if (device is OfflineMetadataDevice)
      {
        kind = Kind.Metadata;
      }

      return Configuration.Instance.GetItem(device.DeviceId, kind)?.FQID;
    }

    /// <summary>
    /// Posts one configuration-changed message listing every non-null FQID with the given change
    /// type; nothing is posted when the array is null or holds only nulls.
    /// </summary>
    private static void NotifyDeviceChanges(ChangeType changeType, params FQID[] devices)
    {
      if (devices == null)
      {
        return;
      }

      var details = new List<SystemConfigurationChangedDetails>();
      details.AddRange(devices.Where(x => x != null).Select(fqid => new SystemConfigurationChangedDetails(fqid, changeType)));
      if (details.Any())
      {
        var data = new SystemConfigurationChangedDetailsIndicationData(details);
        EnvironmentManager.Instance.PostMessage(new Message(MessageId.System.SystemConfigurationChangedDetailsIndication, null, data));
      }
    }

    #region Offline AddSource support

    /// <summary>
    /// Adds a device for each non-null name in deviceInformation, then registers the source,
    /// announces the new devices and refreshes the project's validation string.
    /// </summary>
    internal void AddSourceInformation(DeviceInformation deviceInformation, OfflineSourceInfo offlineSourceInfo)
    {
      Guid cameraId = Guid.Empty;
      Guid microphoneId = Guid.Empty;
      Guid speakerId = Guid.Empty;
      Guid metadataDeviceId = Guid.Empty;
      try
      {
        // A null name means the source has no device of that kind, and its id stays Guid.Empty.
        if (deviceInformation.CameraName != null)
        {
          cameraId = AddOfflineCameraInfo(deviceInformation.CameraName, offlineSourceInfo.SourceId, deviceInformation.PanoramicLensInfo);
        }

        if (deviceInformation.MicrophoneName != null)
        {
          microphoneId = AddOfflineMicrophoneInfo(deviceInformation.MicrophoneName, offlineSourceInfo.SourceId);
        }

        if (deviceInformation.SpeakerName != null)
        {
          speakerId = AddOfflineSpeakerInfo(deviceInformation.SpeakerName, offlineSourceInfo.SourceId);
        }

        if (deviceInformation.MetadataDeviceName != null)
        {
          metadataDeviceId = AddOfflineMetadataDeviceInfo(deviceInformation.MetadataDeviceName, offlineSourceInfo.SourceId);
        }
      }
      catch (IdenticalItemException)
      {
        // Rolls back only the devices already added: a device whose add call threw never had its
        // id assigned, so it stays Guid.Empty and is skipped.
        if (cameraId != Guid.Empty)
        {
          _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDevice(cameraId);
        }

        if (microphoneId != Guid.Empty)
        {
          _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDevice(microphoneId);
        }

        if (speakerId != Guid.Empty)
        {
          _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDevice(speakerId);
        }

        if (metadataDeviceId != Guid.Empty)
        {
          _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDevice(metadataDeviceId);
        }

        // The source is not registered when any device add fails; the caller gets the original
        // exception.
        throw;
      }

      // The source is registered only after every requested device was added.
      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddSource(offlineSourceInfo, ServerId, RecorderId);

      // Lookups that find no item give null FQIDs, which NotifyDeviceChanges drops.
      var affectedDevices = new List<FQID>();
      if (cameraId != Guid.Empty)
      {
        affectedDevices.Add(Configuration.Instance.GetItem(cameraId, Kind.Camera)?.FQID);
      }

      if (microphoneId != Guid.Empty)
      {
        affectedDevices.Add(Configuration.Instance.GetItem(microphoneId, Kind.Microphone)?.FQID);
      }

      if (speakerId != Guid.Empty)
      {
        affectedDevices.Add(Configuration.Instance.GetItem(speakerId, Kind.Speaker)?.FQID);
      }

      if (metadataDeviceId != Guid.Empty)
      {
        affectedDevices.Add(Configuration.Instance.GetItem(metadataDeviceId, Kind.Metadata)?.FQID);
      }

      NotifyDeviceChanges(ChangeType.Added, affectedDevices.ToArray());

      // Refreshes the validation string after the configuration changes.
      _fileManagerOffline.UpdateValidateString();
    }

    #endregion

    #region Offline Source Remove/Update support

    /// <summary>
    /// Pushes each source's usable paths into the configuration, then refreshes the cached
    /// configuration reference used by the lookups in this class.
    /// </summary>
    internal void UpdateSourceInformation(IList<OfflineSourceInfo> offlineSources)
    {
      foreach (var offlineSource in offlineSources)
      {
        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.UpdateSource(RecorderId, offlineSource.SourceId, offlineSource.UsefullPaths);
      }

      _serverConfiguration = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
    }

    /// <summary>
    /// Replaces the camera's device mappings: existing ones are removed, then one mapping is added
    /// from the camera to each of the microphone, the speaker and every metadata device that is
    /// given.
    /// </summary>
    internal void UpdateDeviceMapping(Camera camera, Microphone microphone, Speaker speaker, IList<MetadataDevice> metadataDevices)
    {
      if (camera == null)
      {
        throw new ArgumentNullException(nameof(camera));
      }

      // Removing first means a null microphone, speaker or list leaves the camera with no mapping
      // of that kind, rather than keeping an old one.
      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDeviceMapping(camera.DeviceId);

      if (microphone != null)
      {
        var deviceMappingInfo = new DeviceMappingInfo();
        deviceMappingInfo.DeviceA = camera.DeviceId;
        deviceMappingInfo.DeviceB = microphone.DeviceId;
        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddMapping(deviceMappingInfo, ServerId);
      }

      if (speaker != null)
      {
        var deviceMappingInfo = new DeviceMappingInfo();
        deviceMappingInfo.DeviceA = camera.DeviceId;
        deviceMappingInfo.DeviceB = speaker.DeviceId;
        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddMapping(deviceMappingInfo, ServerId);
      }

      if (metadataDevices != null)
      {
        foreach (var metadataDevice in metadataDevices)
        {
          var deviceMappingInfo = new DeviceMappingInfo();
          deviceMappingInfo.DeviceA = camera.DeviceId;
          deviceMappingInfo.DeviceB = metadataDevice.DeviceId;
          _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddMapping(deviceMappingInfo, ServerId);
        }
      }
    }

    /// <summary>
    /// Removes an offline device, cleans its temporary source if no other device uses it, raises
    /// DeviceRemoved, reloads the selected view if it showed the device and posts a deletion
    /// notice.
    /// </summary>
    internal void RemoveDevice(Guid deviceId)
    {
      var offlineDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId) as IOfflineDevice;

      // The FQID is taken while the device is still in the configuration, so the deletion notice
      // can name it.
      var item = GetDeviceFQID(offlineDevice);

      if (offlineDevice != null)
      {
        DeleteTemporarySource(offlineDevice.SourceId);
        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RemoveDevice(deviceId);
        if (DeviceRemoved != null)
          DeviceRemoved(this, new DeviceEventArgs(deviceId));

        ReloadAffectedViews(deviceId);
      }

      // Posted even when the id was not an offline device; a null FQID is filtered out and then
      // nothing is posted.
      NotifyDeviceChanges(ChangeType.Deleted, item);
    }

    /// <summary>
    /// Only the selected workroom's selected view is checked and reloaded; other workrooms and
    /// views are not touched.
    /// </summary>
    private void ReloadAffectedViews(Guid deviceId)
    {
      var workroom = Application.MainWindowManager.WorkroomController.SelectedWorkroom;
      var view = workroom.ViewSelector.SelectedView;
      var viewAffected = ViewContainsDevice(deviceId, view);
      if (viewAffected)
      {
        workroom.ReloadView();
      }
    }

    /// <summary>
    /// Matches camera items by camera id and audio items by device id; platform items and other
    /// kinds never match, and a null view gives false.
    /// </summary>
    private bool ViewContainsDevice(Guid deviceId, Data.Configuration.View view)
    {
      if (view != null)
      {
        foreach (var viewItem in view.ViewItems)
        {
          var cameraViewItem = viewItem as CameraViewItem;
          if (cameraViewItem != null)
          {
            if (cameraViewItem.CameraId.Equals(deviceId))
            {
              return true;
            }
          }
          else
          {
            var audioViewItem = viewItem as AudioViewItem;
            if (audioViewItem != null)
            {
              if (audioViewItem.DeviceId.Equals(deviceId))
              {
                return true;
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Renames the device in the configuration, reloads the selected view if it shows the device,
    /// then posts an update notice using the FQID read before the rename.
    /// </summary>
    internal void RenameDevice(Guid deviceId, string name)
    {
      var offlineDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId) as IOfflineDevice;
      var item = GetDeviceFQID(offlineDevice);

      _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.RenameDevice(deviceId, name);

      ReloadAffectedViews(deviceId);

      NotifyDeviceChanges(ChangeType.Updated, item);
    }

    /// <summary>
    /// The cast to the concrete ApplicationController throws if the controller manager holds
    /// another implementation.
    /// </summary>
    internal void FireSystemInformationChangedEvent()
    {
      Controllers.ApplicationController.ApplicationController applicationController = (Controllers.ApplicationController.ApplicationController) _controllerManager.ApplicationController;
      applicationController.FireSystemInformationChangedEvent();
    }

    #endregion

    /// <summary>
    /// NotProtected means no password; ProjectProtected makes the dialog change the project
    /// password; SourceProtected is treated like NotProtected by EditProjectPassword.
    /// </summary>
    internal enum ProtectionLevel
    {
      NotProtected,
      ProjectProtected,
      SourceProtected
    }
  }
}
