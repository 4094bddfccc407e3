using System;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Manager;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using VideoOS.Central.Shared.Alarm;
using System.Threading;
using VideoOS.Central.ClientControl.Util;
using VideoOS.Central.Util;
using System.Net.Sockets;
using System.Reflection;
using VideoOS.Central.ClientControl.Controls;

/// <summary>
/// This package includes everything to do with remote communication to the background services application.
/// </summary>
namespace VideoOS.Central.ClientControl.Connection
{
	/// <summary>
	/// I handle and analyze the responses and requests referring to the server connection
	/// </summary>
	public class ServerCommandThread
	{
		/// <summary>
		/// Static, so every ServerCommandThread instance shares one request queue. Only touch it
		/// through the synchronized wrapper below.
		/// </summary>
		private static Queue baseEntries = new Queue();	// need .net 2.0 for generics, queue<ServerRequest>
		private static Queue entries = Queue.Synchronized(baseEntries);
		private static long correlationId = 1;

		private System.Threading.Thread cmdThread = null;
		private bool    shutDown = false;

		private class CorrelationClass
		{
			internal IServerResponseHandler serverResponse;
			internal ServerRequest serverRequest;
			internal CorrelationClass(IServerResponseHandler serverResponse, ServerRequest serverRequest)
			{
				this.serverRequest = serverRequest;
				this.serverResponse = serverResponse;
			}
		}
		/// <summary>
		/// Maps correlationId (long) to the handler and request waiting for that reply. Callers add
		/// entries and the worker thread removes them.
		/// </summary>
		private Hashtable correlationRequests = Hashtable.Synchronized(new Hashtable());

		public delegate bool alarmListResponseDelegate(ArrayList a);
		public event alarmListResponseDelegate alarmListResponseEvent;

		public delegate bool statusContentResponseDelegate(StatusContentResponse scr);
		public event statusContentResponseDelegate statusContentResponseEvent;

		public delegate bool mapDrawResponseDelegate(MapDrawResponse mdr);
		public event mapDrawResponseDelegate mapDrawResponseEvent;

		public delegate bool activeServerResponseDelegate(ServerSessionInfo ssi);
		public event activeServerResponseDelegate activeServerResponseEvent;

		public delegate bool activeCameraResponseDelegate(BaseItem ci);
		public event activeCameraResponseDelegate activeCameraResponseEvent;

		public delegate bool liveVideoResponseDelegate(LiveVideoResponse lvr);
		public event liveVideoResponseDelegate liveVideoResponseEvent;

		public delegate bool imageResponseDelegate(ImageResponse ir);
		public event imageResponseDelegate imageResponseEvent;

		public delegate bool imageViaIPResponseDelegate(int ix1, int ix2, string fileName, System.Collections.ArrayList headers);
		public event imageViaIPResponseDelegate imageViaIPResponseEvent;
		
		public ServerCommandThread()
		{
			// Subscribes to application exit before the worker starts, so an exit can stop the
			// loop from its first pass.
			VideoOS.Central.ClientControl.Shared.EnvContainer.Instance.applicationExitEvent +=new EnvContainer.ApplicationExitDelegate(ApplicationExitHandler);
			// Start worker thread
			cmdThread = new System.Threading.Thread(new ThreadStart(cmdThreadRun));
			cmdThread.Start();
		}

		/// <summary>
		/// Shuts the thread down.
		/// </summary>
		public void ApplicationExitHandler()
		{
			// The worker checks this flag between requests and before each retry. A request
			// already inside cmd.execute still runs to completion.
			shutDown = true;
		}

		public void setEnvironment()
		{
		}

		#region Async methods for executing server requests
		/// <summary>
		/// Gets a value indicating whether this <see cref="ServerCommandThread"/> instance is busy.
		/// </summary>
		/// <value><c>true</c> if busy; otherwise, <c>false</c>.</value>
		public bool Busy
		{
			get
			{
				return (correlationRequests.Count > 1);
			}
		}

		private long CorrelationId
		{
			get
			{
				long ret;
				// Ids come from a static counter that starts at 1. Each call returns the current
				// value and then increments it.
				lock (this) // protect threads from overwriting the correlationId
				{
					ret = correlationId++;
				}
				return ret;
			}
		}

		/// <summary>
		/// cmdThread performs the server requests
		/// </summary>
		private void cmdThreadRun()
		{
			// Counts consecutive status requests (request 3) that got no reply. Any status reply
			// resets it to zero.
			int failCnt = 0;
			#region cmdThreadRun
			while (!shutDown)
			{
				if (entries.Count > 0)
				{
					//get the first request available in que (FIFO)
					ServerRequest sq = (ServerRequest)entries.Dequeue();
					try
					{
						// make the web services request, retry if an error occurs
						ServerResponse sp = null;
						int retryCnt = 5;
						Exception ex = null;
						// retry/delay problem, for ISSUE 92647
						long endTime = DateTime.Now.Ticks + (10L * 60 * 1000 * 10000); // timeout at approx. 10 min.
						// At most 5 attempts, 50 ms apart. The attempts stop early on a reply, on
						// shutdown, or when the command channel is gone.
						while (retryCnt-- > 0 && sp == null && !shutDown && ServerData.getInstance().cmd != null)
						{
							try
							{
								TimerCheck.Start("cmd.execute:" + sq.idString);
								sp = ServerData.getInstance().cmd.execute(sq);
								TimerCheck.End("cmd.execute:" + sq.idString);
							}
							catch (System.Net.Sockets.SocketException)
							{
								// Socket errors are not retried. The outer catch reports them
								// through ServerException.
								throw;
							}
							catch (Exception exn)
							{
								DataManager.Instance.TryToReConnectToServer();
								ex = exn;
								sp = null;
								// The deadline is checked only after a failure. A single slow
								// execute call can therefore run past the 10 minutes.
								if (DateTime.Now.Ticks > endTime)
									retryCnt = 0; // end endless retries
								Thread.Sleep(50);
							}
						}
						// With no reply, the registered handler is dropped and will never be
						// called for this request.
						if (sp == null)
						{
							correlationRequests.Remove(sq.correlationId);
						}

						// During exit, logout or shutdown, replies and failures are discarded
						// without notifying anyone.
						if (!EnvContainer.Instance.ExitApplication && !EnvContainer.Instance.LogoutApplication && !shutDown && ServerData.getInstance().cmd != null)
						{
							if (sp != null)
							{
								// A reply whose correlation is registered goes to its own handler.
								// Only image replies (50) also raise imageResponseEvent, after
								// that handler has run.
								CorrelationClass correlationClass = (CorrelationClass)correlationRequests[sp.correlation];
								int response = sp.response;
								if (correlationClass != null)
								{
									correlationRequests.Remove(sp.correlation);
									correlationClass.serverResponse.ResponseReceived(correlationClass.serverRequest, sp);
									if (response == 50 && imageResponseEvent != null)
										imageResponseEvent((ImageResponse)sp.obj);
								}
								else
								{
									// Replies with no registered handler are dispatched by
									// response code. This covers requests queued directly and
									// those dropped by Flush.
									switch (sp.response)
									{
										case 50:	//image
											if (imageResponseEvent != null)
												imageResponseEvent((ImageResponse)sp.obj);
											break;
										case 51:  //image via IP
											ImageViaIPResponse iix = (ImageViaIPResponse)sp.obj;
											// The image is written to disk before listeners are
											// notified, so fname already exists when the event
											// fires. Listener exceptions are swallowed.
											string fname = storeImage(iix.IP, iix.image);
											try
											{
												if (imageViaIPResponseEvent != null)
													imageViaIPResponseEvent(iix.ix1, iix.ix2, fname, iix.headers);
											}
											catch(Exception)
											{                                                                                           
											}
											break;
										case 888:
											// Response code 888 makes the client treat the server
											// as lost.
											EnvContainer.Instance.serverData.ServerLost(null, null);
											break;
										case 2:	//alarm list
											if (alarmListResponseEvent != null)
												alarmListResponseEvent((System.Collections.ArrayList)sp.obj);
											break;
										case 3:	//status content
											failCnt = 0;
											if (statusContentResponseEvent != null)
												statusContentResponseEvent((StatusContentResponse)sp.obj);
											break;
										case 4:	//map draw							
											if (sp.obj != null)
											{
												string mapId = ((MapDrawResponse)sp.obj).mapInfo.id;
											}
											if (mapDrawResponseEvent != null)
												mapDrawResponseEvent((MapDrawResponse)sp.obj);
											break;
										case 5:	//base item
											if (activeCameraResponseEvent != null)
												activeCameraResponseEvent((BaseItem)sp.obj);
											break;
										case 6:	//server session info
											if (activeServerResponseEvent != null)
												activeServerResponseEvent((ServerSessionInfo)sp.obj);
											break;
										case 100:	//live video
											if (liveVideoResponseEvent != null)
												liveVideoResponseEvent((LiveVideoResponse)sp.obj);
											break;
										case 999:
											break;
										default: break;
									}
								}
							}
							else
							{
								// A failed status request is retried by calling the status
								// listener with null. The failure is reported instead once failCnt
								// passes 5.
								if (sq.request == 3)
								{
									failCnt++;
									// && binds tighter than ||, so this reads (ex != null &&
									// message starts with "Unable to connect") || failCnt > 5.
									if (ex != null && ex.Message.StartsWith("Unable to connect") || failCnt > 5)
									{
										EnvContainer.Instance.ServerException(new StackFrame(true).GetMethod(), ex);
									}
									else
									{
										// no response received from status request, execute new request
										statusContentResponseEvent(null);
									}
								}
								else
								{
                                    try
                                    {
                                        EnvContainer.Instance.ServerException(new StackFrame(true).GetMethod(), ex);
                                    }
                                    catch(Exception)
                                    {
                                    }
								}
							}
						}
					}
					catch (System.Net.Sockets.SocketException se)
					{
						EnvContainer.Instance.ServerException(new StackFrame(true).GetMethod(), se);
					}
					catch (System.Exception)
					{
					}
				}
				else
				{
					// avoid 100% busy loop, nothing to do
					Thread.Sleep(10);
				}
			}
			#endregion
		}

		/// <summary>
		/// Executes the server request.
		/// </summary>
		/// <param name="serverResponse">The server response.</param>
		/// <param name="serverRequest">The server request.</param>
		public void ExecuteServerRequest(IServerResponseHandler serverResponse, ServerRequest serverRequest)
		{
			serverRequest.correlationId = CorrelationId;
			// Requests with response 999 expect no reply and are never registered.
			if (serverRequest.response != 999)
			{
                correlationRequests.Add(serverRequest.correlationId, new CorrelationClass(serverResponse, serverRequest));
			}
			// The handler is registered before the request is queued, so the worker cannot receive
			// the reply before its handler exists.
			entries.Enqueue(serverRequest);
		}

		internal void Flush()
		{
			// Clears every pending handler. Replies that arrive later fall through to the
			// response-code switch.
			correlationRequests.Clear();
		}

		#endregion

		#region extraInfo - request for (static) plugin information, not constant
		/// <summary>
		/// Gets the status content.
		/// </summary>
		/// <param name="since">The since.</param>
		/// <param name="cameraId">The camera id.</param>
		/// <param name="hostId">The host id.</param>
		/// <param name="currMapId">The current map ids.</param>
		public void getStatusContent(long since, string cameraId, Guid hostId, string [] currMapId)
		{
			//statuscontent
			entries.Enqueue(new ServerRequest(3, new StatusContentRequest(since, cameraId, hostId.ToString(), currMapId), "", 0, 3));
		}

        /// <summary>
        /// Gets the map draw.
        /// </summary>
        /// <param name="mapId">The map id.</param>
        public void getMapDraw(string mapId)
		{
			entries.Enqueue(new ServerRequest(4, null, mapId, 0, 4));
		}

		/// <summary>
		/// Gets the info for the active server
		/// </summary>
		/// <param name="guid">The server id.</param>
		public void getActiveServerInfo(Guid guid)
		{
			entries.Enqueue(new ServerRequest(6, null, guid.ToString(), 0,6));
		}

        /// <summary>
        /// Gets the active camera info.
        /// </summary>
        /// <param name="id">The id.</param>
        public void getActiveBaseInfo(string id)
		{
			entries.Enqueue(new ServerRequest(5, null, id, 0, 5));
		}


        #endregion

        #region DetectSlaves methods
        /// <summary>
        /// Detects the slaves.
        /// </summary>
        /// <param name="guidMaster">The guid ID of the Primary server to detect all Slaves of</param>
        public void detectSlaves(Guid guidMaster)
        {
            // Queued with response 999, so any reply reaches case 999 and is ignored.
            entries.Enqueue(new ServerRequest(20, null, guidMaster.ToString(), 0, 999));
        }

		#endregion

		#region live camera methods
        /// <summary>
        /// Gets the live video.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="live">if set to <c>true</c> live video is requested.</param>
        /// <param name="alarmId">The alarm id.</param>
        /// <param name="windowId">The window id.</param>
		public void getLiveVideo(string deviceId, bool live, long alarmId, string windowId)
		{
			//live video
			entries.Enqueue(new ServerRequest(100, new LiveVideoRequest(deviceId, live, alarmId, windowId), "", 0, 100));
		}
		#endregion

		#region alarm methods
		/// <summary>
		/// Sets the alarm states.
		/// </summary>
		/// <param name="idList">The id list.</param>
		/// <param name="newState">The new state.</param>
		/// <param name="author">The author.</param>
		public void setAlarmStates(ArrayList idList, int newState, string author)
		{
			//setState
			entries.Enqueue(new ServerRequest(30, new MassAlarmChangeRequest(idList, newState, author), "", 0, 999));
		}

        /// <summary>
        /// Sets the state of the item.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="itemID">The item ID.</param>
        /// <param name="snooze">The snooze.</param>
        public void SetItemStatus(string command, ItemID itemID, long snooze)
        {
            entries.Enqueue(new ServerRequest(31, new ItemStatusRequest(command, itemID, null, snooze), "", 0, 999));
        }

        /// <summary>
        /// Sets the state of the item status.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="itemID">The item ID.</param>
        /// <param name="itemID2">The item ID2.</param>
        /// <param name="snooze">The snooze.</param>
        public void SetItemStatus(string command, ItemID itemID, ItemID itemID2, long snooze)
        {
            entries.Enqueue(new ServerRequest(31, new ItemStatusRequest(command, itemID, itemID2, snooze), "", 0, 999));
        }

		/// <summary>
		/// Sends the plug in command to server.
		/// </summary>
		/// <param name="itemID">The item ID.</param>
		/// <param name="command">The command.</param>
		public void SendPlugInCommand(Guid itemID, object command)
		{
			entries.Enqueue(new ServerRequest(32, new PlugInCommand(itemID, command), "", 0, 999));
		}

		/// <summary>
		/// Activates the camera.
		/// </summary>
		/// <param name="deviceId">The device id.</param>
		/// <param name="destinationId">The destination id.</param>
		public void activateCamera(string deviceId, string destinationId)
		{
			entries.Enqueue(new ServerRequest(40, new LiveVideoRequest(deviceId, true, 0, destinationId), "", 0, 999));	//no feedback
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <param name="alarms">The alarms.</param>
		public void getImage(ArrayList alarms)
		{
			//get image
			entries.Enqueue(new ServerRequest(50, alarms, "", 0, 50));
		}

        /// <summary>
        /// Requests the image via the IP address.
        /// </summary>
        /// <param name="cameraIP">The camera IP.</param>
        /// <param name="ix1">The ix1.</param>
        /// <param name="ix2">The ix2.</param>
        public void requestImage(string cameraIP, int ix1, int ix2)
		{
			//get image
			entries.Enqueue(new ServerRequest(51, new ImageViaIPRequest(cameraIP, ix1, ix2), "", 0, 51));
		}

		#endregion

		#region old alarm methods
		/// <summary>
		/// Alarms the unlock.
		/// </summary>
		/// <param name="id">The id.</param>
		public void AlarmUnlock(long id)
		{
			//alarm unlock
			entries.Enqueue(new ServerRequest(108, null, "", id, 999));
		}

		#region ForceAlarmChangedEvent
		/// <summary>
		/// Cancels the alarm load.
		/// </summary>
		public void CancelAlarmLoad()
		{
			//cancel alarm set request
			entries.Enqueue(new ServerRequest(103, null, null, 0, 999));
		}

		/// <summary>
		/// Redraws the maps.
		/// </summary>
		public void RedrawMaps()
		{
			//force redraw maps
            if (mapDrawResponseEvent != null)
            {
                // Raised on the caller's thread, not through the queue. Map listeners must accept
                // null here, and also from case 4 when the reply has no object.
                mapDrawResponseEvent(null);
            }
        }

		/// <summary>
		/// Stores an image received via IP in the images folder.
		/// </summary>
		/// <param name="cameraId">The camera id used as file name.</param>
		/// <param name="image">The image data.</param>
		/// <returns>The path of the stored image.</returns>
		public string storeImage(string cameraId, byte[] image)
		{
			string filename = cameraId + ".jpg";
			string root = EnvContainer.Instance.ROOT;
			try
			{
				// The image is written only if the resolved path stays inside the images folder.
				// An IP value containing "..\" would otherwise resolve outside it.
				string imageFolder = System.IO.Path.GetFullPath(root + "images\\");
				string imagePath = System.IO.Path.GetFullPath(root + "images\\" + filename);
				if (imagePath.StartsWith(imageFolder, StringComparison.OrdinalIgnoreCase))
				{
					System.IO.FileStream file = System.IO.File.Create(imagePath);
					System.IO.BinaryWriter writer = new System.IO.BinaryWriter(file);
					// A null image still creates an empty file.
					if (image != null)
						writer.Write(image);
					writer.Close();
					file.Close();
				}
			}
			catch (Exception)
			{
				// No messagebox needed!
			}
			// Returns this path even when nothing was written or writing failed.
			return root + "images\\" + filename;
		}
		#endregion
		#endregion
	}
}
