/*
 * Turns a finished asynchronous reply into a CommandResult. OnResponseMethod checks the reported
 * result type and runs the success or failure converter on the reply. It then stores the converted
 * value, marks the result complete, and finally passes the raw reply to OnResponse.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
	/// <summary>
	/// CommandAsyncProxy holds information about sending a command with its asynchronous responses.
	/// </summary>
	[Obsolete]
	class CommandAsyncProxy<TResult, TParam>
			where TResult : BaseCommandResponse
			where TParam : BaseCommandResponse
	{
		public delegate TResult OnSuccess(TParam commandResponse);

		public delegate TResult OnFailure(TParam commandResponse);

		public readonly CommandResult CommandResult = new CommandResult();

		public CommandAsyncProxy() { }

		public CommandAsyncProxy(OnResponse<BaseCommandResponse> onResponse = null, OnSuccess onSuccess = null, OnFailure onFailure = null)
		{
			OnResponse = onResponse;
			OnSuccessCallback = onSuccess;
			OnFailureCallback = onFailure;
		}

		public OnResponse<BaseCommandResponse> OnResponse { get; set; }
		public OnSuccess OnSuccessCallback { get; set; }
		public OnFailure OnFailureCallback { get; set; }

		public void OnResponseMethod(IAsyncResult iAsyncResult)
		{
			TResult result = default;
			var errorResult = iAsyncResult as IErrorResult;
			// Any result that doesn't implement IErrorResult, or reports anything but ResultOk,
			// takes the failure branch.
			if (errorResult != null && errorResult.Result == Command.CommandResultTypes.ResultOk)
			{
				if (OnSuccessCallback != null)
				{
					// AsyncState must hold a TParam here, or the cast throws.
					var commandResponse = (TParam)iAsyncResult.AsyncState;
					result = OnSuccessCallback(commandResponse);
				}
			}
			else
			{
				if (OnFailureCallback != null)
				{
					var commandResponse = (TParam)iAsyncResult.AsyncState;
					result = OnFailureCallback(commandResponse);
				}
			}

			// errorResult is passed even when null, and result stays default when no converter was
			// set.
			CommandResult.Init(errorResult);
			CommandResult.AsyncState = result;
			// Completion is set before OnResponse runs, so that callback already sees a finished
			// CommandResult.
			CommandResult.IsCompleted = true;

			if (OnResponse != null)
			{
				var commandResponse = (TParam)iAsyncResult.AsyncState;
				OnResponse(commandResponse);
			}
		}
	}
}
