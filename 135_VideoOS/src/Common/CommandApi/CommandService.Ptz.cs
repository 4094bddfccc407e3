/*
 * Forwards marked-data searches, PTZ preset management, client-profile requests and PTZ camera
 * control to remote service proxies. Server-level calls such as marked data, presets and client
 * profile go through _serverService with LoginToken. Camera moves, sessions and driver commands
 * first look up the recorder for the device with LookupRecorderFromDeviceId and fail if none is
 * found. Most operations come in pairs: a blocking method that returns converted results, and an
 * Async method that starts the proxy call with an AsyncStateServer or AsyncStateRecorder wrapping
 * the caller's state. The matching Completed handler later validates the response, converts it,
 * and passes either the result or the exception from HandleException to FireAsyncResult along with
 * the caller's original state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Exceptions;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Common.Drivers;
using VideoOS.Common.Log;
using SortOrderOption = VideoOS.Shared.ServerAPI.SortOrderOption;
using IPTZArgs = VideoOS.RemoteClient.Common.Drivers.IPTZArgs;
namespace VideoOS.Common.CommandApi
{
    using IGetPresetsCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IGetPresetsCompletedEventArgs;
    using IMarkedDataSearchCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataSearchCompletedEventArgs;
    using IMarkedDataGetCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IMarkedDataGetCompletedEventArgs;
    using ICreatePresetCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ICreatePresetCompletedEventArgs;
    using IGetClientProfileCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IGetClientProfileCompletedEventArgs;
    using Preset = VideoOS.Shared.ServerAPI.Preset;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;

	public partial class CommandService : ICommandService, IDisposable
	{
		/// <summary>
		/// Completion handler for a server-side marked-data get; it turns the raw result into a
		/// MarkedData tagged with this service's ServerId and reports it to the caller.
		/// </summary>
		private void _serverService_MarkedDataGetCompleted(object sender, IMarkedDataGetCompletedEventArgs e)
		{
			// Responses that arrive while _isloggedIn is false are dropped here, so
			// FireAsyncResult is never called and the caller gets neither a result nor an error
			// for that request.
			if (!_isloggedIn)
				return;

			// The user state is expected to be the AsyncStateServer built when the request
			// started; its AsyncStateCaller is the object the original caller passed in, and it is
			// returned with the result so the caller can match the reply.
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				// Validation runs inside the try, so any exception it throws goes to the catch and
				// reaches the caller as the async result; e.Result is only read after validation
				// passes.
				ValidateAsyncResponse(e);

				// A null server result is forwarded as a null MarkedData rather than as an error.
				MarkedData result = null;
				if (e.Result != null)
				{
					result = new MarkedData(ServerId, e.Result);
				}
				FireAsyncResult(result, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				// Exceptions are never rethrown from a completion handler; HandleException's
				// return value is delivered as the result, so async consumers must check whether
				// the result they receive is an exception.
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Blocking marked-data search. Every filter, paging value and sort direction goes to the
		/// server unchanged; only the sort option is mapped to the WCF enum. The method returns
		/// null when the server returns null and an empty array when the server returns an empty
		/// array.
		/// </summary>
		public MarkedData[] MarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime,
			DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
			DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending)
		{
			try
			{
				var markedDatas = _serverService.MarkedDataSearch(
					LoginToken,
					deviceIds,
					searchText,
					users,
					createdFromTime,
					createdToTime,
					markedDataFromTime,
					markedDataToTime,
					tagTimeFromTime,
					tagTimeToTime,
					retentionExpireFrom,
					retentionExpireTo,
					pageIndex,
					pageSize,
					ConvertSortOrderOption(sortOrder),
					sortAscending);

				// The list stays null unless the server returned data, which keeps a null reply
				// distinct from an empty one for callers.
				List<MarkedData> serviceResults = null;
				if (markedDatas != null)
				{
					serviceResults = new List<MarkedData>();
					foreach (var pr in markedDatas)
					{
						// Each server record is wrapped with ServerId so the resulting MarkedData
						// carries this service's server identity.
						serviceResults.Add(new MarkedData(ServerId, pr));
					}
				}
				return serviceResults?.ToArray();
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		/// <summary>
		/// Maps the shared SortOrderOption to the WCF enum of the same name, member by member. Any
		/// value without a case falls back to CreateTime; for example, an out-of-range value cast
		/// from 999 becomes CreateTime and does not throw.
		/// </summary>
		private static VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption ConvertSortOrderOption(VideoOS.Shared.ServerAPI.SortOrderOption sortOrderOption)
		{
			switch (sortOrderOption)
			{
				case VideoOS.Shared.ServerAPI.SortOrderOption.Header:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.Header;
				case VideoOS.Shared.ServerAPI.SortOrderOption.Description:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.Description;
				case VideoOS.Shared.ServerAPI.SortOrderOption.StartTime:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.StartTime;
				case VideoOS.Shared.ServerAPI.SortOrderOption.TagTime:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.TagTime;
				case VideoOS.Shared.ServerAPI.SortOrderOption.EndTime:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.EndTime;
				case VideoOS.Shared.ServerAPI.SortOrderOption.RetentionExpireTime:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.RetentionExpireTime;
				case VideoOS.Shared.ServerAPI.SortOrderOption.UserName:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.UserName;
				case VideoOS.Shared.ServerAPI.SortOrderOption.Size:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.Size;
				default:
					return VideoOS.Shared.ServerAPI.WCF.Interface.SortOrderOption.CreateTime;
			}
		}

		/// <summary>
		/// Starts the same search without blocking and returns at once; results arrive through
		/// _serverService_MarkedDataSearchCompleted. A failure while starting the request is
		/// rethrown here through HandleException instead of being delivered to the callback.
		/// </summary>
		public void AsyncMarkedDataSearch(Guid[] deviceIds, string searchText, string[] users, DateTime createdFromTime, DateTime createdToTime,
			DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
			DateTime retentionExpireFrom, DateTime retentionExpireTo, int pageIndex, int pageSize, SortOrderOption sortOrder, bool sortAscending, object asyncState)
		{
			try
			{
				_serverService.MarkedDataSearchAsync(
					LoginToken,
					deviceIds,
					searchText,
					users,
					createdFromTime,
					createdToTime,
					markedDataFromTime,
					markedDataToTime,
					tagTimeFromTime,
					tagTimeToTime,
					retentionExpireFrom,
					retentionExpireTo,
					pageIndex,
					pageSize,
					ConvertSortOrderOption(sortOrder),
					sortAscending,
					new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Completion handler for AsyncMarkedDataSearch; it converts the results the same way the
		/// blocking search does.
		/// </summary>
		private void _serverService_MarkedDataSearchCompleted(object sender, IMarkedDataSearchCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				List<MarkedData> serviceResult = null;
				if (e.Result != null)
				{
					serviceResult = new List<MarkedData>();
					foreach (var pr in e.Result)
					{
						serviceResult.Add(new MarkedData(ServerId, pr));
					}
				}
				// A null result stays null here as well, which matches the blocking
				// MarkedDataSearch.
				FireAsyncResult(serviceResult?.ToArray(), asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Returns the device's presets as a read-only collection. Unlike MarkedDataSearch, it
		/// returns an empty collection, never null, when the server returns null.
		/// </summary>
		public ReadOnlyCollection<Preset> PresetsGet(Guid deviceId)
		{
			try
			{
				var results = new List<Preset>();

				var serviceResults = _serverService.GetPresets(LoginToken, deviceId);
				if (serviceResults != null)
				{
					foreach (var pr in serviceResults)
					{
						// Presets are built from _serverConfiguration rather than from ServerId,
						// which differs from the MarkedData wrappers.
						results.Add(new Preset(_serverConfiguration, pr));
					}
				}
				return new ReadOnlyCollection<Preset>(results);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Starts the preset fetch; the collection is delivered by
		/// _serverService_PresetsGetCompleted.
		/// </summary>
		public void AsyncPresetsGet(Guid deviceId, object asyncState)
		{
			try
			{
				_serverService.GetPresetsAsync(LoginToken, deviceId, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		/// <summary>
		/// Completion handler for AsyncPresetsGet; like PresetsGet, it always delivers a
		/// ReadOnlyCollection, which is empty when the server sent no presets.
		/// </summary>
		private void _serverService_PresetsGetCompleted(object sender, IGetPresetsCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				var results = new List<Preset>();

				var serviceResults = e.Result;
				if (serviceResults != null)
				{
					foreach (var pr in serviceResults)
					{
						results.Add(new Preset(_serverConfiguration, pr));
					}
				}
				FireAsyncResult(new ReadOnlyCollection<Preset>(results), asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Returns the Guid that the server's CreatePreset call yields for the new preset.
		/// </summary>
		public Guid PresetCreate(Guid deviceId, string presetName)
		{
			try
			{
				return _serverService.CreatePreset(LoginToken, deviceId, presetName);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Starts preset creation; the resulting Guid is delivered by
		/// _serverService_PresetCreateCompleted.
		/// </summary>
		public void AsyncPresetCreate(Guid deviceId, string presetName, object asyncState)
		{
			try
			{
				_serverService.CreatePresetAsync(LoginToken, deviceId, presetName, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		private void _serverService_PresetCreateCompleted(object sender, ICreatePresetCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				// The delivered value defaults to Guid.Empty and is then replaced by the server's
				// result.
				var result = Guid.Empty;
				if (e.Result != null)
				{
					result = e.Result;
				}
				FireAsyncResult(result, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// This method takes deviceId before presetId, but the proxy receives presetId first. Keep
		/// that argument order when changing this method or its async twin.
		/// </summary>
		public void PresetUpdateName(Guid deviceId, Guid presetId, string newPresetName)
		{
			try
			{
				_serverService.UpdatePresetName(LoginToken, presetId, deviceId, newPresetName);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Same argument swap as PresetUpdateName; completion is reported by
		/// _serverService_PresetUpdateNameCompleted.
		/// </summary>
		public void AsyncPresetUpdateName(Guid deviceId, Guid presetId, string newPresetName, object asyncState)
		{
			try
			{
				_serverService.UpdatePresetNameAsync(LoginToken, presetId, deviceId, newPresetName, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// The rename returns no data, so success is reported by firing a null result.
		/// </summary>
		private void _serverService_PresetUpdateNameCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				// A null result means success. A failure reaches the caller as the exception
				// object instead.
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Stores the camera's current position under the given preset; presetId is passed to the
		/// proxy before deviceId.
		/// </summary>
		public void PresetUpdatePosition(Guid deviceId, Guid presetId)
		{
			try
			{
				_serverService.UpdatePresetPosition(LoginToken, presetId, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async form of PresetUpdatePosition with the same argument order to the proxy.
		/// </summary>
		public void AsyncPresetUpdatePosition(Guid deviceId, Guid presetId, object asyncState)
		{
			try
			{
				_serverService.UpdatePresetPositionAsync(LoginToken, presetId, deviceId, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a position update as a null result on success.
		/// </summary>
		private void _serverService_PresetUpdatePositionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Deletes a preset on the server; presetId comes before deviceId in the proxy call.
		/// </summary>
		public void PresetDelete(Guid deviceId, Guid presetId)
		{
			try
			{
				_serverService.DeletePreset(LoginToken, presetId, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async delete; the outcome is reported by _serverService_PresetDeleteCompleted.
		/// </summary>
		public void AsyncPresetDelete(Guid deviceId, Guid presetId, object asyncState)
		{
			try
			{
				_serverService.DeletePresetAsync(LoginToken, presetId, deviceId, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a preset delete as a null result on success.
		/// </summary>
		private void _serverService_PresetDeleteCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Sends the preset ids in the order given. Unlike the update and delete calls, deviceId
		/// comes first here, and the array is forwarded unchanged.
		/// </summary>
		public void PresetsOrder(Guid deviceId, Guid[] presetIds)
		{
			try
			{
				_serverService.OrderPresets(LoginToken, deviceId, presetIds);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async reorder; completion is reported by _serverService_PresetsOrderCompleted.
		/// </summary>
		public void AsyncPresetsOrder(Guid deviceId, Guid[] presetIds, object asyncState)
		{
			try
			{
				_serverService.OrderPresetsAsync(LoginToken, deviceId, presetIds, new AsyncStateServer(_serverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a reorder as a null result on success.
		/// </summary>
		private void _serverService_PresetsOrderCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Chooses the proxy call by server version. Below FIPS_ENABLED_SERVER_VERSION it uses
		/// GetClientProfile. At or above that value but below 2110 it uses GetClientProfile2.
		/// Otherwise it uses GetClientProfile3. Each reply is wrapped in a ClientProfile.
		/// GetServerVersion may be called twice.
		/// </summary>
		public ClientProfile GetClientProfile(bool withSetting)
		{
			try
			{
				if (GetServerVersion() < ServerAPIConsts.FIPS_ENABLED_SERVER_VERSION)
					return new ClientProfile(_serverService.GetClientProfile(LoginToken, withSetting));
				else if (GetServerVersion() < 2110)
					return new ClientProfile(_serverService.GetClientProfile2(LoginToken, withSetting));
				else
					return new ClientProfile(_serverService.GetClientProfile3(LoginToken, withSetting));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Unlike the blocking GetClientProfile, this handler passes e.Result on as received,
		/// without wrapping it in ClientProfile.
		/// </summary>
		private void _serverService_GetClientProfileCompleted(object sender, IGetClientProfileCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateServer asyncState = e.UserState as AsyncStateServer;
			try
			{
				ValidateAsyncResponse(e);

				FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Sends a driver command string to the recorder that hosts the device, using the caller's
		/// state wrapped in an AsyncStateRecorder.
		/// </summary>
		public void AsyncPTZSendDriverCommand(Guid deviceId, IPTZArgs ptzArgs, string command, object asyncState)
		{
			try
			{
				ConvertPTZArgsToService(ptzArgs);
				// The recorder is looked up on every call. A null lookup becomes a plain
				// Exception, which then goes through HandleException like any other failure.
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID="+deviceId);
				}

				driverService.SendDriverCommandAsync(LoginToken, deviceId, command, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		/// <summary>
		/// Sends a command and parameter whose reply is meant to reach responseAction.
		/// </summary>
		public void AsyncSendDriverCommandWithResponse(Guid deviceId, string command, string parameter, Action<string,object> responseAction, object userState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}
				// responseAction and userState are packed into one Tuple so that both travel to
				// the completion side inside the AsyncStateRecorder.
				var state = new AsyncStateRecorder(driverService, new Tuple<Action<string, object>, object>(responseAction, userState));
				driverService.SendDriverCommandWithResponseAsync(LoginToken, deviceId, command, parameter, state);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		/// <summary>
		/// Converts the interface PTZArgs to the recorder proxy's PTZArgs before the recorder
		/// lookup, so a conversion failure is reported even for a device with no recorder.
		/// </summary>
		public void PTZMoveStart(Guid deviceId, IPTZArgs ptzArgs)
		{
			try
			{
				VideoOS.Common.Proxy.Recorder.PTZArgs ptzArgsService = ConvertPTZArgsToService(ptzArgs);
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveStart(LoginToken, deviceId, ptzArgsService);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async start-move. The conversion and lookup happen synchronously, so their failures are
		/// thrown here; only the proxy's reply goes through recorderService_PTZMoveStartCompleted.
		/// </summary>
		public void AsyncPTZMoveStart(Guid deviceId, IPTZArgs ptzArgs, object asyncState)
		{
			try
			{
				VideoOS.Common.Proxy.Recorder.PTZArgs ptzArgsService = ConvertPTZArgsToService(ptzArgs);
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveStartAsync(LoginToken, deviceId, ptzArgsService, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}

		/// <summary>
		/// Recorder completion handlers expect an AsyncStateRecorder as user state, not the
		/// AsyncStateServer used by server-side calls.
		/// </summary>
		private void recorderService_PTZMoveStartCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn)
				return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);

				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Tells the recorder to move the device to its home position; it needs no PTZ arguments.
		/// </summary>
		public void PTZMoveHome(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveHome(LoginToken, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async home move; completion is reported by recorderService_PTZMoveHomeCompleted.
		/// </summary>
		public void AsyncPTZMoveHome(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveHomeAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a home move as a null result on success.
		/// </summary>
		private void recorderService_PTZMoveHomeCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Stops PTZ movement on the recorder hosting the device.
		/// </summary>
		public void PTZMoveStop(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveStop(LoginToken, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async stop; completion is reported by recorderService_PTZMoveStopCompleted.
		/// </summary>
		public void AsyncPTZMoveStop(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZMoveStopAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a stop as a null result on success.
		/// </summary>
		private void recorderService_PTZMoveStopCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Forwards the reference size, center point and zoom to the recorder unchanged; no scaling
		/// or range check is done here.
		/// </summary>
		public void PTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZCenter(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async center with the same unchanged arguments.
		/// </summary>
		public void AsyncPTZCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZCenterAsync(LoginToken, deviceId, refWidth, refHeight, centerX, centerY, zoom, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a center request as a null result on success.
		/// </summary>
		private void recorderService_PTZCenterCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Takes left, top, right, bottom but passes left, top, bottom, right to the proxy. Keep
		/// this order in mind when editing either rectangle method.
		/// </summary>
		public void PTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double right, double bottom)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZRectangle(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// The async variant declares bottom before right and forwards them in that same order.
		/// </summary>
		public void AsyncPTZRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZRectangleAsync(LoginToken, deviceId, refWidth, refHeight, left, top, bottom, right, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a rectangle move as a null result on success.
		/// </summary>
		private void recorderService_PTZRectangleCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Reads the device's absolute position from the recorder and converts the shared interface
		/// result into the client driver IPTZArgs.
		/// </summary>
		public IPTZArgs PTZGetAbsolutePosition(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				VideoOS.Shared.ServerAPI.Interface.IPTZArgs serviceResult = driverService.PTZGetAbsolutePosition(LoginToken, deviceId);
				return ConvertPTZArgsFromService(serviceResult);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async position read; the converted position is delivered by
		/// recorderService_PTZGetAbsolutePositionCompleted.
		/// </summary>
		public void AsyncPTZGetAbsolutePosition(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZGetAbsolutePositionAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		private void recorderService_PTZGetAbsolutePositionCompleted(object sender, VideoOS.Common.Proxy.Recorder.PTZGetAbsolutePositionCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				// e.Result is cast to the shared interface IPTZArgs before conversion, matching
				// what the blocking PTZGetAbsolutePosition receives.
				VideoOS.RemoteClient.Common.Drivers.IPTZArgs result = ConvertPTZArgsFromService((VideoOS.Shared.ServerAPI.Interface.IPTZArgs)e.Result);
				FireAsyncResult(result, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Asks the recorder to reserve a PTZ session for the device.
		/// </summary>
		public void PTZReserveSession(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZReserveSession(LoginToken, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async reserve; completion is reported by recorderService_PTZReserveSessionCompleted.
		/// </summary>
		public void AsyncPTZReserveSession(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZReserveSessionAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a reservation as a null result on success.
		/// </summary>
		private void recorderService_PTZReserveSessionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Pausing patrolling is carried out by the recorder's PTZExtendedManualSession call.
		/// </summary>
		public void PTZPausePatrollingSession(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZExtendedManualSession(LoginToken, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async form, which also maps to PTZExtendedManualSessionAsync.
		/// </summary>
		public void AsyncPTZPausePatrollingSession(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZExtendedManualSessionAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of the pause request as a null result on success.
		/// </summary>
		private void recorderService_PTZPausePatrollingSessionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}

		/// <summary>
		/// Asks the recorder to release the device's PTZ session.
		/// </summary>
		public void PTZReleaseSession(Guid deviceId)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZReleaseSession(LoginToken, deviceId);
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Async release; completion is reported by recorderService_PTZReleaseSessionCompleted.
		/// </summary>
		public void AsyncPTZReleaseSession(Guid deviceId, object asyncState)
		{
			try
			{
				var driverService = LookupRecorderFromDeviceId(deviceId);
				if (driverService == null)
				{
					throw new Exception("No recorder found for deviceID=" + deviceId);
				}

				driverService.PTZReleaseSessionAsync(LoginToken, deviceId, new AsyncStateRecorder(driverService, asyncState));
			}
			catch (Exception ex)
			{
				throw HandleException(ex);
			}
		}
		/// <summary>
		/// Reports completion of a release as a null result on success.
		/// </summary>
		private void recorderService_PTZReleaseSessionCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			if (!_isloggedIn) return;
			AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
			try
			{
				ValidateAsyncResponse(e);
				FireAsyncResult(null, asyncState.AsyncStateCaller);
			}
			catch (Exception ex)
			{
				FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
			}
		}
	}
}
