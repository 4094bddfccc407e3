/*
 * Converts an exception caught by a web service manager into a WCF fault. It runs the caller's
 * optional trace callback, traces the exception, lets the hosting application decide whether to
 * shut down, then maps known exception types to numeric fault codes and throws a
 * FaultException<ExceptionDetail>. An exception that is already a FaultException is not rewrapped
 * and gives true; every other path ends in a throw, so the method never returns false.
 */
using System;
using System.Globalization;
using System.ServiceModel;

using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Management.Server;
using VideoOS.Management.Server.WCFServices;
using VideoOS.Management.Server.Exceptions;
using VideoOS.Management.Server.Webservice;
using VideoOS.Management.Server.Authorization.Authentication;
using VideoOS.Management.Server.Authorization.Users;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The exception handler turns .NET exceptions into ServerServiceException's and wraps them in FaultExceptions
    /// (for the management common's web service managers and, through the one-argument form, the server service's client).
    /// </summary>
    public class WcfWebServiceManagerExceptionHandler : IWebServiceManagerExceptionHandler, VideoOS.WebService.Common.IWebServiceManagerExceptionHandler
    {
        /// <summary>
        /// Handle and transform the exception, with no trace call of the caller's own.
        /// </summary>
        public bool HandleException(Exception ex)
        {
            // Null skips only the callback; tracing, the shutdown check and fault mapping still
            // run.
            return HandleException(ex, null);
        }

        /// <summary>
        /// Handle and transform the exception
        /// </summary>
        public bool HandleException(Exception ex, Action exceptionTraceCall)
        {
            // The callback runs before TraceException, ahead of every other step.
            if (exceptionTraceCall != null)
                exceptionTraceCall.Invoke();

            GeminiTrace.TraceException(ex);

            // Needs a current HTTP context whose application instance is a GeminiHttpApplication;
            // otherwise this line throws before any fault is built.
            GeminiHttpApplication app = (GeminiHttpApplication)System.Web.HttpContext.Current.ApplicationInstance;

            // Initiate shutdown if a critical error occurred
            app.InitiateShutdownIfNecessary(ex);

            ExceptionDetail detail = null;
            // The first matching type test wins, so the order of these branches matters if one of
            // these exception types derives from another.
            FaultCode code = null;
            // this was necessary to communicate specific exceptions for handling on client side
            if (ex is EndpointNotFoundException)
            {
                detail = new ExceptionDetail(new ServerServiceException("Server service could not be reached", ex));
                // Codes are the enum's integer value written with the invariant culture, so the
                // client gets the same digit string whatever the server's locale.
                code = new FaultCode(((int)FaultCodesWithKeepAlive.CommunicationsLayer).ToString(CultureInfo.InvariantCulture));
            }
            else if (ex is UnauthorizedAccessException)
            {
                detail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                code = new FaultCode(((int)FaultCodesWithKeepAlive.UnauthorizedAccess).ToString(CultureInfo.InvariantCulture));
            }
            else if (ex is UserNotAuthorizedForLogOnException)
            {
                detail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                var innerCode = new FaultCode(((int)FaultCodesWithKeepAlive.UserNotAuthorized).ToString(CultureInfo.InvariantCulture));
                // The outer code is UnauthorizedAccess, so a client that reads only the outer code
                // sees an unauthorized access, while the inner UserNotAuthorized subcode marks the
                // logon case.
                code = new FaultCode(((int)FaultCodesWithKeepAlive.UnauthorizedAccess).ToString(CultureInfo.InvariantCulture), innerCode);
            }
            else if (ex is UserSelfAuthorizeException)
            {
                detail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                code = new FaultCode(((int)FaultCodesWithKeepAlive.UserSelfAuthorize).ToString(CultureInfo.InvariantCulture));
            }
            else if (ex is UserNotAllowedToAuthorizeException)
            {
                detail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
                code = new FaultCode(((int)FaultCodesWithKeepAlive.UserNotAllowedToAuthorize).ToString(CultureInfo.InvariantCulture));
            }
	        else if (ex is TimeBasedUnauthorizedAccessException)
	        {
		        detail = new ExceptionDetail(new ServerServiceException(ex.Message, ex));
		        code = new FaultCode(((int)FaultCodesWithKeepAlive.TimeBasedAccess).ToString(CultureInfo.InvariantCulture));
	        }
            else if (ex is FaultException)
            {
                // Returns without throwing, so the existing fault is not wrapped a second time.
                return true;
            }
            else
            {
                // Any other type keeps its own detail and uses its full type name as the code,
                // e.g. "System.InvalidOperationException".
                detail = new ExceptionDetail(ex);
                code = new FaultCode(ex.GetType().ToString());
            }
            // The fault reason is the detail's message; for the wrapped cases that is the
            // ServerServiceException message, e.g. "Server service could not be reached".
            throw new FaultException<ExceptionDetail>(detail, detail.Message, code);
        }
    }
}
