/*
 * Turns errors raised in the action web service into SOAP faults that carry an ActionServiceFault.
 * HandleFaultException and HandleUserValidationException override base hooks: plain messages go
 * through HandleActionFaultException, while other exceptions are logged and wrapped by
 * HandleUnknownException. Every fault built here uses the invariant culture for its reason text
 * and the fault code "Sender".
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.ServiceModel;
using VideoOS.Event.Server.WebService;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Infrastructure.Logging;

namespace VideoOS.EventServer.WebService.Action
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
	internal class ActionCommandBase : WebServiceAdminCommandBase
	{
		public ActionCommandBase(VmoAdminUserValidation vmoAdminUserValidation)
			: base(vmoAdminUserValidation)
		{
		}

		/// <summary>
		/// The error message becomes both the fault detail's ErrorDescription and the fault reason
		/// text, so the client sees it either way.
		/// </summary>
		protected static FaultException<ActionServiceFault> HandleActionFaultException(string errorMessage)
		{
			var fault = new ActionServiceFault(errorMessage);
			var faultReason = new FaultReasonText(fault.ErrorDescription,CultureInfo.InvariantCulture);
			return new FaultException<ActionServiceFault>(fault, new FaultReason(faultReason), new FaultCode("Sender"));
		}

		protected override Exception HandleFaultException(string message)
		{
			return HandleActionFaultException(message);
		}

		protected FaultException<ActionServiceFault> HandleUnknownException(Exception error)
		{
			if (error != null)
			{
				// The trace is built with file info so frame 1 can be named in the log; for an
				// exception trace this is the caller of the method that threw. With one frame or
				// fewer, only the message is logged.
				StackTrace frame = new StackTrace(error, true);
				if (frame.GetFrames().Length > 1)
				{
					string errMethodName = frame.GetFrame(1).GetMethod().Name;
					Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in action web service [{0}] with message: {1}",
						errMethodName, error.Message), error);
				}
				else
				{
					Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unhandled exception in action web service with message: {0}",
						error.Message), error);
				}
			}
			else
			{
				// A null error still yields a fault, carrying only the generic text "Unhandled
				// exception".
				Log.Error(this, "Unhandled exception in action web service. No exception");
				var noErrorFault = new ActionServiceFault("Unhandled exception");
				var noErrorFaultReason = new FaultReasonText(noErrorFault.ErrorDescription, CultureInfo.InvariantCulture);
				return new FaultException<ActionServiceFault>(noErrorFault, new FaultReason(noErrorFaultReason), new FaultCode("Sender"));
			}
			// The full error.ToString(), with type, message and stack trace, goes into the
			// description sent to the client.
			var fault = new ActionServiceFault(string.Format(CultureInfo.InvariantCulture, "Unhandled exception: {0}",error.ToString()));
			var faultReason = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
			return new FaultException<ActionServiceFault>(fault, new FaultReason(faultReason), new FaultCode("Sender"));
		}

		protected override void HandleUserValidationException(Exception ex)
		{
			// Faults already in the action format pass through unchanged, so they are not logged
			// again or rewrapped as unhandled.
			if (ex is FaultException<ActionServiceFault>)
			{
				throw ex;
			}

			throw HandleUnknownException(ex);
		}
	}
}
