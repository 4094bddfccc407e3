/*
 * Routes client-side commands to the right server's command service: event triggers, JPEG
 * snapshots, smart search, sequence types, timeline data, matrix output, recording, multicast and
 * edge retrieval. Most methods find an ICommandService from a device id, server id or event type
 * and remember that service's server id. They then call the service, and on failure pass the
 * exception, that server id and an operation-specific error-information object to
 * HandleCommandExceptionIfNessesary. Synchronous getters return a fallback (null, Guid.Empty, an
 * empty array or a default status) when no service matches or the call throws. The Async variants
 * return nothing and send results back through an AsyncObjectState that wraps the caller's
 * callback. Multicast work is driven by _multicastManager: devices are registered or unregistered
 * there, and the Process methods turn its pending batches into start and stop calls grouped per
 * server.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
	using System.Linq;

	using Microsoft.Extensions.Logging;

	using VideoOS.RemoteClient.Application.Common;
	using VideoOS.RemoteClient.Application.Components;
	using VideoOS.RemoteClient.Application.Data.CommonDataClasses;
	using VideoOS.UI.Common.WPF.Annotations;
	using System;
	using System.Collections.Generic;
	using VideoOS.Common.CommandApi;
	using Shared.ServerAPI;
	using Shared.ServerAPI.BusinessData;
	using Shared.ServerAPI.Interface;
	using System.Net;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows;
	using VideoOS.Common.MulticastRegistration;
	using System.Management;
	using System.Threading;
	using System.Threading.Tasks;
    using VideoOS.RemoteClient.Common;
    using VideoOS.Platform.SDK.Multicast;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using TimeDuration = VideoOS.Shared.ServerAPI.BusinessData.TimeDuration;


    /// <summary>
    /// Contract for issuing server commands from the client: callers pass ids and callback
    /// delegates and leave the choice of server to the implementation.
    /// </summary>
    public interface IServerCommandControllerInterface
	{
		/// <summary>
		/// Unlike most members here, the key is a server id rather than a device id.
		/// </summary>
		string GetLoginToken(Guid serverId);

		/// <summary>
		/// Trigger an event in the system (usefull for starting actions in the system)
		/// </summary>
		/// <param name="eventId">The unique id of the event</param>
		/// <param name="metadata">Optional metadata attached to the event</param>
		/// <param name="resultCallbackEventHandler">The event handler to receive async results</param>
		/// <param name="handleCallbackException">Flag to display error message (False - exception must be handled in the resultCallback)</param>
		void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = false);
	
		/// <summary>
		/// Trigger an event in the system (usefull for starting actions in the system)
		/// </summary>
		/// <param name="serverGuid">The unique server id of the event</param>
		/// <param name="eventId">The unique id of the event</param>
		/// <param name="metadata">Optional metadata attached to the event</param>
		/// <param name="resultCallbackEventHandler">The event handler to receive async results</param>
		/// <param name="handleCallbackException">Flag to display error message (False - exception must be handled in the resultCallback)</param>
		void AsyncEventTriggerWithMetadata(Guid serverGuid, Guid eventId, KeyValue[] metadata, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = false);

		/// <summary>
		/// Async get a JPEG as close to the specified time as possible
		/// </summary>
		/// <param name="deviceId">The device to get the JPEG from</param>
		/// <param name="time">The time to get as close to as possible</param>
		/// <param name="resultCallbackEventHandler">The event handler to receive async results</param>
		void AsyncJPEGGetAt(Guid deviceId, DateTime time, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler);
		
		/// <summary>
		/// Get a JPEG as close to the specified time as possible
		/// </summary>
		/// <param name="deviceId">The device to get the JPEG from</param>
		/// <param name="time">The time to get as close to as possible</param>
		/// <param name="handleExceptions">Ignore exceptions if set to true</param>
		/// <returns></returns>
		IJPEGData JPEGGetAt(Guid deviceId, DateTime time, bool handleExceptions);

		/// <summary>
		/// Start a smart search
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="searchBeginTime"></param>
		/// <param name="searchEndTime"></param>
		/// <param name="sensitivity"></param>
		/// <param name="searchInterval"></param>
		/// <param name="searchMask"></param>
		/// <param name="ignoreInitialMotion"></param>
		/// <param name="resultMotionMaskSize"></param>
		/// <param name="handleExceptions"></param>
		/// <returns></returns>
		Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, TimeSpan searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, bool handleExceptions);

		/// <summary>
		/// Cancel a smart search
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="smartSearchId"></param>
		void SmartSearchCancel(Guid deviceId, Guid smartSearchId);

		/// <summary>
		/// Get status for a smart search
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="smartSearchId"></param>
		/// <param name="handleExceptions"></param>
		/// <returns></returns>
		ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId, bool handleExceptions);

		/// <summary>
		/// Get search results for a smart search
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="smartSearchId"></param>
		/// <param name="continueSearch"></param>
		/// <param name="handleExceptions"></param>
		/// <returns></returns>
		ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, bool handleExceptions);

		/// <summary>
		/// Get sequence types for a device
		/// </summary>
		/// <param name="deviceId"></param>
		/// <returns></returns>
		ISequenceType[] GetSequenceTypes(Guid deviceId);

		/// <summary>
		/// Get sequence types for a device
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="resultCallbackEventHandler"></param>
		/// <param name="asyncState"></param>
		void AsyncGetSequenceTypes(Guid deviceId, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler, object asyncState);

		/// <summary>
		/// Get time line information for a device
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="timeLineInformationTypes"></param>
		/// <param name="timeLineInformationBeginTime"></param>
		/// <param name="timeLineInformationInterval"></param>
		/// <param name="timeLineInformationCount"></param>
		/// <param name="handleExceptions"></param>
		/// <returns></returns>
		ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, TimeSpan timeLineInformationInterval, int timeLineInformationCount, bool handleExceptions, bool resultinLocalTime = true);

		/// <summary>
		/// Get time line information for a device
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="timeLineInformationTypes"></param>
		/// <param name="timeLineInformationBeginTime"></param>
		/// <param name="timeLineInformationInterval"></param>
		/// <param name="timeLineInformationCount"></param>
		/// <param name="resultCallbackEventHandler"></param>
		void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, TimeSpan timeLineInformationInterval, int timeLineInformationCount, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler);

		/// <summary>
		/// Display a camera in a matrix
		/// </summary>
		/// <param name="matrixMonitorId"></param>
		/// <param name="deviceId"></param>
		void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId);

		/// <summary>
		/// Display a camera in a matrix
		/// </summary>
		/// <param name="matrixMonitorId"></param>
		/// <param name="deviceId"></param>
		/// <param name="resultCallbackEventHandler"></param>
		/// <param name="handleCallbackException"></param>
		void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler, Boolean handleCallbackException = true);


		/// <summary>
		/// Start recording for a device
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="recordingTimeMicroSeconds"></param>
		/// <param name="handleCallbackException"></param>
		void AsyncStartRecording(Guid deviceId, Int64 recordingTimeMicroSeconds, Boolean handleCallbackException = true);

		/// <summary>
		/// Start Multicast of video to one or more devices
		/// </summary>
		/// <param name="multicastDevices"></param>
		/// <param name="resultCallbackEventHandler"></param>
		void AsyncMulticastStart(MulticastDevice[] multicastDevices,
			ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler);

		/// <summary>
		/// Extend Multicast timeout
		/// </summary>
		/// <param name="deviceIds"></param>
		/// <param name="sessionIds"></param>
		void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds);

		/// <summary>
		/// Stop Multicast of video to one or more devices
		/// </summary>
		/// <param name="multicastDevices"></param>
		/// <param name="resultCallbackEventHandler"></param>
		void AsyncMulticastStop(MulticastDevice[] multicastDevices,
			ServerCommandController.ResultCallbackEventHandler resultCallbackEventHandler);

		/// <summary>
		/// Test a sessionexpiration from outside (f.ex. from an agent-timer)
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="obsoleteSessionId"></param>
		void ProcessObsoleteMulticastDeviceSession(Guid deviceId, Guid obsoleteSessionId);

		/// <summary>
		/// Register multicast destination
		/// </summary>
		/// <param name="deviceId"></param>
		/// <param name="ipAddress"></param>
		/// <param name="port"></param>
		/// <param name="ssrc"></param>
		/// <param name="privacyMask"></param>
		/// <param name="privacyMaskVersion"></param>
		void RegisterMulticastDevice(Guid deviceId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion);

		/// <summary>
		/// Process any pending new multicast devices
		/// </summary>
		void ProcessNewMulticastDevices();

		/// <summary>
		/// Unregister multicast device
		/// </summary>
		/// <param name="deviceId"></param>
		void UnregisterMulticastDevice(Guid deviceId);

		/// <summary>
		/// Process any pending unregistered multicast devices
		/// </summary>
		void ProcessDeletedMulticastDevices();

		/// <summary>
		/// Retrieve server credentials
		/// </summary>
		/// <param name="serverId">Which server are we working against?</param>
		/// <returns>Credentials</returns>
		NetworkCredential GetServerCredentials(Guid serverId);

		/// <summary>
		/// Stop any PTZ movement
		/// </summary>
		void StopPTZMovement();

		/// <summary>
		/// The create edge retrieval task
		/// </summary>
		/// <param name="deviceId">
		/// The device id.
		/// </param>
		/// <param name="recorderId">
		/// The recorder id.
		/// </param>
		/// <param name="startTime">
		/// The start time.
		/// </param>
		/// <param name="endTime">
		/// The end time.
		/// </param>
		/// <param name="metadata">
		/// </param>
		/// <param name="handleExceptions">
		/// </param>
		/// <param name="serverId">
		/// </param>
		/// <param name="cancellationToken"></param>
		/// <returns>
		/// The <see cref="IEdgeRetrievalTask"/>.
		/// </returns>
		Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, Guid serverId, DateTime startTime, DateTime endTime, string metadata, bool handleExceptions, CancellationToken cancellationToken);

		/// <summary>
		/// The get edge retrieval task.
		/// </summary>
		/// <param name="taskId">
		/// The task id.
		/// </param>
		/// <param name="handleExceptions">
		/// </param>
		/// <param name="serverId">
		/// </param>
		/// <param name="cancellationToken"></param>
		/// <returns>
		/// The <see cref="IEdgeRetrievalTask"/>.
		/// </returns>
		Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, Guid serverId, bool handleExceptions, CancellationToken cancellationToken);
	}

	public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
	{
		/// <summary>
		/// Finds the owning server from the event's configured type, so the caller only needs the
		/// event id. If the event type is unknown or its server has no command service, nothing is
		/// sent, the callback is never handed to a service, and no error is shown.
		/// </summary>
		public void AsyncEventTriggerWithMetadata(Guid eventId, KeyValue[] metadata, ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = false)
		{
			// Stays Guid.Empty until a service is found, so an exception thrown during the
			// configuration lookup is reported without a server id. The same pattern recurs in
			// most methods below.
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService;
				// A null result means the id is not a configured event; the && short-circuits, so
				// TryGetValue is not reached with a null type.
				EventType eventType = _lookupServerConfiguration.GetEventType(eventId);
				if (eventType != null && _commandServices.TryGetValue(eventType.ServerId, out commandService))
				{
					serverId = commandService.ServerId;
					// The event's error information and the caller's handleCallbackException flag
					// travel with the request inside the AsyncObjectState, so the asynchronous
					// result carries what is needed to describe a failure for this event.
					commandService.AsyncEventTriggerWithMetadata(eventId, metadata, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new EventErrorInformation(_lookupServerConfiguration, eventId)));
				}
			}
			catch (Exception exception)
			{
				// Exceptions raised while sending are forwarded with handling set to true whatever
				// handleCallbackException is; that flag only goes into the async state.
				HandleCommandExceptionIfNessesary(exception, true, serverId, new EventErrorInformation(_lookupServerConfiguration, eventId));
			}
		}

		/// <summary>
		/// Same as the overload above, but the caller names the server directly, which skips the
		/// event-type lookup. An unknown server id sends nothing and reports nothing.
		/// </summary>
		public void AsyncEventTriggerWithMetadata(Guid serverGuid, Guid eventId, KeyValue[] metadata, ResultCallbackEventHandler resultCallbackEventHandler, bool handleCallbackException = false)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService;
				if (_commandServices.TryGetValue(serverGuid, out commandService))
				{
					serverId = commandService.ServerId;
					commandService.AsyncEventTriggerWithMetadata(eventId, metadata, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new EventErrorInformation(_lookupServerConfiguration, eventId)));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new EventErrorInformation(_lookupServerConfiguration, eventId));
			}
		}

		/// <summary>
		/// The snapshot request returns immediately and the image arrives through the callback. No
		/// local-time conversion is applied here, unlike JPEGGetAt.
		/// </summary>
		public void AsyncJPEGGetAt(Guid deviceId, DateTime time, ResultCallbackEventHandler resultCallbackEventHandler)
		{
			Guid serverId = Guid.Empty;
			try
			{
				// A null service means the device maps to no connected server; the request is then
				// dropped without an error.
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					commandService.AsyncJPEGGetAt(deviceId, time, new AsyncObjectState(resultCallbackEventHandler, null, null));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new JpegErrorInformation());
			}
		}

		/// <summary>
		/// Blocking variant: returns the server's image with its date-times converted to local
		/// time. Returns null when the device has no service or the call failed.
		/// </summary>
		public IJPEGData JPEGGetAt(Guid deviceId, DateTime time, bool handleExceptions)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					IJPEGData jpegData = commandService.JPEGGetAt(deviceId, time);
					// The conversion happens before the return, so callers of this method get
					// local times.
					ConvertResultDateTimesToLocalTime(jpegData);
					return jpegData;
				}
			}
			catch (Exception exception)
			{
				// handleExceptions is passed through, so the caller decides how the failure is
				// handled; execution then falls through to return null.
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new JpegErrorInformation());
			}
			return null;
		}

		/// <summary>
		/// Starts a motion search on the server and returns its id. Callers pass that id, with the
		/// same device, to SmartSearchGetStatus, SmartSearchGetResult and SmartSearchCancel.
		/// Guid.Empty is returned when no service matches or the call fails, so it means the search
		/// did not start.
		/// </summary>
		public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, TimeSpan searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, bool handleExceptions)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					ITimeDuration interval = new TimeDuration();
					// A TimeSpan tick is 100 ns, so dividing by 10 gives microseconds: a 2 s
					// interval is 20,000,000 ticks and becomes 2,000,000. Integer division drops
					// any sub-microsecond remainder, so 15 ticks become 1.
					interval.MicroSeconds = searchInterval.Ticks / 10L;
					Guid smartSearchId = commandService.SmartSearchStart(deviceId, searchBeginTime, searchEndTime, sensitivity, interval, searchMask, ignoreInitialMotion, resultMotionMaskSize);
					ConvertResultDateTimesToLocalTime(smartSearchId);
					return smartSearchId;
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new SmartSearchErrorInformation());
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Cancel takes no handling flag of its own; its failures are forwarded with handling set
		/// to true.
		/// </summary>
		public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					commandService.SmartSearchCancel(deviceId, smartSearchId);
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new SmartSearchErrorInformation());
			}
		}

		/// <summary>
		/// Never returns null: when no service matches or the call fails, a fallback status is
		/// built instead.
		/// </summary>
		public ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId, bool handleExceptions)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					ISmartSearchStatus status = commandService.SmartSearchGetStatus(deviceId, smartSearchId);
					ConvertResultDateTimesToLocalTime(status);
					return status;
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new SmartSearchErrorInformation());
			}
			// The fallback carries the enum's default member, so a caller polling for completion
			// sees that value rather than a null reference.
			SmartSearchStatus fallbackStatus = new SmartSearchStatus();
			fallbackStatus.Status = default(SmartSearchStatusType);
			return fallbackStatus;
		}

		/// <summary>
		/// continueSearch is forwarded to the server unchanged. Returns null when no service
		/// matches or the call fails, unlike SmartSearchGetStatus, so the result needs a null
		/// check.
		/// </summary>
		public ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, bool handleExceptions)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					ISmartSearchResult result = commandService.SmartSearchGetResult(deviceId, smartSearchId, continueSearch);
					ConvertResultDateTimesToLocalTime(result);
					return result;
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new SmartSearchErrorInformation());
			}
			return null;
		}

		/// <summary>
		/// Checks the device's permission before contacting any server. An unknown device, a denied
		/// device, a missing service and a failure all end in an empty array.
		/// </summary>
		public ISequenceType[] GetSequenceTypes(Guid deviceId)
		{
			Guid serverId = Guid.Empty;
			try
			{
				Device device = _lookupServerConfiguration.GetDevice(deviceId);
				if (device != null)
				{
					// A denied device gets the DeviceNotAllowed message shown at once and never
					// reaches a server; the ServerError variant is used only for exceptions.
					if (!device.IsGetSequencesAllowed)
					{
						SequenceErrorInformation errorInformation = new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.DeviceNotAllowed);
						DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
					}
					else
					{
						// The Device object already fetched for the permission check is passed,
						// not the id.
						ICommandService commandService = GetCommandServiceFromDevice(device);
						if (commandService != null)
						{
							serverId = commandService.ServerId;
							return commandService.SequencesGetTypes(deviceId);
						}
					}
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.ServerError));
			}
			// Every fallback path returns an empty array rather than null, so callers can
			// enumerate the result directly.
			return new SequenceType[0];
		}

		/// <summary>
		/// Uses the same permission gate as GetSequenceTypes. The caller's asyncState goes into the
		/// third AsyncObjectState slot, which the callback reads as args.AsyncState, the same slot
		/// AsyncMulticastContinue reads below.
		/// </summary>
		public void AsyncGetSequenceTypes(Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler, object asyncState)
		{
			Guid serverId = Guid.Empty;
			try
			{
				Device device = _lookupServerConfiguration.GetDevice(deviceId);
				if (device != null)
				{
					if (!device.IsGetSequencesAllowed)
					{
						SequenceErrorInformation errorInformation = new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.DeviceNotAllowed);
						DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
					}
					else
					{
						ICommandService commandService = GetCommandServiceFromDevice(device);
						if (commandService != null)
						{
							serverId = commandService.ServerId;
							commandService.AsyncSequencesGetTypes(deviceId, new AsyncObjectState(resultCallbackEventHandler, null, asyncState));
						}
					}
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new SequenceErrorInformation(_lookupServerConfiguration, deviceId, SequenceErrorInformation.SequenceErrorInformationErrorTypeEnum.ServerError));
			}
		}

		/// <summary>
		/// The interface gives resultinLocalTime a default of true, but this parameter has none, so
		/// the default applies only when the method is called through the interface type. When it
		/// is false, the server's date-times are returned unconverted.
		/// </summary>
		public ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, TimeSpan timeLineInformationInterval, int timeLineInformationCount, bool handleExceptions, bool resultInLocalTime)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					ITimeDuration interval = new TimeDuration();
					// Same tick-to-microsecond conversion as SmartSearchStart; a 1 minute interval
					// is 600,000,000 ticks and becomes 60,000,000.
					interval.MicroSeconds = timeLineInformationInterval.Ticks / 10L;
					ITimeLineInformationData[] timeLineInformation = commandService.TimeLineInformationGet(deviceId, timeLineInformationTypes, timeLineInformationBeginTime, interval, timeLineInformationCount);
					if (resultInLocalTime)
					{
						ConvertResultDateTimesToLocalTime(timeLineInformation);
					}
					return timeLineInformation;
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new TimelineErrorInformation());
			}
			// A failure or a missing service yields an empty array, not null.
			return new ITimeLineInformationData[0];
		}

		/// <summary>
		/// Asynchronous twin of TimeLineInformationGet: it converts the interval the same way but
		/// applies no local-time conversion. Its failures are always forwarded with handling set to
		/// true.
		/// </summary>
		public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, TimeSpan timeLineInformationInterval, int timeLineInformationCount, ResultCallbackEventHandler resultCallbackEventHandler)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					ITimeDuration interval = new TimeDuration();
					interval.MicroSeconds = timeLineInformationInterval.Ticks / 10L;
					commandService.AsyncTimeLineInformationGet(deviceId, timeLineInformationTypes, timeLineInformationBeginTime, interval, timeLineInformationCount, new AsyncObjectState(resultCallbackEventHandler, null, null));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new TimelineErrorInformation());
			}
		}

		/// <summary>
		/// The device's own service is resolved only to confirm the device maps to a server and to
		/// record that server id for error reporting. The activation itself is sent through
		/// _masterCommandService.
		/// </summary>
		public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					_masterCommandService.MatrixMonitorActivateCamera(matrixMonitorId, deviceId);
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MatrixErrorInformation(_lookupServerConfiguration, deviceId));
			}
		}

		/// <summary>
		/// Routed the same way as MatrixMonitorActivateCamera. resultCallbackEventHandler defaults
		/// to null here, while the interface declares no default for it, so the default applies
		/// only when calling through the class type.
		/// </summary>
		public void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, ResultCallbackEventHandler resultCallbackEventHandler = null, bool handleCallbackException = true)
		{
			Guid serverId = Guid.Empty;
			try
			{
				ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
				if (commandService != null)
				{
					serverId = commandService.ServerId;
					_masterCommandService.AsyncMatrixMonitorActivateCamera(matrixMonitorId, deviceId, new AsyncObjectState(resultCallbackEventHandler, null, null, handleCallbackException, new MatrixErrorInformation(_lookupServerConfiguration, deviceId)));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MatrixErrorInformation(_lookupServerConfiguration, deviceId));
			}
		}

		/// <summary>
		/// Checks the camera's StartRecording access before sending. A camera that isn't found
		/// sends nothing and shows nothing, while a denied one shows the NotAllowed message.
		/// </summary>
		public void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, bool handleCallbackException = true)
		{
			Guid serverId = Guid.Empty;
			try
			{
				// Looked up as a Camera because the access flag lives on CameraAccess.
				Camera camera = _lookupServerConfiguration.GetCamera(deviceId);
				if (camera != null)
				{
					if (!camera.CameraAccess.StartRecording)
					{
						StartRecordingErrorInformation errorInformation = new StartRecordingErrorInformation(_lookupServerConfiguration, deviceId, StartRecordingErrorInformation.StartRecordingErrorInformationErrorTypeEnum.NotAllowed);
						DisplayErrorMessage(errorInformation.FailureText, errorInformation.MessageId);
					}
					else
					{
						ICommandService commandService = GetCommandServiceFromDevice(camera);
						if (commandService != null)
						{
							serverId = commandService.ServerId;
							// recordingTimeMicroSeconds is passed through as given, with no
							// TimeSpan conversion. The AsyncObjectState has no result callback:
							// only handleCallbackException and the ServerError information travel
							// with the request.
							commandService.AsyncStartRecording(deviceId, recordingTimeMicroSeconds, new AsyncObjectState(null, null, null, handleCallbackException, new StartRecordingErrorInformation(_lookupServerConfiguration, deviceId, StartRecordingErrorInformation.StartRecordingErrorInformationErrorTypeEnum.ServerError)));
						}
					}
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new StartRecordingErrorInformation(_lookupServerConfiguration, deviceId, StartRecordingErrorInformation.StartRecordingErrorInformationErrorTypeEnum.ServerError));
			}
		}

		/// <summary>
		/// Groups the requested devices by the command service that owns them and sends one start
		/// request per service. For example, devices A and B on one server and C on another produce
		/// two calls, [A, B] and [C].
		/// </summary>
		public void AsyncMulticastStart(MulticastDevice[] multicastDevices, ResultCallbackEventHandler resultCallbackEventHandler)
		{
			Guid serverId = Guid.Empty;
			try
			{
				// Keyed by service, so devices are batched per server; each list keeps the input
				// order.
				Dictionary<ICommandService, List<Guid>> devicesByService = new Dictionary<ICommandService, List<Guid>>();
				foreach (MulticastDevice multicastDevice in multicastDevices)
				{
					ICommandService commandService = GetCommandServiceFromDeviceId(multicastDevice.DeviceID);
					if (devicesByService.ContainsKey(commandService))
					{
						devicesByService[commandService].Add(multicastDevice.DeviceID);
					}
					else
					{
						devicesByService.Add(commandService, new List<Guid>());
						devicesByService[commandService].Add(multicastDevice.DeviceID);
					}
				}
				foreach (ICommandService commandService in devicesByService.Keys)
				{
					// serverId is updated on each pass, so an exception is reported against the
					// server being called at that moment. An exception also ends the loop, so
					// later services in the batch get no request.
					serverId = commandService.ServerId;
					Guid[] deviceIds = devicesByService[commandService].ToArray();
					// The device-id array doubles as the async state, so the callback can tell
					// which devices this server's start covered.
					commandService.AsyncMulticastStart(deviceIds, new AsyncObjectState(resultCallbackEventHandler, null, deviceIds));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MulticastErrorInformation());
			}
		}

		/// <summary>
		/// Extends active sessions, grouping devices per owning service as AsyncMulticastStart
		/// does. The full sessionIds array is sent to every service unchanged; it is not split to
		/// match the grouped devices.
		/// </summary>
		public void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds)
		{
			Guid serverId = Guid.Empty;
			try
			{
				Dictionary<ICommandService, List<Guid>> devicesByService = new Dictionary<ICommandService, List<Guid>>();
				foreach (Guid deviceId in deviceIds)
				{
					ICommandService commandService = GetCommandServiceFromDeviceId(deviceId);
					if (devicesByService.ContainsKey(commandService))
					{
						devicesByService[commandService].Add(deviceId);
					}
					else
					{
						devicesByService.Add(commandService, new List<Guid>());
						devicesByService[commandService].Add(deviceId);
					}
				}
				foreach (ICommandService commandService in devicesByService.Keys)
				{
					serverId = commandService.ServerId;
					commandService.AsyncMulticastContinue(devicesByService[commandService].ToArray(), sessionIds, new AsyncObjectState(new ResultCallbackEventHandler((sender, args) =>
					{
						// On failure, every device in this server's group is marked as errored in
						// _multicastManager; successful results are ignored.
						if (args.Result is Exception)
						{
							// AsyncState is the group's device-id array passed as the third
							// AsyncObjectState argument below. It is a separate ToArray copy from
							// the one sent as the request's device list.
							Guid[] failedDeviceIds = args.AsyncState as Guid[];
							foreach (Guid failedDeviceId in failedDeviceIds)
							{
								_multicastManager.SetError(failedDeviceId);
							}
						}
					}), null, devicesByService[commandService].ToArray()));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MulticastErrorInformation());
			}
		}

		/// <summary>
		/// Stops sessions grouped per service; the callback may be null, as
		/// ProcessDeletedMulticastDevices passes. Both dictionaries share keys and are filled in
		/// the same iteration, so position i in a service's device list always matches position i
		/// in its session list. For example, (A,s1),(B,s2),(C,s3) with A and C on one server gives
		/// devices [A, C] with sessions [s1, s3], and [B] with [s2].
		/// </summary>
		public void AsyncMulticastStop(MulticastDevice[] multicastDevices, ResultCallbackEventHandler resultCallbackEventHandler)
		{
			Guid serverId = Guid.Empty;
			try
			{
				Dictionary<ICommandService, List<Guid>> devicesByService = new Dictionary<ICommandService, List<Guid>>();
				Dictionary<ICommandService, List<Guid>> sessionsByService = new Dictionary<ICommandService, List<Guid>>();
				foreach (MulticastDevice multicastDevice in multicastDevices)
				{
					ICommandService commandService = GetCommandServiceFromDeviceId(multicastDevice.DeviceID);
					if (!devicesByService.ContainsKey(commandService))
					{
						devicesByService.Add(commandService, new List<Guid>());
						sessionsByService.Add(commandService, new List<Guid>());
					}
					devicesByService[commandService].Add(multicastDevice.DeviceID);
					sessionsByService[commandService].Add(multicastDevice.SessionID);
				}
				foreach (ICommandService commandService in devicesByService.Keys)
				{
					serverId = commandService.ServerId;
					commandService.AsyncMulticastStop(devicesByService[commandService].ToArray(), sessionsByService[commandService].ToArray(), new AsyncObjectState(resultCallbackEventHandler, null, null));
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MulticastErrorInformation());
			}
		}

		/// <summary>
		/// Pure delegation: the address, port, ssrc and privacy-mask outputs all come from
		/// _multicastManager. No server request is made in this method; ProcessNewMulticastDevices
		/// issues start requests for the batches the manager hands out.
		/// </summary>
		public void RegisterMulticastDevice(Guid deviceId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion)
		{
			_multicastManager.RegisterDevice(deviceId, out ipAddress, out port, out ssrc, out privacyMask, out privacyMaskVersion);
		}

		public void ProcessNewMulticastDevices()
		{
			// Drains the manager by calling ProcessStart repeatedly and starting each non-null
			// batch; null means nothing is left. Each batch's outcome goes to
			// AsyncMulticastStart_ResultCallback.
			MulticastDevice[] multicastDevices = _multicastManager.ProcessStart();
			while (multicastDevices != null)
			{
				AsyncMulticastStart(multicastDevices, AsyncMulticastStart_ResultCallback);
				multicastDevices = _multicastManager.ProcessStart();
			}
		}

		public void UnregisterMulticastDevice(Guid deviceId)
		{
			// Only updates _multicastManager; the stop requests are issued later by
			// ProcessDeletedMulticastDevices.
			_multicastManager.UnregisterDevice(deviceId);
		}

		public void ProcessDeletedMulticastDevices()
		{
			// Same draining loop as ProcessNewMulticastDevices, but for stops and with no result
			// callback. The debug log afterwards reports the manager's remaining device count.
			MulticastDevice[] multicastDevices = _multicastManager.ProcessStop();
			while (multicastDevices != null)
			{
				AsyncMulticastStop(multicastDevices, null);
				multicastDevices = _multicastManager.ProcessStop();
			}
			Logger.LogDebug("Multicast - Number of devices left: {Counter}", _multicastManager.Counter());
		}

		/// <summary>
		/// Stops only the named obsolete session, and only for a device the manager still knows; a
		/// device missing from the manager is ignored. No callback is attached, and the given
		/// session id is sent in place of whatever session the device currently holds.
		/// </summary>
		public void ProcessObsoleteMulticastDeviceSession(Guid deviceId, Guid obsoleteSessionId)
		{
			Guid serverId = Guid.Empty;
			try
			{
				MulticastDevice multicastDevice = _multicastManager.GetDevice(deviceId);
				if (multicastDevice != null)
				{
					ICommandService commandService = GetCommandServiceFromDeviceId(multicastDevice.DeviceID);
					if (commandService != null)
					{
						serverId = commandService.ServerId;
						commandService.AsyncMulticastStop(new[] { multicastDevice.DeviceID }, new[] { obsoleteSessionId }, null);
					}
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new MulticastErrorInformation());
			}
		}

		/// <summary>
		/// Shortcut that targets the master server.
		/// </summary>
		[Obsolete("Please use QueryChanges(DateTime, Guid) instaed.")]
		internal Change[] QueryChanges(DateTime changesFrom)
		{
			return QueryChanges(changesFrom, _masterServerInfo.Id);
		}

		/// <summary>
		/// Returns null when the server has no command service or the query fails. The failure is
		/// forwarded with handling set to false, unlike QueryRecorderInfo, which uses true.
		/// </summary>
		internal Change[] QueryChanges(DateTime changesFrom, Guid serverId)
		{
			try
			{
				ICommandService commandService;
				if (_commandServices.TryGetValue(serverId, out commandService))
				{
					return commandService.QueryChanges(changesFrom);
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, false, serverId, new ConfigurationErrorInformation());
			}
			return null;
		}

		[Obsolete("Please use QueryRecorderInfo(Guid, Guid) instead.")]
		internal RecorderFailoverInfo QueryRecorderInfo(Guid recorderID)
		{
			return QueryRecorderInfo(recorderID, _masterServerInfo.Id);
		}

		/// <summary>
		/// Returns null when the server is unknown or the query fails, so callers need to handle
		/// null.
		/// </summary>
		internal RecorderFailoverInfo QueryRecorderInfo(Guid recorderID, Guid serverId)
		{
			try
			{
				ICommandService commandService;
				if (_commandServices.TryGetValue(serverId, out commandService))
				{
					return commandService.QueryRecorderInfo(recorderID);
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, true, serverId, new ConfigurationErrorInformation());
			}
			return null;
		}

		/// <summary>
		/// Collects every registration service the server advertises, together with its data,
		/// querying them one at a time in order. Always returns a list: empty when the server lists
		/// none or the listing call fails, and partial when a failure happens after some entries
		/// were added.
		/// </summary>
		[NotNull]
		private async Task<List<ServiceRegistration>> GetRegistrationServiceAddressesAndDataAsync([NotNull] ICommandService commandService, CancellationToken cancellationToken)
		{
			List<ServiceRegistration> serviceRegistrations = new List<ServiceRegistration>();
			try
			{
				// The listing call and each per-service data call receive the same cancellation
				// token.
				ServiceInfo[] serviceInfos = await commandService.GetServiceRegistrationServicesAsync(cancellationToken);
				if (serviceInfos != null && serviceInfos.Length != 0)
				{
					foreach (ServiceInfo serviceInfo in serviceInfos)
					{
						string data = null;
						try
						{
							// A failure fetching one service's data is swallowed, so that entry is
							// still added with null data and the remaining services are still
							// queried.
							data = await commandService.GetServiceRegistrationServiceDataAsync(serviceInfo, cancellationToken);
						}
						catch (Exception)
						{
						}
						// Every field except data is copied straight from the ServiceInfo, so Uris
						// and Trusted are whatever the server reported.
						serviceRegistrations.Add(new ServiceRegistration(serviceInfo.TypeId, serviceInfo.Uris, serviceInfo.Name, data, serviceInfo.Instance, serviceInfo.Description, serviceInfo.Trusted));
					}
				}
			}
			catch (Exception exception)
			{
				// The service-registration URL is logged with the exception to show which server's
				// listing failed.
				Logger.LogError("ServerCommandController - GetServiceAddressAndServiceData failed. Message: {Exception} Server Url: {Url}", exception, commandService.ServiceRegistrationServiceUrl);
			}
			return serviceRegistrations;
		}

		/// <summary>
		/// Returns the credential object of the server's command service, or null for an unknown
		/// server id.
		/// </summary>
		public NetworkCredential GetServerCredentials(Guid serverId)
		{
			ICommandService commandService;
			if (_commandServices.TryGetValue(serverId, out commandService))
			{
				return commandService.Credentials.NetworkCredential;
			}
			return null;
		}

		/// <summary>
		/// Probes the server with a GetServerVersion call whose result is discarded: true means the
		/// call returned. An unknown server id or a CommandAPIException gives false, while any
		/// other exception type propagates to the caller.
		/// </summary>
		internal bool HasConnectionToServer(Guid serverId)
		{
			try
			{
				ICommandService commandService;
				if (_commandServices.TryGetValue(serverId, out commandService))
				{
					commandService.GetServerVersion();
					return true;
				}
			}
			catch (CommandAPIException)
			{
			}
			return false;
		}

		/// <summary>
		/// Takes the same lock as the joystick PTZ code, so the cached move-start state cannot
		/// change between the check and the clear.
		/// </summary>
		public void StopPTZMovement()
		{
			lock (joystickPtzRessourceLock)
			{
				// Guid.Empty in the cache means no move is recorded, so no stop is sent. The cache
				// is cleared in both cases.
				if (_ptzArgsCacheMoveStart.DeviceId != Guid.Empty)
				{
					AsyncPtzMoveStop(_ptzArgsCacheMoveStart.DeviceId, null, true);
				}
				_ptzArgsCacheMoveStart.ClearCache();
			}
		}

		/// <summary>
		/// Returns null without any message when the device is unknown, retrieval is not allowed
		/// for it, or serverId has no service. The permission comes from the device's
		/// configuration, while the request goes to the server named by serverId; the two are not
		/// checked against each other here.
		/// </summary>
		public async Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, Guid serverId, DateTime startTime, DateTime endTime, string metadata, bool handleExceptions, CancellationToken cancellationToken)
		{
			try
			{
				Device device = _lookupServerConfiguration.GetDevice(deviceId);
				ICommandService commandService;
				if (device != null && device.IsRetrievalAllowed && _commandServices.TryGetValue(serverId, out commandService))
				{
					return await commandService.CreateEdgeRetrievalTaskAsync(deviceId, recorderId, startTime, endTime, metadata, cancellationToken);
				}
			}
			catch (Exception exception)
			{
				// Exceptions from the awaited call, including cancellation surfacing as an
				// exception, go through the handler with the caller's flag, and null is returned.
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new CreateEdgeRetrievalErrorInformation());
			}
			return null;
		}

		/// <summary>
		/// Looks up an existing task by id on the named server, with no device permission check.
		/// Returns null when the server is unknown or the call fails;
		/// UpdateEdgeRetrievalErrorInformation describes the failure.
		/// </summary>
		public async Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, Guid serverId, bool handleExceptions, CancellationToken cancellationToken)
		{
			try
			{
				ICommandService commandService;
				if (_commandServices.TryGetValue(serverId, out commandService))
				{
					return await commandService.GetEdgeRetrievalTaskAsync(taskId, cancellationToken);
				}
			}
			catch (Exception exception)
			{
				HandleCommandExceptionIfNessesary(exception, handleExceptions, serverId, new UpdateEdgeRetrievalErrorInformation());
			}
			return null;
		}
	}
}
