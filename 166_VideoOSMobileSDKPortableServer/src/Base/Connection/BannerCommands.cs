using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
	/// <summary>
	/// Implementation of the banner server commands. See documentation for each command in <see cref="IBannerAsync"/> and <see cref="IBannerSync"/> interface.
	/// </summary>
	public class BannerCommands : IBannerAsync, IBannerSync
	{
		private readonly IConnection _connection;

		public BannerCommands(IConnection connection)
		{
			_connection = connection;
		}

		/// <summary>
		/// Implementation of the GetBanners command. See documentation in the <see cref="IBannerAsync"/> interface.
		/// </summary>
		public IAsyncResult GetBanners(OnResponse<GetBannersResponse> onSuccess = null,
			OnResponse<GetBannersResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.GetBanners);
			// The factory turns the raw reply into a typed banner response before callbacks run.
			return _connection.SendCommand(
				command, onSuccess, onFail,
				response => new GetBannersResponse(response));
		}

		/// <summary>
		/// Implementation of the CheckForBannerChanges command. See documentation in the <see cref="IBannerAsync"/> interface.
		/// </summary>
		public IAsyncResult CheckForBannerChanges(OnResponse<CheckForChangesResponse> onSuccess = null,
			OnResponse<CheckForChangesResponse> onFail = null)
		{
			var command = new Command();
			command.SetCommandKind(Command.CommandKinds.GetChangesStateId);
			// This fixed parameter tells the server that the caller wants banner change state;
			// without it the check has nothing to compare against.
			command.InputParams.Add(new Parameter("BannerChangesStateId", "Yes"));
			return _connection.SendCommand(
				command, onSuccess, onFail,
				response => new CheckForChangesResponse(response));
		}

		/// <summary>
		/// Implementation of the GetBanners command. See documentation in the <see cref="IBannerSync"/> interface.
		/// </summary>
		public GetBannersResponse GetBanners(TimeSpan timeout)
		{
			// The callback form is used with no callbacks; ProcessResult does the waiting and
			// applies the timeout.
			var result = GetBanners();
			// The base response from ProcessResult is wrapped again so the caller gets the typed
			// banner list.
			return new GetBannersResponse(_connection.ProcessResult(result, timeout));
		}

		/// <summary>
		/// Implementation of the CheckForBannerChanges command. See documentation in the <see cref="IBannerSync"/> interface.
		/// </summary>
		public CheckForChangesResponse CheckForBannerChanges(TimeSpan timeout)
		{
			var result = CheckForBannerChanges();
			return new CheckForChangesResponse(_connection.ProcessResult(result, timeout));
		}
	}
}
