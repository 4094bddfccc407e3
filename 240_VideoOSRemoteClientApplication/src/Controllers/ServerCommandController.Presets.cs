/*
 * Sends PTZ preset commands, map placement and coverage updates, and a few master-server queries
 * to the right server's command service, and turns failures into messages for the user. Each
 * preset method finds the command service for the device's server and records that server's id, so
 * a failure can be tied to it. Failures go to HandleCommandExceptionIfNessesary, which either
 * rethrows or logs and displays text chosen by exception type. Async preset variants return at
 * once and report through a callback wrapped in AsyncObjectState.
 * HandleCommandExceptionIfNessesary and HandleCallbackException share _unavailableServers and
 * switch the thread's UI culture to the selected language before reading localized strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Common.Login;
using VideoOS.Common.State;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Common.CommandApi;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.resources;
using VideoOS.Utilities.Validation;
using Task = System.Threading.Tasks.Task;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;

namespace VideoOS.RemoteClient.Application.Controllers
{
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        /// <summary>
        /// Asks the server that hosts deviceId for its presets. If no command service is found, or
        /// an error is handled instead of rethrown, an empty read-only collection comes back rather
        /// than null, so callers can always enumerate the result.
        /// </summary>
        public ReadOnlyCollection<Preset> PresetsGet(Guid deviceId, bool handleExceptions)
        {
            // Starts as Guid.Empty so that a failure during the service lookup is reported with no
            // server attached; the shared handler then skips its per-server connection check.
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    // The collection from the command service is passed through unchanged; no copy
                    // or filtering happens here.
                    var result = commandService.PresetsGet(deviceId);
                    return result;
                }
            }
            catch (Exception ex)
            {
                // With handleExceptions false the handler rethrows and the empty-collection return
                // below is not reached; with true it is reached after the error is shown or
                // quietly ignored.
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return new ReadOnlyCollection<Preset>(new List<Preset>());
        }

        /// <summary>
        /// Overload without caller state; forwards null as asyncState to the full version.
        /// </summary>
        public void AsyncPresetCreate(Guid deviceId, string presetName, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            AsyncPresetCreate(deviceId, presetName, resultCallbackEventHandler, null);
        }

        /// <summary>
        /// Starts preset creation and returns before the server answers; the outcome reaches
        /// resultCallbackEventHandler through the AsyncObjectState. When no command service matches
        /// the device, nothing is sent and this method does not invoke the callback itself.
        /// </summary>
        public void AsyncPresetCreate(Guid deviceId, string presetName, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    // asyncState travels with the callback in AsyncObjectState so the handler can
                    // tell which request it is answering.
                    commandService.AsyncPresetCreate(deviceId, presetName, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception ex)
            {
                // Always passes true, so a synchronous dispatch failure is displayed instead of
                // thrown; only an OperationCanceledException escapes, because the handler rethrows
                // cancellation first.
                HandleCommandExceptionIfNessesary(ex, true, serverId, new PresetsErrorInformation());
            }
            return;
        }

        /// <summary>
        /// Returns the id the server assigns to the new preset. Guid.Empty means no command service
        /// was found for the device or an error was handled, so callers should treat Guid.Empty as
        /// failure.
        /// </summary>
        public Guid PresetCreate(Guid deviceId, string presetName, bool handleExceptions)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    // Returning inside the try means a server error skips this line and lands in
                    // the catch, which leads to the Guid.Empty return below.
                    return commandService.PresetCreate(deviceId, presetName);
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Overload without caller state; forwards null as asyncState.
        /// </summary>
        public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            AsyncPresetUpdatePosition(deviceId, presetId, resultCallbackEventHandler, null);
        }

        /// <summary>
        /// Asks the server to store the camera's current position under an existing preset, without
        /// waiting; the result goes to the callback. The error and no-service handling match
        /// AsyncPresetCreate.
        /// </summary>
        public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.AsyncPresetUpdatePosition(deviceId, presetId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new PresetsErrorInformation());
            }
            return;
        }

        /// <summary>
        /// True only when the server call returns without throwing. False covers both a device with
        /// no command service and a handled error, so the caller cannot tell these apart from the
        /// return value.
        /// </summary>
        public bool PresetUpdatePosition(Guid deviceId, Guid presetId, bool handleExceptions)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    // The command service result is not inspected; success is judged only by the
                    // absence of an exception.
                    commandService.PresetUpdatePosition(deviceId, presetId);
                    return true;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return false;
        }

        /// <summary>
        /// Overload without caller state; forwards null as asyncState.
        /// </summary>
        public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string presetName, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            AsyncPresetUpdateName(deviceId, presetId, presetName, resultCallbackEventHandler, null);
        }

        /// <summary>
        /// Renames a preset asynchronously; presetName is passed to the command service as given,
        /// with no validation here.
        /// </summary>
        public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string presetName, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.AsyncPresetUpdateName(deviceId, presetId, presetName, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new PresetsErrorInformation());
            }
            return;
        }

        /// <summary>
        /// Synchronous rename. It returns true once the server call completes and false on a
        /// missing service or a handled error, in the same way as PresetUpdatePosition.
        /// </summary>
        public bool PresetUpdateName(Guid deviceId, Guid presetId, string presetName, bool handleExceptions)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.PresetUpdateName(deviceId, presetId, presetName);
                    return true;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return false;
        }

        /// <summary>
        /// Overload without caller state; forwards null as asyncState.
        /// </summary>
        public void AsyncPresetDelete(Guid deviceId, Guid presetId, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            AsyncPresetDelete(deviceId, presetId, resultCallbackEventHandler, null);
        }

        /// <summary>
        /// Deletes a preset asynchronously. The result, including any server-side failure, reaches
        /// the caller only through the callback.
        /// </summary>
        public void AsyncPresetDelete(Guid deviceId, Guid presetId, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.AsyncPresetDelete(deviceId, presetId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new PresetsErrorInformation());
            }
            return;
        }

        /// <summary>
        /// Synchronous delete. True means the command service call did not throw; false means no
        /// service was found for the device or the error was handled.
        /// </summary>
        public bool PresetDelete(Guid deviceId, Guid presetId, bool handleExceptions)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.PresetDelete(deviceId, presetId);
                    return true;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return false;
        }

        /// <summary>
        /// Overload without caller state; forwards null as asyncState.
        /// </summary>
        public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, ResultCallbackEventHandler resultCallbackEventHandler)
        {
            AsyncPresetsOrder(deviceId, presetIds, resultCallbackEventHandler, null);
        }

        /// <summary>
        /// Sends a new preset ordering for the device asynchronously; the presetIds array is passed
        /// on as is.
        /// </summary>
        public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.AsyncPresetsOrder(deviceId, presetIds, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, true, serverId, new PresetsErrorInformation());
            }
            return;
        }

        /// <summary>
        /// Synchronous reorder. It returns true when the call completes and false when no service
        /// was found or an error was handled.
        /// </summary>
        public bool PresetsOrder(Guid deviceId, Guid[] presetIds, bool handleExceptions)
        {
            var serverId = Guid.Empty;
            try
            {
                var commandService = GetCommandServiceFromDeviceId(deviceId);
                if (commandService != null)
                {
                    //Need communication with the server that contains the device info.
                    serverId = commandService.ServerId;
                    commandService.PresetsOrder(deviceId, presetIds);
                    return true;
                }
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, serverId, new PresetsErrorInformation());
            }
            return false;
        }

        /// <summary>
        /// Goes to the master server's command service rather than a device's server, so failures
        /// are tied to MasterServerId and described with ConfigurationErrorInformation. A handled
        /// error yields a default-constructed ClientProfile, not null.
        /// </summary>
        public async Task<ClientProfile> GetClientProfileAsync(bool withSetting, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            try
            {
                // Cancellation through cancellationToken surfaces as an
                // OperationCanceledException, which the handler always rethrows whatever
                // handleExceptions says.
                return await _masterCommandService.GetClientProfileAsync(withSetting, cancellationToken);
            }
            catch (Exception ex)
            {
                HandleCommandExceptionIfNessesary(ex, handleExceptions, MasterServerId, new ConfigurationErrorInformation());
            }
            return new ClientProfile();
        }


        /// <summary>
        /// Uses inputId both to locate the owning server and as the command argument. The GIS point
        /// is sent in its ToString form, so the service receives text, not a structured value.
        /// </summary>
        public async Task<bool> UpdateInputPositionAsync(Guid inputId, Shared.Gis.GisPoint gisPoint, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                inputId,
                async commandService => await commandService.UpdateInputPositionAsync(inputId, gisPoint.ToString(), cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the icon number to the input's server unchanged; any range check on icon happens
        /// outside this method.
        /// </summary>
        public async Task<bool> UpdateInputIconAsync(Guid inputId, int icon, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                inputId,
                async commandService => await commandService.UpdateInputIconAsync(inputId, icon, cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Same pattern as the input version: locate the server by outputId and send the point as
        /// its string form.
        /// </summary>
        public async Task<bool> UpdateOutputPositionAsync(Guid outputId, Shared.Gis.GisPoint gisPoint, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                outputId,
                async commandService => await commandService.UpdateOutputPositionAsync(outputId, gisPoint.ToString(), cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the output icon number to the output's server unchanged.
        /// </summary>
        public async Task<bool> UpdateOutputIconAsync(Guid outputId, int icon, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                outputId,
                async commandService => await commandService.UpdateOutputIconAsync(outputId, icon, cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Microphone counterpart of the position update; the point is sent as text.
        /// </summary>
        public async Task<bool> UpdateMicrophonePositionAsync(Guid microphoneId, Shared.Gis.GisPoint gisPoint, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                microphoneId,
                async commandService => await commandService.UpdateMicrophonePositionAsync(microphoneId, gisPoint.ToString(), cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Microphone counterpart of the icon update.
        /// </summary>
        public async Task<bool> UpdateMicrophoneIconAsync(Guid microphoneId, int icon, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                microphoneId,
                async commandService => await commandService.UpdateMicrophoneIconAsync(microphoneId, icon, cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Camera counterpart of the position update; cameraId picks the server and is also the
        /// command argument.
        /// </summary>
        public async Task<bool> UpdateCameraPositionAsync(Guid cameraId, Shared.Gis.GisPoint gisPoint, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                cameraId,
                async commandService => await commandService.UpdateCameraPositionAsync(cameraId, gisPoint.ToString(), cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Updates the camera's short name on its server; shortName is marked NotNull and checked
        /// before any lookup.
        /// </summary>
        public async Task<bool> UpdateCameraShortNameAsync(Guid cameraId, [NotNull] string shortName, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            // Runs before InvokeCommandServiceAndVerifyAsync, so a null name fails here without
            // contacting a server or going through the error handler.
            shortName.NullCheck(nameof(shortName));
            
            return await InvokeCommandServiceAndVerifyAsync(
                cameraId,
                async commandService => await commandService.UpdateCameraShortNameAsync(cameraId, shortName, cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Camera counterpart of the icon update.
        /// </summary>
        public async Task<bool> UpdateCameraIconAsync(Guid cameraId, int icon, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            return await InvokeCommandServiceAndVerifyAsync(
                cameraId,
                async commandService => await commandService.UpdateCameraIconAsync(cameraId, icon, cancellationToken).ConfigureAwait(false),
                handleExceptions).ConfigureAwait(false);
        }

        /// <summary>
        /// Synchronous update of the coverage direction alone; depth and field of view stay as they
        /// are.
        /// </summary>
        public bool UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection, bool handleExceptions = true)
        {
            return InvokeCommandServiceAndVerify(cameraId, commandService => 
                commandService.UpdateCameraCoverageDirection(cameraId, coverageDirection), handleExceptions);
        }

        /// <summary>
        /// Synchronous update of the coverage depth alone.
        /// </summary>
        public bool UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth, bool handleExceptions = true)
        {
            return InvokeCommandServiceAndVerify(cameraId, commandService => 
                commandService.UpdateCameraCoverageDepth(cameraId, coverageDepth), handleExceptions);
        }

        /// <summary>
        /// Synchronous update of the coverage field of view alone.
        /// </summary>
        public bool UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView, bool handleExceptions = true)
        {
            return InvokeCommandServiceAndVerify(cameraId, commandService => 
                commandService.UpdateCameraCoverageFieldOfView(cameraId, coverageFieldOfView), handleExceptions);
        }

        /// <summary>
        /// Sends direction, depth and field of view in a single command rather than three separate
        /// calls.
        /// </summary>
        public bool UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView, bool handleExceptions = true)
        {
            return InvokeCommandServiceAndVerify(cameraId, commandService =>
                commandService.UpdateCameraCoverage(cameraId, direction, depth, fieldOfView), handleExceptions);
        }

        /// <summary>
        /// Asks the master server whether the current session may lift privacy masks; a missing
        /// master service is turned into a connection-failure exception so that it takes the same
        /// catch path as a server error.
        /// </summary>
        public virtual bool HasLiftPrivacyMaskPermission(bool handleExceptions = true)
        {
            try
            {
                if (_masterCommandService is not null)
                {
                    return _masterCommandService.HasLiftPrivacyMaskPermission();
                }
                
                // if commandservice is null it is offline or client server access not allowed so no proxing can be performed
                throw new CommandAPIVMOConnectionFailureException();
            }
            catch (Exception ex)
            {
                // CommandAPIVMO exceptions propagate to the caller whatever handleExceptions says;
                // the device-not-found subtype is excluded and goes to the shared handler like any
                // other error.
                if (ex is CommandAPIVMOException and not CommandAPIVMODeviceNotFoundException)
                {
                    throw;
                }
                HandleCommandExceptionIfNessesary(ex, handleExceptions, _masterCommandService.ServerId, new UpdateDeviceErrorInformation());
            }
            // default is false, so a handled error reads as no permission.
            return default;
        }

        /// <summary>
        /// Checks the permission for a different user's credentials. It validates them, logs in to
        /// the identity server at the master server's address to get a token cache, asks the master
        /// server using that token, and disposes the token cache in the finally block whether the
        /// query returns or throws.
        /// </summary>
        public virtual async Task<bool> HasLiftPrivacyMaskPermission(string username, SecureString password, AuthenticationType authenticationType, CancellationToken cancellationToken, bool handleExceptions = true)
        {
            try
            {
                var clientCredentials = new ClientCredentials(authenticationType, new NetworkCredential(username, password));
                // Validation runs before the master-service check, so bad credentials fail first
                // even when offline.
                ValidateCredentials(clientCredentials);

                // if commandservice is null it is offline or client server access not allowed so no proxing can be performed
                if (_masterCommandService is null)
                {
                    throw new CommandAPIVMOConnectionFailureException();
                }

                // Whether an unsecure connection is allowed comes from LoginManager. The returned
                // isUnsecure and tokenCache are then passed to the permission query.
                var (tokenCache, isUnsecure, idpInfo) = await AttemptLoginToIdentityServerAsync(clientCredentials, _masterCommandService.ServerAddress, LoginManager.IsUnsecureConnectionAllowed(), string.Empty, false, cancellationToken);
                try
                {
                    // The field is read again after the await, and the connection-failure throw
                    // below covers the case where it is null at this point.
                    if (_masterCommandService is not null)
                    {
                        return _masterCommandService.HasLiftPrivacyMaskPermission(isUnsecure, tokenCache);
                    }
                }
                finally
                {
                    if (tokenCache is not null)
                    {
                        // Disposing here ties the token's lifetime to this one check; the
                        // permission result is already computed when the finally block runs.
                        tokenCache.Dispose();
                    }
                }
                
                // if commandservice is null it is offline or client server access not allowed so no proxing can be performed
                throw new CommandAPIVMOConnectionFailureException();
            }
            catch (Exception ex)
            {
                // Matching TokenException results return false at once, before the VMO rethrow and
                // the shared handler, so no second message is shown. Other TokenException results
                // continue to the checks below.
                if (ex is TokenException tex)
                {
                    // These information messages are already handled in the login process.
                    if (tex.Result == InitializeResult.AccountLocked
                        || tex.Result == InitializeResult.PasswordChangeRequiredInsecure
                        || tex.Result == InitializeResult.PasswordChangeRequiredSecure
                        || tex.Result == InitializeResult.Unauthorized)
                    {
                        return default;
                    }
                }
                // Same rethrow rule as the parameterless overload: VMO exceptions other than
                // device-not-found go straight to the caller.
                if (ex is CommandAPIVMOException and not CommandAPIVMODeviceNotFoundException)
                {
                    throw;
                }
                // The null-conditional maps a missing master service to Guid.Empty, which makes
                // the handler skip its connection check.
                HandleCommandExceptionIfNessesary(ex, handleExceptions, _masterCommandService?.ServerId ?? Guid.Empty, new UpdateDeviceErrorInformation());
            }
            return default;
        }

        /// <summary>
        /// Registers plugin integration definitions with the master server. It returns true when
        /// the call completes and false when an error was handled; a missing master service becomes
        /// a connection-failure exception.
        /// </summary>
        public bool RegisterPluginIntegrations(IEnumerable<PluginDefinition> integrationsToRegister, bool handleExceptions = true)
        {
            try
            {
                if (_masterCommandService is not null)
                {
                    _masterCommandService.RegisterPluginIntegrations(integrationsToRegister);
                    return true;
                }
                
                // if commandservice is null it is offline or client server access not allowed so no proxing can be performed
                throw new CommandAPIVMOConnectionFailureException();
            }
            catch (Exception ex)
            {
                // VMO exceptions other than device-not-found are rethrown regardless of
                // handleExceptions, as in HasLiftPrivacyMaskPermission.
                if (ex is CommandAPIVMOException and not CommandAPIVMODeviceNotFoundException)
                {
                    throw;
                }
                HandleCommandExceptionIfNessesary(ex, handleExceptions, _masterCommandService.ServerId, new UpdateDeviceErrorInformation());
            }
            return default;
        }

        /// <summary>
        /// Builds and shows a user message for an exception delivered to an async result callback.
        /// It first lets errorInformation interpret communication error codes, then takes the
        /// message id and failure text from it, and then chooses the text by exception type. Unlike
        /// HandleCommandExceptionIfNessesary, it never rethrows.
        /// </summary>
        protected void HandleCallbackException(Exception e, ICommandService commandService, IErrorInformation errorInformation)
        {
            var message = string.Empty;
            var failureText = string.Empty;
            // Default message id, used only when errorInformation is null.
            var messageId = "7FE96029-3433-482C-AD28-552086232884";
            var hasReason = false;
            // Resource strings are looked up in the thread's CurrentUICulture, so the thread is
            // switched to the selected language before any message text is read.
            if (Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage)
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
            if (errorInformation != null)
            {
                if (e is CommandAPICommunicationException ce)
                {
                    // Feeding the error and sub-error numbers lets errorInformation report through
                    // HasReason whether it has a specific reason text for this failure.
                    errorInformation.UpdateError(ce.ErrorNumber, ce.SubErrorNumber);
                    hasReason = errorInformation.HasReason;
                }
                messageId = errorInformation.MessageId;
                if (!string.IsNullOrEmpty(errorInformation.FailureText))
                    failureText = errorInformation.FailureText;
            }

            // The type tests run in order, so an exception matching an earlier branch never
            // reaches the general CommandAPIException branch.
            if (e is CommandAPIOfflineUnknownException)
            {
                // When errorInformation was null, failureText is empty and the message begins with
                // a space followed by the resource text, for example " " plus
                // ServerRequestFailedTextForUnknown.
                message = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText,
                    Strings.ServerRequestFailedTextForUnknown);
                Logger.LogError("ServerCommandController-HandleCallbackException: An exception occured and it is most likely something with the project file to do. Message: {Message}. Information to user: {UserMessage}", e.Message, message);
            }
            else if (e is CommandAPIOfflineDatabaseException)
            {
                message = Strings.OfflineDatabaseExceptionMessage;
                Logger.LogError("ServerCommandController-HandleCallbackException: An exception occured in offline. Message: {Message}. Information to user: {UserMessage}", e.Message, message);
            }
            else if (e is CommandAPIInternalUnreachableServerException)
            {
                // An unreachable server switches the message id to the server-unavailable one. The
                // server is marked unavailable only when a command service with a non-empty id is
                // known.
                messageId = _serverUnavailableMessageId;
                if (commandService != null && commandService.ServerId != Guid.Empty)
                    _unavailableServers.Add(commandService.ServerId);
                message = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText,
                    Strings.ServerRequestFailedTextDefault);
                Logger.LogError("ServerCommandController-HandleCallbackException: Server unreachable exception. Message: {Message}. Information to user: {UserMessage}", e.Message, message);
            }
            else if (e is CommandAPIException)
            {
                // When errorInformation supplied a specific reason, its failure text is shown
                // alone; otherwise the generic communication-failure text is appended.
                if (hasReason)
                    message = failureText;
                else
                    message = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText,
                        Strings.ServerRequestFailedTextForCommandAPICommunicationException);
                Logger.LogError("ServerCommandController-HandleCallbackException: Server unreachable exception. Message: {Message}. Information to user: {UserMessage}", e.Message, message);
            }
            else
            {
                // Exceptions of any other type get the unknown-failure text but, unlike the
                // branches above, write no log entry.
                message = String.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText,
                    Strings.ServerRequestFailedTextForUnknown);
            }

            // DisplayErrorMessage is skipped when the composed message is blank.
            if (!string.IsNullOrWhiteSpace(message))
            {
                DisplayErrorMessage(message, messageId);
            }
        }

        /// <summary>
        /// Central error path for synchronous and dispatch-time failures. Cancellation is always
        /// rethrown. With handleExceptions false every exception is rethrown. Otherwise ignorable
        /// and login-cancelled exceptions return quietly without logging, and the rest are logged
        /// and shown with text chosen first by server reachability and then by exception type.
        /// </summary>
        public void HandleCommandExceptionIfNessesary(Exception e, bool handleExceptions, Guid serverId, IErrorInformation errorInformation)
        {
            // OperationCanceledException is the base class for "command cancelled"-exception, so it is important to handle this first.
            if (e is OperationCanceledException)
            {
                // always rethrow and leave it to the caller to handle the cancellation
                throw e;
            }

            // The else branch of this test rethrows, so callers passing false must catch the
            // original exception themselves.
            if (handleExceptions)
            {
                var message = "";
                // Default message id, used when errorInformation is null and no branch below
                // replaces it.
                var messageId = "D8680C52-C01E-42E7-8A52-5E12D31D5609";
                // Resource text below resolves through CurrentUICulture, so the thread is switched
                // to the selected language first.
                if (Thread.CurrentThread.CurrentUICulture != LanguageControl.SelectedLanguage)
                    Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;

                // These checks come before LogException, so ignorable and login-cancelled
                // exceptions leave no log entry and show nothing.
                if (e is IgnorableAPIVMOException or IgnorableAPIGatewayException)
                    return;

                if (e is LoginCancelledException)
                    return;

                LogException(e);

                if (errorInformation != null)
                {
                    // The trailing space separates the failure text from the resource text
                    // appended later. Branches that assign instead of appending (offline unknown,
                    // offline database, not-authorized) drop the failure text entirely.
                    message = errorInformation.FailureText + " ";
                    messageId = errorInformation.MessageId;
                }

                // A known server that has lost its connection takes priority over the exception
                // type: the server is marked unavailable, the generic server-failure text is shown
                // under the server-unavailable id, and the type branches are skipped. Guid.Empty
                // skips this check.
                if (serverId != Guid.Empty)
                {
                    var hasConnection = HasConnectionToServer(serverId);
                    if (!hasConnection)
                    {
                        message += Controllers.resources.Strings.ServerRequestFailedTextDefault;
                        _unavailableServers.Add(serverId);
                        DisplayErrorMessage(message, _serverUnavailableMessageId);
                        return;
                    }
                }
                // Specific CommandAPI types are tested before the general CommandAPIException
                // branch near the end, so a subclass matched earlier gets its own text.
                if (e is CommandAPIOfflineUnknownException)
                {
                    message = Controllers.resources.Strings.ServerRequestFailedTextForUnknown;
                }
                else if (e is CommandAPIOfflineDatabaseException)
                {
                    message = Controllers.resources.Strings.OfflineDatabaseExceptionMessage;
                }
                else if (e is CommandAPICommunicationException or CommandAPIVMOException)
                {
                    message += Controllers.resources.Strings.ServerRequestFailedTextForCommandAPICommunicationException;
                }
                else if (e is CommandAPIInternalException)
                {
                    // Internal command failures are treated as server outages: the message id
                    // switches and serverId joins _unavailableServers.
                    messageId = _serverUnavailableMessageId;
                    _unavailableServers.Add(serverId);
                    message += Controllers.resources.Strings.ServerRequestFailedTextDefault;
                }
                else if (e is CommandApiServiceNotStartedException)
                {
                    // Adds the text for a service that has not been started, after the failure
                    // text.
                    message += Controllers.resources.Strings.ServerRequestFailedServiceNotStarted;
                }
                else if (e is CommandAPIInternalUnreachableServerException)
                {
                    // Unreachable-server exceptions here only append web-exception text, without
                    // marking the server unavailable; HandleCallbackException does mark it in its
                    // own branch.
                    message += Controllers.resources.Strings.ServerRequestFailedTextForSystemNetWebException;
                }
                else if (e is CommandAPITimeProfileException)
                {
                    // Adds the time-profile failure text, after the failure text.
                    message += Controllers.resources.Strings.ServerRequestFailedTextForTimeprofile;
                }
                else if (e is CommandAPIUnauthorizedException)
                {
                    // An unauthorized command API call appends the not-allowed text after the
                    // failure text.
                    message += Controllers.resources.Strings.ErrorInformationNotAllowed;
                }
                else if (e is CommandAPIException)
                {
                    // Any other CommandAPIException is handled like a server outage: the id
                    // switches, serverId is marked unavailable, and the generic text is appended.
                    messageId = _serverUnavailableMessageId;
                    _unavailableServers.Add(serverId);
                    message += Controllers.resources.Strings.ServerRequestFailedTextDefault;
                }
                else if (e is Platform.NotAuthorizedDRARIVELException)
                {
                    // The not-authorized platform exception replaces the whole message with the
                    // not-allowed text, dropping the failure text.
                    message = Controllers.resources.Strings.ErrorInformationNotAllowed;
                }
                else
                {
                    // Unrecognized exception types keep the failure text and add the generic
                    // unknown-failure text.
                    message += Controllers.resources.Strings.ServerRequestFailedTextForUnknown;
                }
                // Exactly one message is shown on every path that gets past the ignorable checks
                // and the connection check.
                DisplayErrorMessage(message, messageId);
            }
            else
                throw e;
        }
    }
}
