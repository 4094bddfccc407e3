/*
 * Sorts exceptions from web service manager calls into three outcomes: false for null, true for
 * exceptions treated as handled, or a rethrown exception type shown to the user. A FaultException,
 * found either on the exception itself or on its direct inner exception, is mapped by its fault
 * code name. Identity-server authorization failures become UnauthorizedAccessException. The checks
 * run in a fixed order, so the first branch that matches decides the outcome.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Administration.Properties;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.WebService.Common;

namespace VideoOS.Administration.Client.Internal
{
    public class WebServiceManagerExceptionHandler : IWebServiceManagerExceptionHandler
    {
        private readonly ILog _logger;

        public WebServiceManagerExceptionHandler(ILog logger)
        {
            // A logger is required because HandleException reads IsDebugEnabled on it before doing
            // anything else.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool HandleException(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }

            // The full exception text is logged at debug level only, and before any classification
            // takes place.
            if (_logger.IsDebugEnabled)
            {
                _logger?.LogDebug(ex.ToString());
            }

            // Communication failures count as handled without any fault inside them being
            // inspected.
            if (ex is ServerCommunicationException)
            {
                return true;
            }

            // Let's check exception in FaultException format
            var faultException = ex as FaultException ?? ex.InnerException as FaultException;
            // Fault code names are compared with the decimal text of each enum's integer value,
            // formatted with the invariant culture. Every fault that has a code ends in a throw,
            // and codes that match nothing fall through to the UnknownError wrapper below.
            if (faultException?.Code != null)
            {
                // This must come before the plain insufficient-permissions check below, which
                // matches the same code name and would turn a dual-authorization demand into
                // access denied. It accepts either the subcode form or a top-level code equal to
                // the subcode value.
                if ((faultException.Code.Name == ((int)ServiceFaultCode.InsufficientPermissions).ToString(CultureInfo.InvariantCulture) &&
                     faultException.Code.SubCode != null && faultException.Code.SubCode.Name ==
                     ((int)InsufficientPermissionsSubCode.AdministrativePermissionRequired).ToString(CultureInfo.InvariantCulture)) ||
                    faultException.Code.Name == ((int)InsufficientPermissionsSubCode.AdministrativePermissionRequired).ToString(CultureInfo.InvariantCulture))
                {
                    throw new DualAuthorizationRequiredException(faultException.Message);
                }

                if (faultException.Code.Name.Equals(((int)ServiceFaultCode.InsufficientPermissions).ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase))
                {
                    throw new UnauthorizedAccessException(Main.InsufficientPermissions, ex);
                }

                if (faultException.Code.Name == ((int)ServiceFaultCode.GeneralError).ToString(CultureInfo.InvariantCulture))
                {
                    throw new ServerCommunicationException(nameof(HandleException), Main.ServerServiceNotRunningError, faultException);
                }

                if (faultException.Code.Name == ((int)ServiceFaultCode.SelfAuthorizationNotPossible).ToString(CultureInfo.InvariantCulture))
                {
                    throw new SelfAuthorizationException(faultException.Message);
                }

                if (faultException.Code.Name == ((int)ServiceFaultCode.NotMemberOfAuthorizationRole).ToString(CultureInfo.InvariantCulture))
                {
                    throw new NotMemberOfAuthorizationRoleException(faultException.Message);
                }

                throw new ServerCommunicationException(nameof(HandleException), Main.UnknownError, faultException);
            }

            // identity server exceptions
            if (ex is VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException ||
                ex is ForbiddenException ||
                ex is UserNotFoundException ||
                ex is NotAllowedException ||
                ex is DuplicateAdminIdentityException ||
                ex is AdminIdentityNotFoundException)
            {
                throw new UnauthorizedAccessException(Main.InsufficientPermissions, ex);
            }

            // Identity-server validation and conflict errors are reported as handled, not thrown.
            if (ex is InvalidNameException ||
                ex is AlreadyExistsException ||
                ex is EmailAlreadyExistsException ||
                ex is PasswordNotComplexEnoughException ||
                ex is LoginAlreadyAssociatedException ||
                ex is BadArgumentsException ||
                ex is DefaultErrorException)
            {
                return true;
            }

            // A not-found error goes back to the caller unchanged.
            if (ex is NotFoundException)
            {
                throw ex;
            }

            // Any exception not matched above counts as handled.
            return true;
        }

    }
}
