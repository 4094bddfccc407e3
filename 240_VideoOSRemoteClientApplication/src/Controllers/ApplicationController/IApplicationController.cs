using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.HotspotController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.Export;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Application.Managers.StateManagers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.Common.Interfaces;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Toast.Data;

using VideoOS.Shared.ServerAPI;

using VideoOS.Telemetry;
using VideoOS.Platform.Search;
using ISearchManager = VideoOS.RemoteClient.Application.Managers.SearchManagers.ISearchManager;
using VideoOS.RemoteClient.Application.Managers.FileManagers;

#pragma warning disable 618

#region legacy using
using ConfigurationData = VideoOS.RemoteClient.Application.Data.Configuration;
#endregion

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    /// <summary>
    /// Classifies which level of the view hierarchy a change affects.
    /// </summary>
    internal enum ViewChangeType
    {
        Unknown,
        MonitorViewChange,
        ViewGroupChange,
        ViewChange,
        ViewItemChange
    }

    /// <summary>
    /// The central application controller. It exposes the managers, the configuration, the login
    /// state and events that span the whole application.
    /// </summary>
    public interface IApplicationController : IDisposable
    {
        event EventHandler ConfigurationChangedEvent;
        event EventHandler<SystemInformationChangeEventArgs> SystemInformationChangedEvent;
        event ViewGroupEventHandler ViewGroupModifiedEvent;
        event ViewGroupEventHandler ViewGroupAddedEvent;
        event ViewGroupEventHandler ViewGroupRemovedEvent;
        event LoginStateChangedEventHandler LoginStateChangedEvent;
        event EventHandler<ReloadConfigurationEventArgs> ReloadConfigurationEvent;
        event ReloadConfigurationAsyncEventHandler ReloadConfigurationAsyncEvent;
        event EventHandler LoggedInAndReadyEvent;
        event BookmarkChangeEventHandler BookmarkChangeEvent;
        event ProjectFileNameChangeEventHandler ProjectFileNameChangeEvent;
        event EventHandler<PtzOccurredEventArgs> PtzCommandOccurredEvent;
        event EventHandler DrarivelSmartClientLoggedOnOffEvent;

        void SearchRequest(ViewSearchRequestType searchRequestType);
        /// <summary>
        /// Raises LoggedInAndReadyEvent.
        /// </summary>
        void SignalLoggedInAndReady();
        /// <summary>
        /// The fetch type decides whether the configuration comes from the server, the cache, or
        /// the server with the cache as fallback. Returns whether the reload succeeded.
        /// </summary>
        bool ReloadConfiguration(FetchType fetchType);
        /// <summary>
        /// Reloads only the parts named in the list of changes, and does so asynchronously.
        /// </summary>
        bool ReloadConfigurationAsync(Change[] changes);

        [NotNull] 
        IApplicationViewSelection GlobalViewSelection { get; }

        [CanBeNull]
        ISystemInformation SystemInformation { get; set; }

        ConfigurationData.RemoteClientConfiguration Configuration { get; set; }
        /// <summary>
        /// An untyped list, so callers have to cast its elements.
        /// </summary>
        System.Collections.IList ViewLayouts { get; set; }

        /// <summary>
        /// View layout groups, keyed by group id.
        /// </summary>
        Dictionary<Guid, ViewLayoutGroup> ViewLayoutGroups { get; set; }

        /// <summary>
        /// True when the client works without a server connection.
        /// </summary>
        bool IsOffline { get; }
        bool LoggedIn { get; }
        Size ViewAreaSize { get; }
        Point ViewAreaLocation { get; }

        IFileManager FileManager { get; }

        IPrivacyMaskManager PrivacyMaskManager { get; set; }
        OfflineManager OfflineManager { get; set; }

        [NotNull]
        LogServiceManager LogServiceManager { get; }

        [NotNull]
        IAuditLogServiceManager AuditLogServiceManager { get; }

        TimeZoneManager TimeZoneManager { get; }

        [NotNull]
        IStateManager StateManager { get; }

        IExportManager ExportManager { get; }

        [NotNull]
        IOptionManager OptionManager { get; }

        VideoWallManager VideoWallManager { get; }

        [NotNull]
        IManualRecordingManager ManualRecordingManager { get; }

        RecorderManager OpticalMediaRecorderManager { get; }

        ISearchManager SearchManager { get; }

        IToastManager ToastManager { get; }

        ITelemetryManager TelemetryManager { get; }

        IdleController IdleController { get; }

        IGlobalHotspotController GlobalHotspotController { get; }

        IKeyboardEvents KeyboardEvents { get; }

        /// <summary>
        /// Is set to 'true' when the Smart Client process is about to exit the application (Environment.Exit()) before
        /// it has the chance to shutdown gracefully
        /// </summary>
        /// <remarks>
        /// This flag is set as late as possible before the Smart Client process exits. The Smart Client process will be
        /// forcefully terminated by the operating system in a very short time after this flag has been set so graceful
        /// shutdown cannot be assumed and only critical operations should be performed. The purpose of this flag is
        /// serve as an indication if it is worth carrying out critical operations in an effort to exit gracefully as the
        /// operation would otherwise be cut off by the operating system abruptly.
        /// </remarks>
        bool ProcessIsBeingKilled { get; }

        void FireChangeSelectedEventEvent(Guid eventId);
        void FireChangeSelectedOutputEvent(Guid outputId);
        void FirePtzCommandOccurredEvent(PtzOccurredEventArgs eventargs);
        /// <summary>
        /// Raises ViewGroupModifiedEvent with the arguments it is given.
        /// </summary>
        void ViewGroupModified(ViewSelection.ViewGroupEventArgs viewGroupEventArgs);

        /// <summary>
        /// Asks the application to close. Closing is a request, so it may not happen at once.
        /// </summary>
        void CloseRequest();

        void ShowHelp();

        // The view, selection, timeline and mode state that the built ApplicationController holds and its callers
        // read through this interface.
        ApplicationController.ApplicationModeType ApplicationMode { get; set; }
        event ApplicationController.ApplicationModeChangedEventHandler ApplicationModeChangedEvent;
        bool IsSimpleMode { get; }
        bool IsLinkedWindow { get; set; }
        event EventHandler IsLinkedWindowChangedEvent;
        bool IsExportPanelVisible { get; set; }
        event EventHandler<ApplicationController.ExportPanelVisibilityChangedEventArgs> ExportPanelVisibilityChangedEvent;
        ConfigurationData.View SelectedView { get; set; }
        event ApplicationController.SelectedViewChangedEventHandler SelectedViewChangedEvent;
        ViewItemBase SelectedViewItem { get; }
        event ApplicationController.SelectedViewItemChangedEventHandler SelectedViewItemChangedEvent;
        ViewItemBase GlobalSelectedViewItem { get; }
        VideoOS.Shared.ServerAPI.Camera GlobalSelectedCamera { get; }
        IEnumerable<ViewItemBase> ViewItemsInSelectedView { get; }
        VideoOS.UI.Common.WPF.Timeline.InterfaceData.TimeInterval TimelineSelectionInterval { get; set; }
        event EventHandler<EventArgs> TimelineSelectionIntervalChangedEvent;
        ApplicationController.TimelineSelectionModeType TimelineSelectionMode { get; set; }
        event EventHandler<ApplicationController.TimelineSelectionModeChangeEventArgs> TimelineSelectionModeChangeEvent;
        event EventHandler IncludeViewItemToggledEvent;
        void SignalIncludeViewItemToggled();
        void SignalKeyDown(KeyEventArgs e);
        Control ControlOnUiThread { get; set; }
        PersistWindowState PersistWindowState { get; }
    }

    /// <summary>
    /// Relays keyboard events to every subscriber, because key events can be lost between the
    /// Windows Forms host and the WPF controls it contains.
    /// </summary>
    public interface IKeyboardEvents
    {
        /// <summary>
        /// Operations such as user control data binding depends on the data having keyboard focus.
        /// For add-on products, key events are lost between the main form and the WPF parts in the middle of the control stack. 
        /// That's why the below mechanism was introduced in order to pass the key events to all interested parties.
        /// </summary>
        event KeyEventHandler KeyDownEvent;
        /// <summary>
        /// Each Signal method below raises the event with the same name.
        /// </summary>
        event KeyEventHandler KeyUpEvent;
        event KeyPressEventHandler KeyPressEvent;

        void SignalKeyDown(KeyEventArgs e);
        void SignalKeyUp(KeyEventArgs e);
        void SignalKeyPress(KeyPressEventArgs e);
    }

    /// <summary>
    /// Tells which UI element started a search request.
    /// </summary>
    public enum ViewSearchRequestType
    {
        LeftPane,
        WorkspaceToolBar
    }
}
