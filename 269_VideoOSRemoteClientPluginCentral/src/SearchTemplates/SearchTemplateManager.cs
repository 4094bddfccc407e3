/*
 * Keeps track of the search template the user has active and turns template actions into calls on
 * the search-template service. Each create, update and delete call wraps one parameter object in a
 * one-element array and reads the first reply. A non-null error in that reply becomes a failed
 * result, with text from SearchTemplateErrorToErrorMessage. Saving builds the query text by
 * calling the injected delegate with the chosen combine type. A successful save replaces the
 * active template, which raises ActiveSearchTemplateChanged, and permission checks read the
 * current system information on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates.Service;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;

/// <summary>
///     Provides a Manager for search templates
/// </summary>
public class SearchTemplateManager : ISearchTemplateManager, IDisposable
{
    [NotNull]
    private readonly ISearchTemplateService _searchTemplateService;

    [NotNull]
    private readonly IControllerManager _controllerManager;

    [NotNull]
    private readonly ILogger _logger;

    /// <summary>
    /// Produces the query text stored with a template. Dispose sets it to null, so
    /// SaveSearchTemplateAsync and SaveAsNewSearchTemplateAsync must run before Dispose.
    /// </summary>
    [NotNull]
    private Func<SearchResultCombineType, string> _getSearchQueryFunc;

    /// <summary>
    /// Backing field. LoadSearchTemplate writes it directly when the change event must not be
    /// raised.
    /// </summary>
    private ISearchTemplate _activeSearchTemplate;

    private bool _disposed;

    /// <summary>
    ///     Constructor for the <see cref="SearchTemplateManager" />
    /// </summary>
    /// <param name="searchTemplateService">Service for the manager to use</param>
    /// <param name="controllerManager">Controller Manager</param>
    /// <param name="logger">Logger</param>
    /// <param name="getSearchQueryFunc">Function for getting the search query</param>
    public SearchTemplateManager(
        [NotNull] ISearchTemplateService searchTemplateService,
        [NotNull] IControllerManager controllerManager,
        [NotNull] ILogger logger,
        [NotNull] Func<SearchResultCombineType, string> getSearchQueryFunc)
    {
        searchTemplateService.NullCheck();
        controllerManager.NullCheck();
        logger.NullCheck();
        getSearchQueryFunc.NullCheck();

        _searchTemplateService = searchTemplateService;
        _controllerManager = controllerManager;
        _logger = logger;
        _getSearchQueryFunc = getSearchQueryFunc;
    }

    /// <summary>
    ///     Event for when active search handle changes
    /// </summary>
    public event EventHandler ActiveSearchTemplateChanged;

    /// <inheritdoc cref="ISearchTemplateManager.ActiveSearchTemplate" />
    public ISearchTemplate ActiveSearchTemplate
    {
        get => _activeSearchTemplate;
        private set
        {
            // ISearchTemplate is an interface, so this compares references. Setting the same
            // object again does nothing, while a new object with equal values still logs and
            // raises the event.
            if (_activeSearchTemplate != value)
            {
                _activeSearchTemplate = value;
                _logger.LogDebug("SearchTemplateManager.ActiveSearchTemplate has changed to: {SearchTemplate}", _activeSearchTemplate?.Name);
                ActiveSearchTemplateChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <inheritdoc cref="ISearchTemplateManager.LoadSearchTemplate" />
    public IResult LoadSearchTemplate(ISearchTemplate searchTemplate, bool suppressChangeEvent = false)
    {
        // With suppressChangeEvent the field is written without the log entry or the event, even
        // when the template differs. Either way the result is always success.
        if (suppressChangeEvent)
        {
            _activeSearchTemplate = searchTemplate;
        }
        else
        {
            ActiveSearchTemplate = searchTemplate;
        }
        return Result.SuccessResult;
    }

    /// <inheritdoc cref="ISearchTemplateManager.SaveSearchTemplateAsync" />
    public async Task<IResult> SaveSearchTemplateAsync(SearchResultCombineType combineType)
    {
        // Without an active template there is nothing to overwrite, so the save fails with an
        // empty message.
        if (ActiveSearchTemplate == null)
        {
            return new Result(false, string.Empty);
        }

        // Id, name, description and privacy come from the active template; only the query text is
        // rebuilt from the current search.
        UpdateSearchTemplateParameters parameters = new(ActiveSearchTemplate.Id, ActiveSearchTemplate.Name, ActiveSearchTemplate.Description, ActiveSearchTemplate.IsPrivate, _getSearchQueryFunc(combineType));
        // The service takes and returns arrays. One parameter goes in and First reads its reply,
        // so the service must return at least one entry or First throws.
        var result = (await _searchTemplateService.UpdateSearchTemplateAsync(new[] { parameters })).First();
        if (result.SearchTemplateError != null)
        {
            return new Result(false, string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.Strings.SearchTemplateManager_SaveFailed,
                SearchTemplateErrorToErrorMessage(result.SearchTemplateError)));
        }

        // A new object always differs by reference from the old one, so a successful save always
        // raises ActiveSearchTemplateChanged, even when only the query changed.
        ActiveSearchTemplate = new SearchTemplate(result.SearchTemplate.Id, result.SearchTemplate.Name, result.SearchTemplate.Description, result.SearchTemplate.IsPrivate, result.SearchTemplate.SearchQuery);

        return Result.SuccessResult;
    }

    /// <inheritdoc cref="ISearchTemplateManager.SaveAsNewSearchTemplateAsync" />
    public async Task<IResult> SaveAsNewSearchTemplateAsync(SearchResultCombineType combineType, string name, string description, bool isPrivate)
    {
        // Name, description and privacy come from the caller; the query text comes from the
        // current search for the given combine type.
        CreateSearchTemplateParameters parameters = new(name, description, isPrivate, _getSearchQueryFunc(combineType));
        var result = (await _searchTemplateService.CreateSearchTemplateAsync(new[] { parameters })).First();
        if (result.SearchTemplateError != null)
        {
            return new Result(false, string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.Strings.SearchTemplateManager_SaveFailed,
                SearchTemplateErrorToErrorMessage(result.SearchTemplateError)));
        }

        // The created template, carrying the id the service assigned, becomes the active one.
        ActiveSearchTemplate = new SearchTemplate(result.SearchTemplate.Id, result.SearchTemplate.Name, result.SearchTemplate.Description, result.SearchTemplate.IsPrivate, result.SearchTemplate.SearchQuery);

        return Result.SuccessResult;
    }

    /// <inheritdoc cref="ISearchTemplateManager.UpdateSearchTemplateAsync" />
    public async Task<IUpdateSearchTemplateResult> UpdateSearchTemplateAsync(ISearchTemplate searchTemplate, string newName, string newDescription, string newSearchQuery)
    {
        // Privacy is kept from the passed template; name, description and query are replaced with
        // the new values.
        UpdateSearchTemplateParameters parameters = new(searchTemplate.Id, newName, newDescription, searchTemplate.IsPrivate, newSearchQuery);
        var result = (await _searchTemplateService.UpdateSearchTemplateAsync(new[] { parameters })).First();
        if (result.SearchTemplateError != null)
        {
            // This is the manager-level result type with a success flag and message, not the
            // service's two-argument UpdateSearchTemplateResult. On failure it carries a null
            // template.
            return new UpdateSearchTemplateResult(null, false,
                string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Properties.Strings.SearchTemplateManager_SaveFailed,
                    SearchTemplateErrorToErrorMessage(result.SearchTemplateError)));
        }
        SearchTemplate updatedTemplate = new(result.SearchTemplate.Id, result.SearchTemplate.Name, result.SearchTemplate.Description, result.SearchTemplate.IsPrivate, result.SearchTemplate.SearchQuery);
        // When the updated template is the active one, only its name and description are changed
        // in place. The reference stays the same, so ActiveSearchTemplateChanged is not raised and
        // the active template's query text is left as it was.
        if (ActiveSearchTemplate != null && ActiveSearchTemplate.Id == updatedTemplate.Id)
        {
            ActiveSearchTemplate.Name = updatedTemplate.Name;
            ActiveSearchTemplate.Description = updatedTemplate.Description;
        }
        return new UpdateSearchTemplateResult(updatedTemplate, true, string.Empty);
    }

    /// <inheritdoc cref="ISearchTemplateManager.DeleteSearchTemplateAsync" />
    public async Task<IResult> DeleteSearchTemplateAsync(Guid searchTemplateId)
    {
        DeleteSearchTemplateParameters parameters = new(searchTemplateId);
        // Deleting leaves the active template as it is, even when its id matches searchTemplateId.
        var result = (await _searchTemplateService.DeleteSearchTemplateAsync(new[] { parameters })).First();
        if (result.SearchTemplateError != null)
        {
            return new Result(false, string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.Strings.SearchTemplateManager_DeleteFailed,
                SearchTemplateErrorToErrorMessage(result.SearchTemplateError)));
        }
        return Result.SuccessResult;
    }

    /// <inheritdoc cref="ISearchTemplateManager.FindSearchTemplatesAsync" />
    public async Task<IFindSearchTemplatesResult> FindSearchTemplatesAsync(int count, int startIndex, string keywordFilter, bool privateOnlyFilter)
    {
        // count and startIndex are passed to the service unchanged.
        FindSearchTemplatesParameters parameters = new(count, startIndex, keywordFilter, privateOnlyFilter);

        // Qualified with Service because the manager's own FindSearchTemplatesResult, built below,
        // has the same name.
        Service.FindSearchTemplatesResult result = await _searchTemplateService.FindSearchTemplatesAsync(parameters);
        if (result.SearchTemplateError != null)
        {
            // On failure callers still get an empty, non-null list alongside the message.
            return new FindSearchTemplatesResult(new List<ISearchTemplate>(), false, string.Format(System.Globalization.CultureInfo.CurrentCulture,
                Properties.Strings.SearchTemplateManager_FindFailed,
                SearchTemplateErrorToErrorMessage(result.SearchTemplateError)));
        }
        // Each service record is copied into a new template object and exposed as ISearchTemplate.
        var templates = result.SearchTemplates.Select(x => new SearchTemplate(x.Id, x.Name, x.Description, x.IsPrivate, x.SearchQuery) as ISearchTemplate).ToList();
        return new FindSearchTemplatesResult(templates, true, string.Empty);
    }

    /// <summary>
    /// Each of these four properties reads the permissions afresh through
    /// GetSearchTemplatePermissions. Nothing is cached, so the values follow the current system
    /// information.
    /// </summary>
    public bool UserHasReadPublicSearchPermission
    {
        get
        {
            var permission = GetSearchTemplatePermissions();
            return permission.ReadPublicSearch;
        }
    }

    public bool UserHasCreatePublicSearchPermission
    {
        get
        {
            var permission = GetSearchTemplatePermissions();
            return permission.CreatePublicSearch;
        }
    }

    public bool UserHasEditPublicSearchPermission
    {
        get
        {
            var permission = GetSearchTemplatePermissions();
            return permission.EditPublicSearch;
        }
    }

    public bool UserHasDeletePublicSearchPermission
    {
        get
        {
            var permission = GetSearchTemplatePermissions();
            return permission.DeletePublicSearch;
        }
    }

    private VideoOS.RemoteClient.Application.Common.Permission.ISearchTemplatePermissions GetSearchTemplatePermissions()
    {
        // Reached through the application controller's system information on every call.
        return _controllerManager.ApplicationController.SystemInformation.OverallPermissions.SearchTemplatePermissions;
    }

    private string SearchTemplateErrorToErrorMessage(SearchTemplateError searchTemplateError)
    {
        // Type patterns do not match null, so a null error falls to the default branch and is
        // logged as "null".
        switch (searchTemplateError)
        {
            case NotSupportedSearchTemplateError _:
                return Properties.Strings.SearchTemplateManager_NotSupportedError;
            case CommunicationSearchTemplateError _:
                return Properties.Strings.SearchTemplateManager_CommunicationError;
            case NotFoundSearchTemplateError _:
                return Properties.Strings.SearchTemplateManager_NotFoundError;
            case NotAuthorizedSearchTemplateError _:
                return Properties.Strings.SearchTemplateManager_NotAuthorizedError;
            case TimeoutSearchTemplateError _:
                return Properties.Strings.SearchTemplateManager_TimeoutError;
            // Only this error kind carries a message. It goes to the log, while the user sees the
            // generic unknown-error text.
            case UnknownSearchTemplateError unknownSearchTemplateError:
                _logger.LogError("{ErrorMessage}", unknownSearchTemplateError.Message);
                return Properties.Strings.SearchTemplateManager_UnknownError;
            default:
                _logger.LogError("Unknown search template error. Error type: {ErrorType}", searchTemplateError?.GetType().FullName ?? "null");
                return Properties.Strings.SearchTemplateManager_UnknownError;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // A call with disposing false does nothing, and the flag makes a second Dispose a no-op.
        if (!disposing || _disposed)
        {
            return;
        }

        _disposed = true;

        // Dropping the delegate releases this object's reference to whatever it captures.
        _getSearchQueryFunc = null;
    }

    public void Dispose()
    {
        Dispose(true);
        // Tells the runtime not to run a finalizer for this object, since cleanup has already
        // happened.
        GC.SuppressFinalize(this);
    }
}
