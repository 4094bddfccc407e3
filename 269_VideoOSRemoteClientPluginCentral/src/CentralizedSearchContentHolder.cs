/*
 * Hosts the centralized search view inside a view item, creating a fresh Autofac lifetime scope
 * for each load that resolves the view and its view model. Init turns a serialized state string
 * into a CentralizedSearchState through LoadInitialState, and LoadContent then builds the scope,
 * view and view model from it. CloseContent writes persistent properties to the application state
 * manager when hosted in the main window, then disposes the view and the scope. The search
 * template manager and module are created once in the constructor and outlive every content load;
 * a template change rebuilds the view by running BuildState, CloseContent and LoadContent in that
 * order.
 */
#region using

using System;
using System.Linq;
using Autofac;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.IoC;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.IoC.DoNotUse;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch;

/// <summary>
/// The content holder visualizes the content plugin (Centralized Event Search) on the Live and Playback tabs
/// </summary>
public class CentralizedSearchContentHolder : ContentHolderBase, IDisposable
{
    /// <summary>
    /// Null while no content is loaded; CloseContent sets it back to null, after which BuildState
    /// returns an empty string.
    /// </summary>
    private IView<CentralizedSearchState> _centralizedSearchView;

    /// <summary>
    /// Makes Close run DisposeAll and base.Close only on the first call.
    /// </summary>
    private bool _isClosed;
    private WpfMessageBoxServiceVisual _msgBoxService; // Need to keep instance here, to make sure GarbageCollector not collect stuff we want to keep.
    private ISearchTemplateManager _searchTemplateManager;
    /// <summary>
    /// Replaced by each LoadContent and disposed by CloseContent.
    /// </summary>
    private ILifetimeScope _localScope;
    /// <summary>
    /// Registered into every new lifetime scope, so each scope shares the same workroom, message
    /// box service and template manager.
    /// </summary>
    private readonly CentralizedSearchModule _module;

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    /// <param name="viewItem"></param>
    /// <param name="workroom"></param>
    public CentralizedSearchContentHolder(ViewItemBase viewItem, IWorkroom workroom)
        : base(viewItem, workroom, new ContentHolderWpfBase(false, false))
    {
        _msgBoxService = new WpfMessageBoxServiceVisual(WpfControl);
        // The serializer lambda reads _localScope when it is invoked, not when it is built, so it
        // always uses the scope of the currently loaded content.
        _searchTemplateManager = new SearchTemplateManager(CentralizedSearchModule.SearchTemplateServiceInstance, workroom.WindowManager.ControllerManager,
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client"),
            combineType => _localScope.Resolve<ISearchModel>().Serialize(combineType, true, true, true));

        // Removed again in DisposeAll.
        _searchTemplateManager.ActiveSearchTemplateChanged += _searchTemplateManager_ActiveSearchTemplateChanged;
        _module = new CentralizedSearchModule(workroom, _msgBoxService, _searchTemplateManager);
    }

    /// <inheritdoc />
    public override bool Selectable => false;

    private ILifetimeScope CreateLifeTimeScope()
    {
        // Each call returns a new scope that the caller owns and must dispose.
        return IoCUtils.CreateLifetimeScope(builder => { builder.RegisterModule(_module); });
    }

    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public override void Init(string state)
    {
        // An empty or null string falls back to the application state manager.
        var initialState = LoadInitialState(state, _controllerManager);

        LoadContent(initialState);
    }

    /// <summary>
    /// Create instances of the components that visualize the search plugin
    /// </summary>
    public void LoadContent(CentralizedSearchState centralizedSearchState)
    {
        // The previous scope is not disposed here, so a reload must call CloseContent first, as
        // the template handler does.
        _localScope = CreateLifeTimeScope();
        _centralizedSearchView = _localScope.Resolve<IView<CentralizedSearchState>>();

        // The view model factory takes the state as its argument.
        var vm = _localScope.Resolve<Func<CentralizedSearchState, ISearchViewModel>>().Invoke(centralizedSearchState);

        // Other members later cast DataContext back to ISearchViewModel, so it must hold the
        // resolved view model.
        _centralizedSearchView.DataContext = vm;
        _centralizedSearchView.Initialize(centralizedSearchState);

        ((ContentHolderWpfBase)WpfControl).SetContent((_centralizedSearchView as System.Windows.Controls.Control)!, "CentralizedSearch");
    }

    /// <summary>
    /// Cleans up all resources that is used by the search plugin.
    /// This method is called when the plugin is "collapsed" by the user.
    /// </summary>
    public void CloseContent()
    {
        // Nothing is loaded, either never or already closed, so repeated calls do nothing.
        if (_centralizedSearchView == null)
        {
            return;
        }

        var vm = (ISearchViewModel)_centralizedSearchView.DataContext;

        // Only the main window writes collapsed-view properties back into application state.
        if (_workroom.WindowManager is IMainWindowManager)
        {
            // Update persistent properties in application state, since view is getting collapsed.
            var centralizedSearchState = ((Views.SearchView)_centralizedSearchView).BuildState();
            // The view builds the state object first, and the view model then adds its own
            // properties to it.
            vm.SaveStateTo(centralizedSearchState);

            _controllerManager.ApplicationController.StateManager.SetState(centralizedSearchState);
        }

        _centralizedSearchView.Dispose();
        // Clearing the field turns later CloseContent and BuildState calls into no-ops.
        _centralizedSearchView = null;

        _localScope?.Dispose();
    }

    /// <summary>
    /// React when the user selects an other search template
    /// </summary>
    private void _searchTemplateManager_ActiveSearchTemplateChanged(object sender, EventArgs e)
    {
        ((ISearchViewModel)_centralizedSearchView.DataContext).ActiveSearchTemplateModified = false;

        // Must run before CloseContent, which clears the view and would make BuildState return an
        // empty string; passing true keeps properties that are not persisted between sessions.
        var stateSerialized = BuildState(true);
        // Round-tripping through the string produces a state object that is independent of the
        // view about to be disposed.
        var state = LoadInitialState(stateSerialized, _controllerManager);

        CloseContent();
        LoadContent(state);
    }

    /// <summary>
    /// Load initial state
    /// </summary>
    internal static CentralizedSearchState LoadInitialState(string state, IControllerManager controllerManager)
    {
        CentralizedSearchState centralizedSearchStateFromPreviousSession = null;
        // Null or empty input skips deserialization.
        if (!string.IsNullOrEmpty(state))
        {
            centralizedSearchStateFromPreviousSession = new CentralizedSearchState();
            centralizedSearchStateFromPreviousSession.DeserializeFromString(state);
        }

        // Reached only when no state string was given.
        if (centralizedSearchStateFromPreviousSession == null)
        {
            // Get the persistent properties from application state
            var stateManager = controllerManager.ApplicationController.StateManager;
            centralizedSearchStateFromPreviousSession = (CentralizedSearchState)stateManager.GetState(StateTypes.CentralizedSearchState);

            // Offline mode overwrites the time range with the offline manager's minimum and
            // maximum times.
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                centralizedSearchStateFromPreviousSession.FromTimeUtc = controllerManager.ApplicationController.OfflineManager.MinTime;
                centralizedSearchStateFromPreviousSession.ToTimeUtc = controllerManager.ApplicationController.OfflineManager.MaxTime;
            }
        }

        // Falls back to a default search if no state was obtained above.
        if (centralizedSearchStateFromPreviousSession == null)
        {
            // Create a default search
            centralizedSearchStateFromPreviousSession = new CentralizedSearchState();
        }

        return centralizedSearchStateFromPreviousSession;
    }

    /// <inheritdoc />
    public override void Close()
    {
        if (_isClosed)
        {
            return;
        }

        DisposeAll();
        base.Close();
        // Set only after the base close has run.
        _isClosed = true;
    }

    /// <inheritdoc />
    public override string BuildState(bool includePropertiesNotPersistedBetweenSessions)
    {
        // LoadInitialState treats the returned empty string as having no saved state.
        if (_centralizedSearchView == null)
        {
            return string.Empty;
        }

        var state = ((Views.SearchView)_centralizedSearchView).BuildState();

        var vm = (ISearchViewModel)_centralizedSearchView.DataContext;
        vm.SaveStateTo(state);

        // Uses different serialization flags from the constructor's serializer delegate, which
        // passes true for all three.
        state.SelectedSearchDefinitions = _localScope.Resolve<ISearchModel>().Serialize(vm.SearchResultCombineType, false, false, true);

        // Only the IDs of the selected results are stored.
        var selectedSearchResults = vm.SelectedSearchResults.Select(i => i.Id).ToList();
        state.SelectedSearchResults = selectedSearchResults;

        // The template fields stay unset when no template is active.
        if (vm.SearchTemplateManager.ActiveSearchTemplate != null)
        {
            state.SelectedSearchTemplate = vm.SearchTemplateManager.ActiveSearchTemplate.Serialize();
            state.SelectedSearchTemplateDirty = vm.ActiveSearchTemplateModified;
        }

        // The flag controls whether properties that are not persisted between sessions are
        // written.
        return state.SerializeToString(includePropertiesNotPersistedBetweenSessions);
    }

    /// <inheritdoc />
    public override void Deactivate()
    {
        ((ISearchViewModel)_centralizedSearchView.DataContext)?.DeactivateView();
    }

    /// <inheritdoc />
    public override void Reactivated()
    {
        ((ISearchViewModel)_centralizedSearchView.DataContext)?.ReactivateView();
    }

    #region Disposal handling

    private bool _disposed;

    protected virtual void Dispose(bool disposing)
    {
        // Dispose(false) and repeat calls return without doing anything.
        if (!disposing || _disposed)
        {
            return;
        }

        _disposed = true;

        DisposeAll();
    }

    private void DisposeAll()
    {
        // Saves state and disposes the view and scope before the shared services are released.
        CloseContent();

        _uiComponentControl = null;
        _msgBoxService = null;

        if (_searchTemplateManager != null)
        {
            // Unsubscribing first keeps a late template change from rebuilding content after
            // disposal.
            _searchTemplateManager.ActiveSearchTemplateChanged -= _searchTemplateManager_ActiveSearchTemplateChanged;

            (_searchTemplateManager as IDisposable)?.Dispose();
            _searchTemplateManager = null;
        }
    }
    
    /// <summary>
    /// <inheritdoc />
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // Nothing is left for a finalizer to do once disposal has run.
        GC.SuppressFinalize(this);
    }

    #endregion Disposal handling
}
