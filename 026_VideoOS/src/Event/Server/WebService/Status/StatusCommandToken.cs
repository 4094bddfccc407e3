using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;

using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.Map;
using VideoOS.Event.Server.UserValidation;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.Diagnostics;
using VideoOS.Event.Server.Session;
using VideoOS.EventServer.Common.Infrastructure.Session;

namespace VideoOS.Event.Server.WebService.Status
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
	/// <summary>
	/// A single instance serves all calls concurrently. Every field is therefore shared across
	/// requests, and per-call data must stay in locals.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
	public class StatusCommandToken : SessionAwareWebServiceCommandBase, IStatusCommandToken
	{
		#region Variables
		protected IVisualElementStatusCalculator _visualElementStatusCalculator;
		protected TokenValidation _tokenValidation;

		/// <summary>
		/// GetVisualizationChanges rereads the state at most once per this many milliseconds.
		/// </summary>
		protected int _checkIntervalTimer = 100;
		/// <summary>
		/// Length in milliseconds of each sleep step while waiting for a visualization change.
		/// </summary>
		protected readonly int _sleepIntervalTimer = 50;
		#endregion
		#region Constructors and initialization

		public StatusCommandToken(IVisualElementStatusCalculator visualElementStatusCalculator, TokenValidation tokenValidation, ISessionCacheManager sessionCacheManager)
			: base(sessionCacheManager)
		{
			_visualElementStatusCalculator = visualElementStatusCalculator;
			_tokenValidation = tokenValidation;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// True when the state carries a non-empty ServerID. Such states belong to another server
		/// and are left out of GetStatus results. A null state counts as local.
		/// </summary>
		protected bool HasForeignRelation(MapObjectState mapObjectState)
		{
			if (mapObjectState != null)
				return !mapObjectState.ServerID.Equals(Guid.Empty);
			return false;
		}

		#endregion

		#region Public interface methods

		/// <summary>
		/// The method returns the status for all the objects with the specified ID; 
		/// </summary>
		/// <param name="token">The user authentification token.</param>
		/// <param name="ID">The ID for the objects to get status for (for single object this is the Guid, for groups of objects it has additional encoding).</param>
		/// <returns>The status of the specified objects.</returns>
		public MapObjectState[] GetStatus(string token, string ID)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{
					user.Location = GetIPAddress();
					// The calculator is always called with the en-US culture here, whatever the
					// caller's locale.
					List<MapObjectState> status = new List<MapObjectState>(_visualElementStatusCalculator.GetStatus(GetResultingUserIds(user), ID, "en-US"));

					// Walks backwards so that RemoveAt does not shift entries that are still to be
					// visited. An empty result leaves the loop body unrun and returns an empty
					// array.
					for (int i = status.Count; i > 0; i--)
					{
						if (HasForeignRelation(status[i - 1]))
							status.RemoveAt(i - 1);
					}

					return status.ToArray();
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				// Converts the typed reason into a Map fault with reason code Sender, so the
				// client sees the specific cause, such as InvalidToken.
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				// Any other error is logged and returned as an Unknown fault. The description
				// is a generic message; the exception details stay in the log.
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// The method returns the status with details for all the objects of a type (specified in paramter) which are directly or indirectlly related with the specified object.
		/// </summary>
		/// <param name="token">The user authentification token.</param>
		/// <param name="ID">The id of the object for which status is desired.</param>
		/// <param name="type">The type of the related objects.</param>
		/// <param name="relationType">The type of the relation.</param>
		/// <param name="maxLevels">The number of relation set maximum levels to read.</param>
		/// <returns>
		/// The status details of the related objects.
		/// </returns>
		public MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(string token, string ID, Guid type, Guid relationType, int maxLevels)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{
					user.Location = GetIPAddress();
					// Unlike GetStatus, this result is not filtered for foreign-server objects.
					return _visualElementStatusCalculator.GetStatusForAllObjectsOfType(GetResultingUserIds(user), ID, type, relationType, maxLevels);
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// The method returns a string with a specific state details for a given object.
		/// </summary>
		/// <param name="token">The user authentification token.</param>
		/// <param name="ID">The ID of the object for which state details are required.</param>
		/// <param name="type">The state type for which state details are required.</param>
		/// <param name="language">The language of the state details message.</param>
		/// <returns>The state details message.</returns>
		public string GetStatusDetails(string token, string ID, Guid type, string language)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{
					user.Location = GetIPAddress();
					return _visualElementStatusCalculator.GetStatusDetails(GetResultingUserIds(user), ID, type, language);
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// Sets the visualization with the specific timestamp.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="visualizationState">State of the visualization.</param>
		/// <returns>The timestamp the change will be broadcasted if it is accepted (0 if the change is not accepted)</returns>
		public DateTime SetVisualization(string token, VisualizationState visualizationState)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{
					user.Location = GetIPAddress();
					// Only the token is checked here. The calculator decides whether the state is
					// accepted and which broadcast time is returned.
					return _visualElementStatusCalculator.SetVisualizationState(visualizationState);
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// Gets the visualization.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The current visualization state</returns>
		public VisualizationState GetVisualization(string token)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{ 
					user.Location = GetIPAddress();
					return _visualElementStatusCalculator.GetVisualizationState();
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}

		/// <summary>
		/// Gets the visualization changes.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <param name="timestamp">The timestamp.</param>
		/// <param name="timeout">The timeout.</param>
		/// <returns>The visualization changes</returns>
		public VisualizationState GetVisualizationChanges(string token, DateTime timestamp, int timeout)
		{
			try
			{
				PerformanceCounters.MapRequestsPerSec.Increment();
				// The deadline is measured from the start of the call, so the time spent
				// validating the token counts against the caller's timeout.
				DateTime startTime = DateTime.Now;
				// A timeout of zero is allowed. It skips waiting and just compares the current
				// state once.
				if (timeout < 0)
				{
					throw new StatusServiceFaultException("Negative timeout not allowed", StatusFaultType.InvalidTimeout);
				}
				// Example: timeout 2000 started at 10:00:00.000 gives a deadline of 10:00:02.000.
				DateTime endTime = startTime.AddMilliseconds(timeout);
				UserId user = _tokenValidation.Validate(token);
				if (user != null)
				{
					user.Location = GetIPAddress();
					VisualizationState visualizationState = _visualElementStatusCalculator.GetVisualizationState();
					DateTime lastCheckTimestamp = DateTime.Now;
					// The loop waits while there is no state or the state is not newer than the
					// caller's timestamp, and stops at the deadline. The caller's thread is held
					// for the whole wait.
					while ((visualizationState == null || timestamp.CompareTo(visualizationState.Timestamp) >= 0) && endTime.CompareTo(DateTime.Now) > 0)
					{
						DateTime sleepCheckTime = DateTime.Now;
						sleepCheckTime = sleepCheckTime.AddMilliseconds(_sleepIntervalTimer);
						// Near the deadline, the code sleeps only for what remains instead of a
						// full step.
						if (sleepCheckTime.CompareTo(endTime) > 0)
						{
							int remainingMilliseconds = endTime.Subtract(DateTime.Now).Milliseconds;
							if (remainingMilliseconds > 0)
							{
								System.Threading.Thread.Sleep(remainingMilliseconds);
							}
						}
						else
						{
							System.Threading.Thread.Sleep(_sleepIntervalTimer);
						}
						// Sleeps come in 50 ms steps while reads happen at most every 100 ms. With
						// the defaults, roughly every second step rereads the state. Example: a
						// 1000 ms timeout makes about 10 reads.
						DateTime checkTime = lastCheckTimestamp.AddMilliseconds(_checkIntervalTimer);
						if (checkTime.CompareTo(DateTime.Now) <= 0)
						{
							visualizationState = _visualElementStatusCalculator.GetVisualizationState();
							lastCheckTimestamp = DateTime.Now;
						}
					}
					// A fresh read may still be missing or not newer once the deadline passes, so
					// the comparison is repeated before returning.
					if (visualizationState != null)
					{
						DateTime vStateTimestamp = visualizationState.Timestamp;
						if (vStateTimestamp.CompareTo(timestamp) > 0)
						{
							return visualizationState;
						}
					}
					// No new visualization state found - return null
					return null;
				}
				else
					throw new StatusServiceFaultException("Invalid token", StatusFaultType.InvalidToken);
			}
			catch (StatusServiceFaultException sse)
			{
				Map.MapServiceFault fault = new Map.MapServiceFault(sse.ErrorDescription, ConvertFromStatusToMapFaultType.Convert(sse.ErrorReason));
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
			catch (Exception e)
			{
				Log.Error(this, String.Format(CultureInfo.InvariantCulture, "Unhandled exception in web service with message: {0}", e.Message), e);
				Map.MapServiceFault fault = new Map.MapServiceFault("Unhandled exception", Map.MapFaultType.Unknown);
				FaultReasonText reasonText = new FaultReasonText(fault.ErrorDescription, CultureInfo.InvariantCulture);
				throw new FaultException<VideoOS.Event.Server.WebService.Map.MapServiceFault>(fault, new FaultReason(reasonText), new FaultCode("Sender"));
			}
		}
		#endregion
	}
}
