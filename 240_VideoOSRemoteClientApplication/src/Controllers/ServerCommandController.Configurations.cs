/*
 * Loads the configuration of a master site and all its child sites in parallel, then publishes
 * each configured site to the controller's shared maps. GetConfigurationsAsync fetches the
 * master/child structure, wraps every server in a ConfigurationThreadInfo, runs
 * GetSingleConfigurationAsync for all of them at once, logs a summary, drops children that have
 * disappeared, and then fills _serverInfosById and _commandServices and raises child-added and
 * token-cache events. GetSingleConfigurationAsync builds and logs in a command service for a child
 * site that has none, handling unsecure-connection prompts and dual authorization, then fetches
 * device configuration, registrations, product info and protocol version.
 * LoadSingleConfigurationAsync reloads one already known site and merges it on the UI dispatcher.
 * Progress runs through currentProgress and maxProgress, one step per site plus one for assembling
 * the master.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.EventServer.Communication;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ExportExecution;
using VideoOS.RemoteClient.Application.Controllers.Log;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Diagnostics;
using VideoOS.RemoteClient.Application.Data.OfflineExport;
using VideoOS.RemoteClient.Application.Data.OfflineExport.OptionPages;
using VideoOS.RemoteClient.Application.Data.Streaming;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Login;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;
using VideoOS.Telemetry;
using VideoOS.RemoteClient.Application.Models.TelemetryModels;
using VideoOS.UI.Common.WPF.Utils.Threading;
using ServerProductInfo = VideoOS.Shared.ServerAPI.ServerProductInfo;
using ProductInfo = VideoOS.Shared.ServerAPI.ProductInfo;
using CommandAPIUnauthorizedException = VideoOS.Common.CommandApi.CommandAPIUnauthorizedException;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using VideoOS.UI.Common.WPF.Frontpage.ServerLogin;

namespace VideoOS.RemoteClient.Application.Controllers
{
public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
{
    /// <summary>
    /// Gets the configurations asynchronous.
    /// </summary>
    /// <param name="loginSettings">The login settings.</param>
    /// <param name="fetchType">Type of the fetch.</param>
    /// <param name="allowUnsecureConnectionManager">The allow unsecure connection manager.</param>
    /// <param name="unsecureDialogTheme">The unsecure dialog theme.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <param name="handleExceptions">if set to <c>true</c> [handle exceptions].</param>
    /// <returns>
    /// server info structure
    /// </returns>
    internal async Task<IServerInfo> GetConfigurationsAsync(
        ILoginSettings loginSettings,
        ApplicationController.FetchType fetchType,
        IAllowUnsecureConnectionManager allowUnsecureConnectionManager,
        ThemeType unsecureDialogTheme,
        CancellationToken cancellationToken,
        bool handleExceptions = true)
    {
        // Declared outside the try so the summary and the publishing step can read it; it stays
        // empty when the server structure comes back null.
        var configurationThreadInfos = new List<ConfigurationThreadInfo>();

        try
        {
            // Progress starts at 0 of 1 because the number of sites is not yet known; maxProgress
            // is raised once the structure is flattened.
            currentProgress = 0;
            maxProgress = 1;
            FireConfigurationProgressEvent(currentProgress);

            // Cancellation is reported to the caller as a null result rather than as an exception.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }
            var serverStructure = await _masterCommandService.GetMasterSlaveStructureAsync(cancellationToken);

            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }
            // When the structure is null this stays empty, so the removal step below treats every
            // previously known child as removed.
            var serverInfosById = new Dictionary<Guid, IServerInfo>();
            if (serverStructure != null)
            {
                // Flatten keys every server in the tree by Id, including the root itself.
                serverInfosById = serverStructure.Flatten();

                foreach (var serverInfo in serverInfosById.Values)
                {
                    var t = new ConfigurationThreadInfo(serverInfo, allowUnsecureConnectionManager);
                    // Reference comparison: only the root gets the master's command service, and
                    // each child starts with none, which makes GetSingleConfigurationAsync create
                    // and log in a new one.
                    if (serverInfo == serverStructure)
                    {
                        t.CommandService = _masterCommandService;
                    }
                    configurationThreadInfos.Add(t);
                }
                // For example, a master with three children gives four infos and maxProgress 5;
                // each single fetch adds one step and the IncreaseProgress call below adds the
                // last.
                maxProgress = configurationThreadInfos.Count + 1;

                // Kept outside the inner try so the catch can read its AggregateException, since
                // awaiting it rethrows only the first inner exception.
                Task aggregationTask = null;
                try
                {
                    var configurationTasks = new List<Task>();

                    foreach (var configurationThreadInfo in configurationThreadInfos)
                    {
                        configurationTasks.Add(GetSingleConfigurationAsync(configurationThreadInfo, loginSettings, fetchType, unsecureDialogTheme, cancellationToken));
                    }
                    // All sites are fetched concurrently; GetSingleConfigurationAsync swallows
                    // non-cancellation errors inside its own try, so a fault here comes from
                    // cancellation or from code outside that try.
                    aggregationTask = Task.WhenAll(configurationTasks);
                    await aggregationTask;

                    Application.Logger?.LogInformation("******************************************** ParallelGroup:1 ***");

                    Application.Logger?.LogInformation("*** Get configuration from sites summary");
                    Application.Logger?.LogInformation("*** ------------------------------------------------------------");
                    Application.Logger?.LogInformation("*** Number of sites: {SitesCount}, Succeeded: {SucceededCount}, Failed: {FailedCount}",
                        configurationThreadInfos.Count,
                        configurationThreadInfos.Count(x => x.Success),
                        configurationThreadInfos.Count(x => !x.Success));
                    Application.Logger?.LogInformation("*** ------------------------------------------------------------");
                    Application.Logger?.LogInformation("*** Succeeded sites:");
                    // Sites are listed slowest first, using the elapsed time recorded in each
                    // fetch's finally block.
                    foreach (var configurationThreadInfo in configurationThreadInfos.Where(x => x.Success).OrderByDescending(x => x.ElapsedTimeMs))
                    {
                        Application.Logger?.LogInformation("*** Site: {SiteName} - {ElapsedTime} ms", configurationThreadInfo.ServerInfo.Name, configurationThreadInfo.ElapsedTimeMs);
                    }
                    Application.Logger?.LogInformation("*** ------------------------------------------------------------");
                    Application.Logger?.LogInformation("*** Failed sites:");
                    foreach (var configurationThreadInfo in configurationThreadInfos.Where(x => !x.Success).OrderByDescending(x => x.ElapsedTimeMs))
                    {
                        Application.Logger?.LogInformation("*** Site: {SiteName} - {ElapsedTime} ms", configurationThreadInfo.ServerInfo.Name, configurationThreadInfo.ElapsedTimeMs);
                    }
                    Application.Logger?.LogInformation("****************************************************************");
                }
                catch (OperationCanceledException)
                {
                    // A cancelled site abandons the whole load and returns null before the shared
                    // maps are touched.
                    return null;
                }
                catch (Exception ex)
                {
                    string messages = string.Empty;
                    int errorCount = 1;
                    // With two faulted sites, errorCount is 2 and both messages are joined by new
                    // lines; when the aggregation task holds no exception, the caught exception's
                    // message is used with a count of 1.
                    if (aggregationTask?.Exception?.InnerExceptions != null && aggregationTask.Exception.InnerExceptions.Any())
                    {
                        errorCount = aggregationTask.Exception.InnerExceptions.Count();
                        var flatten = aggregationTask.Exception.Flatten();
                        foreach (var inner in flatten.InnerExceptions)
                        {
                            messages += Environment.NewLine + inner.Message;
                        }
                    }
                    else
                    {
                        messages += Environment.NewLine + ex.Message;
                    }
                    Logger.LogError("ServerCommandController - {ErrorCount} error(s) occured in the {GetConfigurationsAsync} call. With the following message(s): {Messages}",
                        errorCount,
                        nameof(GetConfigurationsAsync),
                        messages);
                    // Returns null without rethrowing, so the outer
                    // HandleCommandExceptionIfNessesary is not reached for these errors.
                    return null;
                }
            }

            // One site reporting UserNotConfirmed cancels the whole login; the outer catch passes
            // this exception to HandleCommandExceptionIfNessesary.
            if (configurationThreadInfos.Any(x => x.ServerInfo.Error == ServerInfo.ErrorTypes.UserNotConfirmed))
            {
                throw new LoginCancelledException();
            }
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }
            // Final progress step, for assembling the master.
            IncreaseProgress();
            // On the first load there is no previous tree to compare; later loads remove children
            // that ServerInfoComparer finds in the old tree but not in the new one.
            if (_masterServerInfo != null)
            {
                //    remove all child servers that are no longer present..
                IEnumerable<IServerInfo> currentChildren = _masterServerInfo.Flatten().Select(x => x.Value);
                IEnumerable<IServerInfo> newChildren = serverInfosById.Select(x => x.Value);
                IEnumerable<IServerInfo> removedServerInfos = currentChildren.Except(newChildren, new ServerInfoComparer());
                foreach (IServerInfo siteServerInfo in removedServerInfos)
                    RemoveChildServer(siteServerInfo);
            }

            // Cleared before rebuilding; if the new structure has no configuration the controller
            // ends with no master, an empty map and a null result. _commandServices is not cleared
            // here.
            _masterServerInfo = null;
            _serverInfosById = new Dictionary<Guid, IServerInfo>();
            if (serverStructure != null && serverStructure.HasConfiguration)
            {
                // Gaps in the root's identity are filled from its configuration and the master
                // address, e.g. an empty server name becomes the upper-cased host of that address.
                if (string.IsNullOrEmpty(serverStructure.ConfigurationInfo.ServerName))
                {
                    serverStructure.ConfigurationInfo.ServerName = _masterCommandService.ServerAddress.Host.ToUpper(CultureInfo.CurrentCulture);
                }

                // The Id must be settled before the loop, which compares each site's Id with it to
                // tell the root from its children.
                if (serverStructure.Id == Guid.Empty)
                {
                    serverStructure.Id = serverStructure.ConfigurationInfo.ServerId;
                }

                if (string.IsNullOrEmpty(serverStructure.Name))
                {
                    serverStructure.Name = serverStructure.ConfigurationInfo.ServerName;
                }

                if (serverStructure.Uri == null)
                {
                    serverStructure.Uri = _masterCommandService.ServerAddress;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                // Every site, failed ones included, goes into _serverInfosById, but only
                // configured sites without an existing command service are registered and
                // announced; an Id already in _commandServices keeps its old service and fires no
                // events.
                foreach (var configurationThreadInfo in configurationThreadInfos)
                {
                    // make the servers available in the configuration as soon as they are finished
                    _serverInfosById.Add(configurationThreadInfo.ServerInfo.Id, configurationThreadInfo.ServerInfo);
                    if (configurationThreadInfo.ServerInfo.HasConfiguration && !_commandServices.ContainsKey(configurationThreadInfo.ServerInfo.Id))
                    {
                        _commandServices.Add(configurationThreadInfo.ServerInfo.Id, configurationThreadInfo.CommandService);

                        // The root is excluded from the child-added event.
                        if (configurationThreadInfo.ServerInfo.Id != serverStructure.Id)
                        {
                            FireChildServerAdded(configurationThreadInfo.ServerInfo);
                        }

                        if (configurationThreadInfo.CommandService.IdentityTokenCache != null)
                        {
                            FireIdentityTokenCacheChangedEvent(configurationThreadInfo.ServerInfo.Id);
                        }
                    }
                }

                // The master is published only after the loop, so _masterServerInfo is still null
                // while the events above fire.
                _masterServerInfo = serverStructure;
            }

            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            return _masterServerInfo;
        }
        catch (Exception ex)
        {
            // Any exception from the steps above, LoginCancelledException included, goes to
            // HandleCommandExceptionIfNessesary with the handleExceptions flag, and the method
            // then falls through to return null.
            HandleCommandExceptionIfNessesary(ex, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
        }
        return null;
    }

    /// <summary>
    /// Loads the configuration of one specific site
    /// </summary>
    /// <param name="serverId">Server id.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    internal async Task LoadSingleConfigurationAsync(Guid serverId, CancellationToken cancellationToken)
    {
        // Only sites known from the last full load are reloaded; an unknown id does nothing.
        if (_serverInfosById.TryGetValue(serverId, out var serverInfo))
        {
            // Each reload gets its own manager, using the apply-to-all dialog variant, and its
            // answer is read again at the end to decide the global setting.
            var unsecAllowManager = new AllowUnsecureConnectionManager(LoginUserActionRequiredDialogType.AllowUnsecureConnectionExplicitApplyToAllServersInfo);
            // The info starts without a command service, so the single fetch creates and logs in a
            // new one; a non-corporate server makes it fail with InvalidOperationException, which
            // it records as an error.
            var configurationThreadInfo = new ConfigurationThreadInfo(serverInfo, unsecAllowManager);

            try
            {
                await GetSingleConfigurationAsync(
                    configurationThreadInfo,
                    _controllerManager.ApplicationController.SystemInformation.LoginSettings,
                    ApplicationController.FetchType.OnlyServer,
                    _controllerManager.ThemeController.Theme,
                    cancellationToken);

            }
            catch (Exception)
            {
                // error handling done in "GetSingleConfigurationAsync"
            }

            // Success is judged by whether the server info now has a configuration, not by the
            // Success flag.
            if (configurationThreadInfo.ServerInfo.HasConfiguration)
            {
                // Same gap-filling as for the master in GetConfigurationsAsync, but upper-casing
                // with the invariant culture.
                if (string.IsNullOrEmpty(configurationThreadInfo.ServerInfo.ConfigurationInfo.ServerName))
                {
                    configurationThreadInfo.ServerInfo.ConfigurationInfo.ServerName = configurationThreadInfo.CommandService.ServerAddress.Host.ToUpper(CultureInfo.InvariantCulture);
                }

                if (configurationThreadInfo.ServerInfo.Id == Guid.Empty)
                {
                    configurationThreadInfo.ServerInfo.Id = configurationThreadInfo.ServerInfo.ConfigurationInfo.ServerId;
                }

                if (string.IsNullOrEmpty(configurationThreadInfo.ServerInfo.Name))
                {
                    configurationThreadInfo.ServerInfo.Name = configurationThreadInfo.ServerInfo.ConfigurationInfo.ServerName;
                }

                if (configurationThreadInfo.ServerInfo.Uri == null)
                {
                    configurationThreadInfo.ServerInfo.Uri = configurationThreadInfo.CommandService.ServerAddress;
                }

                _commandServices.Add(configurationThreadInfo.ServerInfo.Id, configurationThreadInfo.CommandService);
                // update ServerConfiguration to include child sites
                configurationThreadInfo.CommandService.SetLookupConfiguration(_controllerManager.ApplicationController.SystemInformation.ServerConfiguration);
                // With no master loaded the comparison against null is true, so the site counts as
                // a child.
                if (configurationThreadInfo.ServerInfo.Id != _masterServerInfo?.Id)
                {
                    FireChildServerAdded(configurationThreadInfo.ServerInfo);
                }

                if (configurationThreadInfo.CommandService.IdentityTokenCache != null)
                {
                    FireIdentityTokenCacheChangedEvent(serverInfo.Id);
                }

                // The merge into shared system information and its change event run through the
                // WPF application's dispatcher.
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() => { ApplySingleConfiguration(configurationThreadInfo.ServerInfo); });

                // Only a remembered choice to allow unsecure connections is made global through
                // LoginManager.
                if (unsecAllowManager.DetermineUserAllowsUnsecureConnection() && unsecAllowManager.RememberUserChoice)
                {
                    LoginManager.SetUnsecureConnectionAllowed(true);
                }
            }
        }
    }

    /// <summary>Applies a single configuration.</summary>
    /// <param name="serverInfo">Information describing the server.</param>
    private void ApplySingleConfiguration(IServerInfo serverInfo)
    {
        // A server without configuration changes nothing; otherwise it is merged into the shared
        // ServerConfiguration and listeners are notified. The cast requires the concrete
        // ApplicationController type.
        if (serverInfo.HasConfiguration)
        {
            _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AddConfiguration(serverInfo);
            ((ApplicationController.ApplicationController)_controllerManager.ApplicationController).FireSystemInformationChangedEvent();
        }
    }

    /// <summary>Gets a configuration asynchronous.</summary>
    /// <param name="loginSettings">The login settings.</param>
    /// <param name="fetchType">Type of the fetch.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="configurationThreadInfo" /> is <see langword="null" />.<br />or<br />
    /// <paramref name="loginSettings" /> is <see langword="null" />.
    /// </exception>
    private async Task GetSingleConfigurationAsync([NotNull] ConfigurationThreadInfo configurationThreadInfo, [NotNull] ILoginSettings loginSettings, ApplicationController.FetchType fetchType, ThemeType unsecureDialogTheme, CancellationToken cancellationToken)
    {
        // Times the whole call, failures included; the finally block stores the result in
        // ElapsedTimeMs for the summary log.
        var performanceLogger = new Stopwatch();
        performanceLogger.Start();

        // Success starts true and each failure path sets it to false; the null checks come after
        // this and outside the try, so null arguments throw past the error handling.
        configurationThreadInfo.Success = true;
        configurationThreadInfo.NullCheck();
        loginSettings.NullCheck();

        // An early cancel returns before the timer is stored and without a progress step.
        if (cancellationToken.IsCancellationRequested)
        {
            configurationThreadInfo.Success = false;
            return;
        }

        // The performance probe is resolved by counter name, started inside the try and finished
        // in the finally block.
        IPerformanceProbe fetchConfTime = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true).Counters["FetchConfigurationCameraTime"];
        try
        {
            fetchConfTime.Start();
            // A null command service marks a child site that must be connected here; only
            // corporate sites are accepted and any other type throws, which the catch below
            // records as a site error.
            if (configurationThreadInfo.CommandService == null)
            {
                // site we need to connect to the service

                if (configurationThreadInfo.ServerInfo.ServerType != ServerTypes.Corporate)
                {
                    throw new InvalidOperationException("ServerType not retrieved from GetMasterSlaveStructure");
                }

                // A stale service registered for the same Id is removed before a new one is
                // created.
                if (_commandServices.ContainsKey(configurationThreadInfo.ServerInfo.Id))
                {
                    RemoveChildServer(configurationThreadInfo.ServerInfo);
                }

                // Child-site credentials are built from the master service's credentials.
                var clientCredentials = new ClientCredentials(_masterCommandService.Credentials);
                var commandService = CreateChildSiteCommandService(configurationThreadInfo.ServerInfo, clientCredentials);
                try
                {
                    commandService.ServerType = ServerTypes.Corporate; //This needs to come before Initialzie
                    await commandService.InitializeAsync(cancellationToken).ConfigureAwait(false);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        // This return leaves the method directly: the finally block still records
                        // time, but CommandService stays null and no progress step is taken.
                        return;
                    }

                    // The first login uses the stored decision without showing a prompt.
                    bool allowUnsecureConnection = configurationThreadInfo.AllowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection();
                    try
                    {
                        try
                        {
                            await InternalLoginAsync(commandService, configurationThreadInfo.ServerInfo, allowUnsecureConnection, cancellationToken);
                        }
                        catch (Exception ex) when (ex is TokenException tokenException && tokenException.Result == InitializeResult.CannotEstablishSecuredConnection || ex is CommandAPIVMOUnsecureConnectionNotAllowedException)
                        {
                            // The user is asked, in the given theme; on consent the login is
                            // retried once without requiring security, otherwise the original
                            // exception is rethrown.
                            if (configurationThreadInfo.AllowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection(true, unsecureDialogTheme))
                            {
                                allowUnsecureConnection = true;
                                await InternalLoginAsync(commandService, configurationThreadInfo.ServerInfo, true, cancellationToken);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                    catch (CommandApiDualAuthorizationRequiredException authRequiredex)
                    {
                        // Read again because the prompt above may have changed the decision.
                        allowUnsecureConnection = configurationThreadInfo.AllowUnsecureConnectionManager.DetermineUserAllowsUnsecureConnection();

                        string dualAuthorizationId;
                        try
                        {
                            dualAuthorizationId = await AuthorizeChildSiteUserAsync(commandService.DomainAndUserName, commandService.ServerAddress, loginSettings.AuthorizerCredential, allowUnsecureConnection, cancellationToken);
                            commandService.SetDualAuthorizationId(dualAuthorizationId);
                        }
                        catch (TokenException tex)
                        {
                            // AccountLocked maps to AccountLocked, either password-change result
                            // maps to PasswordChangeRequired, and any other result maps to
                            // NoValidCredentials.
                            if (tex.Result == InitializeResult.AccountLocked)
                            {
                                throw new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.AccountLocked);
                            }
                            else if (tex.Result == InitializeResult.PasswordChangeRequiredInsecure || tex.Result == InitializeResult.PasswordChangeRequiredSecure)
                            {
                                throw new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.PasswordChangeRequired);
                            }
                            else
                            {
                                throw new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.NoValidCredentials);
                            }
                        }
                        catch (CommandAPIUnauthorizedException unauthEx)
                        {
                            throw new CommandApiDualAuthorizationRejectedException(DualAuthorizationRejectReasonType.NoValidCredentials);
                        }

                        await InternalLoginAsync(commandService, configurationThreadInfo.ServerInfo, allowUnsecureConnection, cancellationToken);
                    }
                }
                catch (Exception ex)
                {
                    // A failed initialization or login disposes the new service before rethrowing;
                    // the outer catch then records the error.
                    commandService.Dispose();
                    throw;
                }
                // Events are registered only after a successful login, and then the service is
                // stored on the info for the steps below.
                InternalRegisterEvents(commandService);
                configurationThreadInfo.CommandService = commandService;
            }

            // The helper and Uri come from the command service for the master and for child sites
            // alike.
            configurationThreadInfo.ServerInfo.ConfigurationHelper = configurationThreadInfo.CommandService.CreateConfigurationHelper();
            configurationThreadInfo.ServerInfo.Uri = configurationThreadInfo.CommandService.ServerAddress;

            if (cancellationToken.IsCancellationRequested)
            {
                // At this point a cancel throws LoginCancelledException instead of returning.
                throw new LoginCancelledException();
            }

            // Only IS and Corporate servers are handled; any other type becomes a recorded site
            // error.
            if (configurationThreadInfo.CommandService.ServerType != ServerTypes.IS &&
                configurationThreadInfo.CommandService.ServerType != ServerTypes.Corporate)
            {
                throw new Exception("Unknown server type.");
            }

            if (IsCorporateLiveSite(configurationThreadInfo))
            {
                Logger.LogDebug("Prepare system for {Host}", configurationThreadInfo.CommandService.ServerAddress.Host);
            }
            IConfigurationInfo deviceConfiguration;
            // With cache support the fetcher gets GetConfigurationAsync as a delegate and decides
            // how to obtain the configuration; otherwise the server is asked directly.
            if (configurationThreadInfo.CommandService.ServerSupportsCache)
            {
                deviceConfiguration = await _deviceConfigurationFetcher.FetchDeviceConfigurationAsync(loginSettings, configurationThreadInfo.CommandService.GetConfigurationAsync, configurationThreadInfo.ServerInfo, fetchType, cancellationToken);
            }
            else
            {
                deviceConfiguration = await configurationThreadInfo.CommandService.GetConfigurationAsync(cancellationToken);
            }
            
            if (IsCorporateLiveSite(configurationThreadInfo))
            {
                Logger.LogDebug("Deviceconfiguration recieved for {Host}", configurationThreadInfo.CommandService.ServerAddress.Host);
            }
            // Times are converted and data translated before the configuration is stored on the
            // server info.
            ConvertResultDateTimesToLocalTime(deviceConfiguration);
            TranslateConfigurationData(deviceConfiguration);

            configurationThreadInfo.ServerInfo.ConfigurationInfo = deviceConfiguration;

            var serviceRegistrations = await GetRegistrationServiceAddressesAndDataAsync(configurationThreadInfo.CommandService, cancellationToken);
            configurationThreadInfo.ServerInfo.ServiceRegistrations.AddServiceRegistration(serviceRegistrations);
            // The command service takes its ServerId from the fetched configuration.
            configurationThreadInfo.CommandService.ServerId = deviceConfiguration.ServerId;
            configurationThreadInfo.ServerInfo.ServerProductInfo = await GetServerProductInfoAsync(configurationThreadInfo.CommandService, cancellationToken);
            configurationThreadInfo.ServerInfo.ProtocolVersion = await configurationThreadInfo.CommandService.GetProtocolVersionAsync(cancellationToken);

            // NoError is set only after every fetch step has succeeded.
            configurationThreadInfo.ServerInfo.Error = ServerInfo.ErrorTypes.NoError;
        }
        catch (OperationCanceledException)
        {
            // Cancellation resets the info, clears Success and rethrows so the caller's WhenAll
            // sees it; the progress step at the end is skipped.
            Reinitialize(configurationThreadInfo);
            configurationThreadInfo.Success = false;
            throw;
        }
        catch (Exception ex)
        {
            Reinitialize(configurationThreadInfo);
            // Other errors are turned into a server-info error type and swallowed; callers read
            // Success and Error, and the UserNotConfirmed check in GetConfigurationsAsync relies
            // on this mapping.
            configurationThreadInfo.ServerInfo.Error = VmoExceptionsConverter.ParseExceptionToServerInfoError(ex);
            try
            {
                // The diagnostic log is wrapped so a NullReferenceException while building it
                // cannot escape the handler.
                string type = ex.GetType().FullName;
                string exinnertype = ex.InnerException != null ? ex.InnerException.GetType().FullName : "";
                string exinnermsg = ex.InnerException != null ? ex.InnerException.Message : "";
                Logger.LogDebug("ServerCommandController.GetSingleConfiguration - Error when connecting to server, id={Id} name={Name} uri={Uri} error={Error}, ExceptionType={ExType}, ExceptionMessage={Message}, InnerExceptionType={InnerExType}, InnerExceptionMessage={InnerExMessage}",
                    configurationThreadInfo.ServerInfo.Id,
                    configurationThreadInfo.ServerInfo.Name,
                    configurationThreadInfo.ServerInfo.Uri,
                    configurationThreadInfo.ServerInfo.Error,
                    type,
                    ex.Message,
                    exinnertype,
                    exinnermsg);
            }
            catch (NullReferenceException) { }
            configurationThreadInfo.Success = false;
        }
        finally
        {
            // Runs on every path, including the early return after initialization.
            fetchConfTime.Finish();
            configurationThreadInfo.ElapsedTimeMs = performanceLogger.ElapsedMilliseconds;
        }
        // Reached after success or a swallowed error; cancellation throws past it.
        IncreaseProgress();
    }

    [NotNull]
    private static async Task<ServerProductInfo> GetServerProductInfoAsync([NotNull] ICommandService commandService, CancellationToken cancellationToken)
    {
        // The product name, version parts and product code are copied into a ServerProductInfo;
        // the two remaining string fields are left empty.
        ProductInfo productInfo = await commandService.GetProductInfoAsync(cancellationToken).ConfigureAwait(false);

        return new ServerProductInfo(productInfo.ProductName, "", productInfo.MajorVersion, productInfo.MinorVersion,
            productInfo.ServiceVersion, string.Empty, productInfo.ProductCode);
    }

    private static bool IsCorporateLiveSite(ConfigurationThreadInfo configurationThreadInfo)
    {
        // True for a corporate service with a known address; used only to decide whether the debug
        // logs are written.
        return configurationThreadInfo.CommandService.ServerType == ServerTypes.Corporate
            && configurationThreadInfo.CommandService.ServerAddress != null;
    }
}
}
