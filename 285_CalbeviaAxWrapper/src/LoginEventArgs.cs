/*
 * Event data for a login attempt, exposed to COM through ILoginEventArgs and built on
 * AsyncEventArgs<LoginStatus>. Setting Exception or updating from a task or from
 * AsyncCompletedEventArgs maps the outcome to a LoginStatus in Result, working from a general
 * failure toward more specific causes such as bad credentials or an unreachable server. The COM
 * interface also gets a native wait handle built from DoneTask and sees the exception and task as
 * plain objects.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceModel.Security;
using System.Threading.Tasks;

using Calbevia.AxWrapper.Extensions;

namespace Calbevia.AxWrapper
{
	[Guid("4259471e-fd5d-48bb-ad34-063f7b2ba4c0")]
	[ComVisible(true)]
	[ComDefaultInterface(typeof(ILoginEventArgs))]
	[ClassInterface(ClassInterfaceType.None)]
	public class LoginEventArgs : AsyncEventArgs<LoginStatus>, ILoginEventArgs
	{
		public LoginEventArgs() : base() { }
		public LoginEventArgs(Models.ServerInfo serverInfo) : this() { this.ServerInfo = serverInfo; }
		public LoginEventArgs(Models.ServerInfo serverInfo, LoginStatus result) : this(serverInfo) { this.Result = result; }
		public LoginEventArgs(Models.ServerInfo serverInfo, Task<LoginStatus> task) : base(task) { this.ServerInfo = serverInfo; }

		public Models.ServerInfo ServerInfo { get; set; }

		Models.IServerInfo ILoginEventArgs.ServerInfo { get { return this.ServerInfo; } }

		internal Task DoneTask { get; set; }

		/// <summary>
		/// The handle comes from DoneTask, an internal property that other code sets, rather than
		/// from the task behind Task.
		/// </summary>
		IntPtr ILoginEventArgs.GetNativeWaitHandle()
		{
			return InternalExtensions.GetNativeWaitHandle(this.DoneTask);
		}

		public override Exception Exception
		{
			get { return base.Exception; }
			set { base.Exception = value; OnExceptionUpdated(value); }
		}

		/// <summary>
		/// Each later check can overwrite Result, so the most specific cause wins. For example, a
		/// WebException whose response carries HTTP 401 moves Result from Exception to
		/// NotAuthorized; a NameResolutionFailure with no HTTP response ends at ServerNotFound.
		/// </summary>
		private void OnExceptionUpdated(Exception value)
		{
			if (value == null)
				return;

			// Assume exception is unknown/unhandled, generally means the login failed with some other error.
			this.Result = LoginStatus.Exception;

			Exception ex = value;
			// An AggregateException is narrowed with GetSingleInnerOrAggregate before the type
			// tests below.
			if (ex is AggregateException)
				ex = ((AggregateException) ex).GetSingleInnerOrAggregate();

			if (ex is MessageSecurityException)
			{
				// Best we know the MessageSecurityException is related to a username/password failure (likely reciprocal).
				this.Result = LoginStatus.NotAuthorized;
			}

			if (ex is WebException)
			{
				OnWebExceptionUpdated((WebException) ex);
				return;
			}

			// Assume inner exception is a web exception.
			if (ex.InnerException is WebException)
			{
				OnWebExceptionUpdated((WebException) ex.InnerException);
			}
		}

		private void OnWebExceptionUpdated(WebException webException)
		{
			switch (webException.Status)
			{
				case WebExceptionStatus.NameResolutionFailure:
				case WebExceptionStatus.ConnectFailure:
				case WebExceptionStatus.CacheEntryNotFound:
					// The URL specified in a request could not be matched to a service point.
					this.Result = LoginStatus.ServerNotFound;
					break;
			}

			// The HTTP status is checked after the socket-level status, so a response code such as
			// 403 overrides the earlier mapping.
			if (webException.Response is HttpWebResponse)
			{
				OnHttpWebResponse((HttpWebResponse) webException.Response);
			}
		}

		private void OnHttpWebResponse(HttpWebResponse response)
		{
			switch (response.StatusCode)
			{
				case HttpStatusCode.NotFound: // HTTP Status 404
					// The URL specified in a request could not be matched to a service point.
					this.Result = LoginStatus.ServerNotFound;
					break;

				case HttpStatusCode.Unauthorized: // HTTP Status 401
				case HttpStatusCode.Forbidden: // HTTP Status 403
					this.Result = LoginStatus.NotAuthorized;
					break;
			}
		}

		/// <summary>
		/// The mapping runs after the base update, so for canceled and faulted tasks it decides the
		/// final Result; a task that ran to completion leaves Result as the base update set it.
		/// </summary>
		public override void UpdateFrom(Task task)
		{
			base.UpdateFrom(task);

			switch (task.Status)
			{
				case TaskStatus.Canceled:
					this.Result = LoginStatus.Canceled;
					break;

				case TaskStatus.Faulted:
					this.Result = LoginStatus.Exception;
					break;
			}
		}

		public override void UpdateFrom(Task<LoginStatus> task)
		{
			base.UpdateFrom(task);

			switch (task.Status)
			{
				case TaskStatus.Canceled:
					this.Result = LoginStatus.Canceled;
					break;

				case TaskStatus.Faulted:
					this.Result = LoginStatus.Exception;
					break;
			}
		}

		/// <summary>
		/// An error is checked before cancellation, so args that report both end with Result set to
		/// Exception.
		/// </summary>
		public override void UpdateFrom(AsyncCompletedEventArgs args)
		{
			base.UpdateFrom(args);

			if (args.Error != null)
			{
				this.Result = LoginStatus.Exception;
				return;
			}
			if (args.Cancelled)
			{
				this.Result = LoginStatus.Canceled;
				return;
			}
		}

		/// <summary>
		/// These explicit members hand COM clients the exception and the task as object, so the
		/// interface doesn't expose the .NET types.
		/// </summary>
		object ILoginEventArgs.Exception
		{
			get { return this.Exception; }
		}

		object ILoginEventArgs.Task
		{
			get { return this.Task; }
		}
	}
}
