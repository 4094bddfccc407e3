/*
 * Fetches the service registration service list from an ICommandService and decides how each
 * failure reaches the caller. Success returns the service's array. A communication fault whose
 * innermost exception is a FaultException<ExceptionDetail> with the code prefix below becomes a
 * null result. An innermost EndpointNotFoundException is thrown on its own. Every other failure is
 * logged with its chain of inner exceptions and rethrown.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;

namespace VideoOS.RemoteClient.Application.Common
{
    public class ServiceInfoConnector
    {
        /// <summary>
        /// Callers must handle a null result as well as exceptions. Catch clauses are tried in
        /// order, so an unauthorized exception is rethrown unchanged even if it wraps an endpoint
        /// failure.
        /// </summary>
        public async Task<ServiceInfo[]> GetServerInfosAsync(ICommandService commandService, CancellationToken cancellationToken)
        {
            commandService.NullCheck(nameof(commandService));
            // Every log call uses ?., so a null logger only suppresses logging.
            var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
            try
            {
                logger?.LogDebug("Requesting for serviceregistration on {ServiceRegistrationServiceUrl}", commandService.ServiceRegistrationServiceUrl);
                var result = await commandService.GetServiceRegistrationServicesAsync(cancellationToken);
                logger?.LogDebug("The request for serviceregistration on {ServiceRegistrationServiceUrl} succeeded", commandService.ServiceRegistrationServiceUrl);
                return result;
            }
            catch (CommandAPIUnauthorizedException ex)
            {
                logger?.LogDebug("The request for serviceregistration on {ServiceRegistrationServiceUrl} failed with: \"{Type}\"", commandService.ServiceRegistrationServiceUrl, ex.GetType());
                throw;
            }
            //handle issues with server during reconnect > report possible compatibility issue.
            catch (CommandAPICommunicationException ex) when (FlattenException(ex) is FaultException<ExceptionDetail> fault && fault.Message.StartsWith("VMO60000", StringComparison.Ordinal))
            {
                logger?.LogDebug("The request for serviceregistration on {ServiceRegistrationServiceUrl} failed with: \"{Type}\"", commandService.ServiceRegistrationServiceUrl, ex.GetType());                
                // This fault is reported as an empty result rather than an error.
                return null;
            }
            catch (Exception ex) when (FlattenException(ex) is EndpointNotFoundException exfault)
            {
                logger?.LogDebug("The request for serviceregistration on {ServiceRegistrationServiceUrl} failed with: \"{Type}\"", commandService.ServiceRegistrationServiceUrl, exfault.GetType());
                // The innermost exception is thrown instead of the wrapper, so callers can catch
                // EndpointNotFoundException directly.
                throw exfault;
            }
            catch (Exception ex)
            {
                var currentException = ex;
                var innerExceptions = new StringBuilder();
                // Builds a suffix from each inner exception, outermost first. For example, A
                // wrapping B("x") wrapping C("y") gives "->B: x->C: y". The top exception itself
                // goes in ExceptionType.
                while (currentException.InnerException != null)
                {
                    currentException = currentException.InnerException;
                    innerExceptions.AppendFormat(CultureInfo.CurrentCulture, "->{0}: {1}", currentException.GetType().ToString(), currentException.Message);
                }
                logger?.LogError(ex, "The request for serviceregistration on {ServiceRegistrationServiceUrl} failed with: \"{ExceptionType}\"{InnerExceptions}", commandService.ServiceRegistrationServiceUrl, ex.GetType(), innerExceptions);
                throw;
            }
        }
        
        /// <summary>
        /// Follows InnerException to the deepest exception. If there is no inner exception, it
        /// returns ex itself.
        /// </summary>
        private Exception FlattenException(Exception ex)
        {
            var currentException = ex;
            while (currentException.InnerException != null)
                currentException = currentException.InnerException;
            return currentException;
        }
    }
}
