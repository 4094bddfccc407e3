using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// This the IDriverMediaStorageReader implementation for ICP Syvenex
	/// </summary>
	class ICPSyvenexMediaBrowser : IDriverMediaStorageReader, IDisposable
	{
		#region private fields
		private ICPSyvenexMediaDeviceDriverBase parentDevice;
		private RequestMediaDataType[] mediaDataTypes;
		private IPlaybackSourceToolkit toolkit;
		private string lastToken = null;
		#endregion

		#region public properties

		/// <summary>
		/// A state that tell you the state of a connection with a media server
		/// </summary>
		public bool IsConnected
		{
			get
			{
				// Being connected means only that a toolkit instance exists; DisconnectToolkit
				// clears it after any toolkit failure, so callers read false here as "reconnect
				// needed".
				return toolkit != null;
			}
		}

		#endregion

		#region defined driver methods

		/// <summary>
		/// A media browser make method calls to the device and read media data from the device.
		/// </summary>
		/// <param name="parentDevice">The parent device owns the browser</param>
		/// <param name="mediaDataTypes">The media data types that the browser instance be responsible for retrieving from device</param>
		internal ICPSyvenexMediaBrowser(ICPSyvenexMediaDeviceDriverBase parentDevice, RequestMediaDataType[] mediaDataTypes)
		{
			this.parentDevice = parentDevice;
			this.mediaDataTypes = mediaDataTypes;

			// no connect to device here
		}

		/// <summary>
		/// Connect/start this browser to do real work.
		/// A browser can be used repeatly to go map-reduce a tone of media data.
		/// A browser can be stop my call disconnection
		/// </summary>
		/// <returns>True if connection is established</returns>
		public bool ConnectToolkit()
		{
			parentDevice.Log.LogMethod(true);
			bool ret = false;
			try
			{
				if (toolkit == null)
				{
					string serverurl = parentDevice.ParentHardware.Uri.ToString();
					string deviceid = parentDevice.ICPDeviceId.ToString();
					string devicetype = parentDevice.DeviceType;
					string token = parentDevice.ParentHardware.QueryToken();
					// Remember the token used at connect time so CheckTokenUpdate can push a newer
					// one only when it differs.
					lastToken = token;

					toolkit = parentDevice.CreateImageServerToolkit<IPlaybackSourceToolkit>(devicetype, serverurl, deviceid, token);

					// The timestamps and privacy mask are always requested; sequence number,
					// motion flag and signatures only when the caller asked for those media data
					// types.
					ISet<string> availableProperties = new HashSet<string>();
					availableProperties.Add("Privacy_Mask");
					availableProperties.Add("Next_Begin_Time");
					availableProperties.Add("Prev_Begin_Time");

					if (mediaDataTypes.Contains(RequestMediaDataType.Sequence))
					{
						availableProperties.Add("Sequence_Number");
					}
					if (mediaDataTypes.Contains(RequestMediaDataType.HasMotion))
					{
						availableProperties.Add("Has_Motion");
					}
					if (mediaDataTypes.Contains(RequestMediaDataType.Signature))
					{
						availableProperties.Add("Recorded_Signatures");
					}

					ISet<string> notAllowedProperties;
					// The server may refuse some requested properties; they are reported in
					// notAllowedProperties and then simply come back null from the Find helpers.
					toolkit.Connect(availableProperties, out notAllowedProperties, new TimeSpan(0, 0, 30));
					// Start positioned at the newest data so a read before any explicit move has a
					// defined position.
					toolkit.MoveLast();

					ret = true;
				}
			}
			catch (ToolkitException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.ConnectToolkit, Connect failure ex= " + ex.Message);
				// A toolkit failure leaves a half-built instance; disconnecting releases it and
				// resets the state so the next call can retry the connect from scratch.
				DisconnectToolkit();
			}
			catch (ICPDriverStoppedException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.ConnectToolkit, Connect failure ex= " + ex.Message);
				// Driver shutdown must reach the caller, so it is logged and rethrown rather than
				// turned into a false result.
				throw;
			}
			finally
			{
				parentDevice.Log.LogMethod(false);
			}
			return ret;
		}

		/// <summary>
		/// Disconnec/stop this browser. A browser can be used repeatly to go map-reduce a tone of media data.
		/// A browser can be start my call connection
		/// </summary>
		public void DisconnectToolkit()
		{
			parentDevice.Log.LogMethod(true);
			if (toolkit != null)
			{
				try
				{
					try
					{
						toolkit.Disconnect();
					}
					catch (ToolkitException disconnectEx)
					{
						parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.DisconnectToolkit, ex=" + disconnectEx.ToString());
					}

					IToolkitFactory factory = parentDevice.ParentHardware.ToolkitFactory;
					// The factory is shared by all devices of the parent hardware, so create and
					// delete are serialized on it, the same lock used in CreateImageServerToolkit.
					lock (factory)
					{
						factory.DeleteInstance(toolkit);
					}
				}
				catch (ToolkitException ex)
				{
					parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.DisconnectToolkit, ex=" + ex.ToString());
					// do nothing
				}
				// Cleared even when disconnect failed, so the instance is never reused after an
				// error.
				toolkit = null;
			}
			parentDevice.Log.LogMethod(false);
		}

		/// <summary>
		/// Check if access token has been updated. 
		/// If token has been updated update media browser access to the device.
		/// </summary>
		public void CheckTokenUpdate()
		{
			try
			{
				string newaccesstoken = parentDevice.ParentHardware.QueryToken();
				if (lastToken != newaccesstoken)
				{
					// The key matches the update_key attribute in the toolkit config XML, letting
					// the running toolkit swap its token without reconnecting.
					toolkit.UpdateConfiguration("istoken", newaccesstoken);
					// Updated only after the toolkit accepted the token, so a failed update is
					// retried on the next move.
					lastToken = newaccesstoken;
				}
			}
			catch (ToolkitException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.CheckTokenUpdate, ex= " + ex.ToString());
				// do nothing
			}
			catch (ICPDriverStoppedException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.CheckTokenUpdate, ex= " + ex.ToString());
				// the driver is being stopped propagates the exception
				throw;
			}
		}

		/// <summary>
		/// Move the reader to a media data defined by RequestMediaSearchCriteria and RequestMediaData
		/// </summary>
		/// <param name="dt">Date time</param>
		/// <param name="mediaSearchCriteria">Defines how to search for media data point</param>
		/// <returns>True if the media is found</returns>
		public bool MoveTo(DateTime dt, RequestMediaSearchCriteria mediaSearchCriteria)
		{
			IPlaybackSourceToolkit.SearchCriteria toolkitSearchCriteria;
			switch (mediaSearchCriteria)
			{
				case RequestMediaSearchCriteria.Equal:
					toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.Equal;
					break;
				case RequestMediaSearchCriteria.LessEqualThan:
					toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.LessEqualThan;
					break;
				case RequestMediaSearchCriteria.LargerEqualThan:
					toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.LargerEqualThan;
					break;
				case RequestMediaSearchCriteria.ClosestTo:
					toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.Closest;
					break;
				case RequestMediaSearchCriteria.After:
					// we dont support IC_FIND_AFTER_EQUAL_SEQ and IC_FIND_BEFORE_EQUAL_SEQ, the closest option are After and Before
					toolkitSearchCriteria = IPlaybackSourceToolkit.SearchCriteria.After;
					break;
				default:
					throw new InvalidArgumentException("ICPSyvenexMediaBrowser.MovoTo - Unknown RequestMediaSearchCriteria");
			}

			// Every move goes through CallToolkitMove so it connects lazily, refreshes the token
			// and disconnects on toolkit errors.
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MoveTo(dt, toolkitSearchCriteria);
			});
		}

		/// <summary>
		/// Move to the first elatatn media data object
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MoveFirst()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MoveFirst();
			});
		}

		/// <summary>
		/// Move to the last elatatn media data object
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MoveLast()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MoveLast();
			});
		}

		/// <summary>
		/// Move to the next elatan media data object after current
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MoveNext()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MoveNext();
			});
		}

		/// <summary>
		/// move to the prrevious elatan media data object before current
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MovePrevious()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MovePrevious();
			});
		}

		/// <summary>
		/// Move to the next media sequence.
		/// A media sequnence is a group of successive media data objects
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MoveNextSequence()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MoveNextSequence();
			});
		}

		/// <summary>
		/// Move to the previous media sequence.
		/// A media sequnence is a group of successive media data objects
		/// </summary>
		/// <returns>True if succeed</returns>
		public bool MovePreviousSequence()
		{
			return CallToolkitMove((IPlaybackSourceToolkit pst) =>
			{
				return pst.MovePreviousSequence();
			});
		}

		/// <summary>
		/// Read media data. Media data will be cleared after read.
		/// Media object is clared when you move to another media object or disconnect
		/// </summary>
		/// <returns>media data, null if there's excception</returns>
		public DriverBrowseMediaResponse ReadMediaData()
		{
			// These are tracked outside the try so the finally block can release native buffers
			// when building the response fails partway.
			DriverBrowseMediaResponse driverBrowseMediaResponse = null;
			ReadOnlySharedBuffer sequenceNaviData = null;
			DriverBrowseFrameResponse[] frameResponses = null;

			try
			{ 
				IPlaybackSourceToolkit.GetDataStatus status;
				if (toolkit != null)
				{
					IData data;
					status = toolkit.GetData(out data);
					if (status == IPlaybackSourceToolkit.GetDataStatus.DataAvailable)
					{
						// we only support media data vector
						IMediaDataVector mdt = data as IMediaDataVector;
						if (mdt != null)
						{
							IMediaData[] datas = mdt.GetVector();

							// convert IMediaData to DriverLoadDataResponse
							frameResponses = new DriverBrowseFrameResponse[datas.Length];
							for (int i = 0; i < datas.Length; i++)
							{
								// get native ptr doesnt increase the ref count, so the data need to be dispose after its done used
								ulong count;
								IntPtr ptr = datas[i].GetNativeData(out count);

								// Each frame buffer wraps the native pointer; a missing Has_Motion
								// property yields null rather than false.
								frameResponses[i] = new DriverBrowseFrameResponse(
									new ReadOnlySharedBuffer(ptr, (ulong)count),
									datas[i].BeginTimeStamp,
									FindBoolProperty(datas[i], "Has_Motion"));
							}

							// copy recorded signature into a shared buffer so the data can be shared accross domains 
							byte[] recordsig = FindByteArrayProperty(mdt, "Recorded_Signatures");
							if (recordsig != null)
							{
								sequenceNaviData = new ReadOnlySharedBuffer(recordsig);
							}

							driverBrowseMediaResponse = new DriverBrowseMediaResponse(
								frameResponses,
								FindDateTimeProperty(mdt, "Prev_Begin_Time", frameResponses[0].Time),
								FindDateTimeProperty(mdt, "Next_Begin_Time", frameResponses[0].Time),
								FindLongProperty(mdt, "Sequence_Number"),
								sequenceNaviData);

							// dispose IMediaData by transfering its ownership of native data to ReadOnlySharedBuffer
							foreach (IMediaData medData in datas)
							{
								// Done only after the response is built, since the buffers above
								// now own the native data.
								medData.Dispose();
							}
						}
						data.Dispose();
					}

				}
			}
			catch (ToolkitException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.ReadMedia, ex=" + ex.ToString());

				// ignore expcetion but disconnect the browser as it has gone to a bad state
				DisconnectToolkit();
			}
			finally
			{
				// A null response here means either no data or a failure partway; in both cases
				// the partly built buffers are released so none leak.
				if (driverBrowseMediaResponse == null)
				{
					if (frameResponses != null)
					{
						foreach (DriverBrowseFrameResponse frameResponse in frameResponses)
						{
							if (frameResponse != null)
							{
								frameResponse.Data.Dispose();
							}
						}
					}
					if (sequenceNaviData != null)
					{
						sequenceNaviData.Dispose();
					}
				}
			}
			return driverBrowseMediaResponse;
		}

		/// <summary>
		/// Find a DateTime property from IMediaData. retrun default value if the property doesn't exit
		/// </summary>
		/// <param name="mediaData">The data object contain the property to find</param>
		/// <param name="propertyName">The name of the property object</param>
		/// <param name="valueIfNull">Value to return if property doesn't exit or a wrong type</param>
		/// <returns>Property found or default value specified</returns>
		private static DateTime FindDateTimeProperty(IMediaData mediaData, string propertyName, DateTime valueIfNull)
		{
			IProperty dis = mediaData.GetProperty(propertyName);
			if (dis != null)
			{
				// A property of the wrong type throws InvalidCastException here rather than
				// returning valueIfNull.
				IUTCTimeProperty prop = (IUTCTimeProperty)dis;
				return prop.Value;
			}
			return valueIfNull;
		}

		/// <summary>
		/// Find a long property from IMediaData. retrun null default value if the property doesn't exit. A long type property will not be accepted as null by Recording Length
		/// </summary>
		/// <param name="mediaData">The data object contain the property to find</param>
		/// <param name="propertyName">The name of the property object</param>
		/// <returns>Property found or null</returns>
		private static long? FindLongProperty(IMediaData mediaData, string propertyName)
		{
			IProperty dis = mediaData.GetProperty(propertyName);
			if (dis != null)
			{
				IInt64Property prop = (IInt64Property)dis;
				return prop.Value;
			}
			return null;
		}

		/// <summary>
		/// Find a bool property from IMediaData. retrun null default value if the property doesn't exit
		/// </summary>
		/// <param name="mediaData">The data object contain the property to find</param>
		/// <param name="propertyName">The name of the property object</param>
		/// <returns>Property value found or null</returns>
		private static bool? FindBoolProperty(IMediaData mediaData, string propertyName)
		{
			IProperty dis = mediaData.GetProperty(propertyName);
			if (dis != null)
			{
				IBooleanProperty prop = (IBooleanProperty)dis;
				return prop.Value;
			}
			return null;
		}

		/// <summary>
		/// Find a byte array property from IMediaData. retrun null default value if the property doesn't exit
		/// </summary>
		/// <param name="mediaData">The data object contain the property to find</param>
		/// <param name="propertyName">The name of the property object</param>
		/// <returns>Property value found or null</returns>
		private static byte[] FindByteArrayProperty(IMediaData mediaData, string propertyName)
		{
			IProperty dis = mediaData.GetProperty(propertyName);
			if (dis != null)
			{
				IByteArrayProperty prop = (IByteArrayProperty)dis;
				return prop.Value;
			}
			return null;
		}

		/// <summary>
		/// Get DriverSequenceEntry from ICP proxy. A DriverSequenceEntry representing a group of media data object.
		/// </summary>
		/// <param name="requestSequenceType">Recorded or motion</param>
		/// <param name="dateTime">The UTC time that the sequences are around</param>
		/// <param name="maxTimeBefore">The max time gap</param>
		/// <param name="maxCountBefore"></param>
		/// <param name="maxTimeAfter"></param>
		/// <param name="maxCountAfter"></param>
		/// <returns></returns>
		public DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
		{
			return parentDevice.GetSequences(requestSequenceType,dateTime, maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter);
		}

		/// <summary>
		/// Dispose the browser by disconnecting it
		/// </summary>
		public void Dispose()
		{
			DisconnectToolkit();
		}
		#endregion
		#region private methods

		/// <summary>
		/// Helper method to Call toolkit move methods and check calling restult and managing toolkit state
		/// </summary>
		/// <param name="func2Call">A move method of IPlaybackSourceToolkit</param>
		/// <returns></returns>
		private bool CallToolkitMove(Func<IPlaybackSourceToolkit, IPlaybackSourceToolkit.MoveStatus> func2Call)
		{
			bool ret = false;
			try
			{
				if (toolkit == null) // connect if not connected
				{
					// Connecting may fail and leave toolkit null, so each later step checks again
					// instead of assuming success.
					ConnectToolkit();
				}
				if (toolkit != null)
				{
					CheckTokenUpdate();
				}
				if (toolkit != null)
				{
					IPlaybackSourceToolkit.MoveStatus moveStatus = func2Call(toolkit);
					// Any status other than success, including no data, is reported as false.
					ret = moveStatus == IPlaybackSourceToolkit.MoveStatus.Succes;
				}
			}
			catch (ToolkitException ex)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaBrowser.CallToolkitMove(" + func2Call.Method.Name + "), ex=" + ex.ToString());

				DisconnectToolkit();
			}
			return ret;
		}
		#endregion
	}
}
