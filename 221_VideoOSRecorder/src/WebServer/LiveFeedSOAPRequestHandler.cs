/*
 * Streams a live feed over one HTTP connection. HandleRequest reads the control id and security
 * token from the URL, verifies the token and reads the headers, then hands off to a streaming
 * loop. The loop registers a FeedDataHandler under the control id and writes a
 * multipart/x-mixed-replace header. It then waits on the handler's events: each new media frame
 * goes out as an XML stats part plus a binary part, each IO state change as an XML part, and a
 * keep-alive part follows each quiet 10 seconds. Stop sets a volatile flag that the loop checks
 * between waits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;

using VideoOS.Common.Media;
using VideoOS.Common.Integration.Media;

using VideoOS.Platform;

using VideoOS.Platform.Database.Types;
using VideoOS.Platform.Primitives;
using VideoOS.Vms.Utilities.Diagnostics;

namespace VideoOS.Recorder.WebServer
{
	/// <summary>
	/// Handle requests from the live feed module
	/// </summary>
	internal class LiveFeedSOAPRequestHandler : IRequestHandler
	{
		private WebConnection _connection;
		private IRecorderEnvironment _recorderEnvironment;
		/// <summary>
		/// Written by Stop on another thread and read by the streaming loop after each wait;
		/// volatile so the loop sees the change.
		/// </summary>
		private volatile bool _stopped = false;
		ManualResetEvent _stopEvent = new ManualResetEvent(false);

		public LiveFeedSOAPRequestHandler(WebConnection connection, IRecorderEnvironment providers)
		{
			_connection = connection;
            _recorderEnvironment = providers;
        }

		public void HandleRequest(IWebRequestReader requestReader)
		{
			// Check claimed authority to this request

			if (requestReader == null)
				throw new ArgumentNullException("requestReader");
			if (_stopped)
				throw new InvalidOperationException("Request handler has been stopped");

			Guid controlId = Guid.Empty;
			// Groups 2, 4 and 6 capture the control id, client id and token values; only groups 2
			// and 6 are read below.
			Match match = new Regex("^/live\\?(controlid)=(.*)&(clientid)=(.*)&(securitytoken)=(.*)").Match(requestReader.Url);

			try
			{
				// A URL that does not match, or that carries a malformed control id, makes the
				// Guid constructor throw FormatException, which the catch turns into a 400 Bad
				// URL; a rejected token gets its own 400.
				controlId = new Guid(match.Groups[2].Value);
				var token = match.Groups[6].Value;
				
				// Validate token
                var isTokenValid = this._recorderEnvironment.SecurityProvider.VerifySecurityToken(token);
				if (!isTokenValid)
				{
					throw new WebHttpException(HttpStatusCode.BadRequest, "Token invalid");
				}
			}
			catch (FormatException)
			{
				throw new WebHttpException(HttpStatusCode.BadRequest, "Bad URL");
			}

			// read message headers - we don't accept any further headers
			requestReader.ReadMessageHeaders();

			// Headers are consumed before any response bytes are written, so the Connection header
			// is available for the Keep-Alive check.
			HandleRequestinternal(requestReader, controlId);
		}

		private void HandleRequestinternal(IWebRequestReader requestReader, Guid controlId)
		{
			string strHeader;

			// The using block disposes the handler when the loop ends or a write throws;
			// registering it under controlId makes it reachable through RegisteredControlChannels
			// by that id.
			using (FeedDataHandler feedDataHandler = new FeedDataHandler(controlId, _recorderEnvironment.DeviceProvider))
			{
				RegisteredControlChannels.Register(controlId, feedDataHandler);

				// Keep-Alive/close?
				if (string.Equals(requestReader.MessageHeaders["Connection"], "Keep-Alive", StringComparison.OrdinalIgnoreCase))
				{
					_connection.RequestKeepAlive();
				}

				strHeader = "";
				// The HTTP/1.0 status line, the handler's FeedId as ControlID and the opening
				// boundary; every later part ends with the same boundary line, so the response
				// stays one open multipart body.
				strHeader += "HTTP/1.0 200 OK\r\n";
				strHeader += "ControlID: " + feedDataHandler.FeedId.ToString() + "\r\n";
				strHeader += "Content-Type: multipart/x-mixed-replace;boundary=--myboundary\r\n\r\n";
				strHeader += "--myboundary\r\n";

				_connection.WriteUtf8(strHeader);

				List<MediaInfo> mediaInfoList = new List<MediaInfo>();

				while (!_stopped)
				{
					// Waits up to 10 s: index 0 means new feed data, WaitTimeout sends a
					// keep-alive part, and any other index matches no case, so the loop just
					// rechecks _stopped.
					int index = WaitHandle.WaitAny(feedDataHandler.EventHandles, 10000, false);
					switch (index)
					{
						case (int)WaitHandle.WaitTimeout:
							// sends a keep alive for the connection to support images with low frequency comming in
							SendKeepAlive();
							break;

						case 0:
							{
								// new media data
								List<FeedData> updatedFeedDataList = feedDataHandler.GetUpdatedFeedsAndClear();

								for (int i = 0; i < updatedFeedDataList.Count; i++)
								{
									FeedData feedData = updatedFeedDataList[i];

									if (feedData is MediaFeedData)
									{
										mediaInfoList.Clear();
										MediaFeedData mediaFeedData = (MediaFeedData)feedData;
										lock (mediaFeedData)
										{
											if (mediaFeedData.Frame != null)
											{
												// Catches up on every frame since the last one sent.
												// With LastFrameIndex 4 and Frame.FrameIndex 7,
												// frames 5 and 6 come from the parent GOP, 7 is the
												// current frame, and LastFrameIndex ends at 7.
												while (mediaFeedData.Frame.FrameIndex > mediaFeedData.LastFrameIndex)
												{
													GenericFrame genericFrame = (mediaFeedData.Frame.FrameIndex == mediaFeedData.LastFrameIndex + 1 ? mediaFeedData.Frame : mediaFeedData.Frame.ParentGop.GetGenericFrame(mediaFeedData.LastFrameIndex + 1));
													mediaFeedData.LastFrameIndex = genericFrame.FrameIndex;
													MediaInfo mediaInfo = new MediaInfo(genericFrame, mediaFeedData.AveFrameSize, mediaFeedData.ActualFps, mediaFeedData.RecPipe);
													// The reference is taken under the lock, so each
													// frame stays alive while it is written outside the
													// lock; the finally below releases every reference
													// even if a send throws.
													mediaInfo.Frame.IncrementReferenceCount();
													mediaInfoList.Add(mediaInfo);
												}
											}
										}

										if (mediaInfoList.Count > 0)
										{
											try
											{
												foreach (MediaInfo mediaInfo in mediaInfoList)
												{
													SendMediaData(mediaInfo, mediaFeedData.ID);
												}
											}
											finally
											{
												foreach (MediaInfo mediaInfo in mediaInfoList)
												{
													mediaInfo.Frame.DecrementReferenceCount();
												}
												mediaInfoList.Clear();
											}
										}
									}
									else if (feedData is IOFeedData)
									{
										IOFeedData ioFeedData = feedData as IOFeedData;
										SendIOChanges(ioFeedData.Data.IOState, ioFeedData.Data.StateChanged, ioFeedData.ID);
									}
								}
								break;
							}
					}
				}
			}
		}

		private void SendMediaData(MediaInfo mediaInfo, Guid feedId)
		{
			IByteData fineFrameData = mediaInfo.Frame.GetFrameData();

			// Invariant culture keeps the number formatting in the stats XML independent of the
			// machine locale.
			string strStatsXml = string.Format(CultureInfo.InvariantCulture, "<feedstats><deviceid>{0}</deviceid><aveframesize>{1}</aveframesize><actualfps>{2}</actualfps><recpipe>{3}</recpipe></feedstats>", feedId, mediaInfo.AveFrameSize, mediaInfo.ActualFps, mediaInfo.RecPipe);

			// XML response
			string strResponse = "";
			strResponse += "Content-Type: text/xml\r\n";
			strResponse += "DeviceID: " + feedId + "\r\n";
			strResponse += "Content-Length: " + strStatsXml.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";
			strResponse += strStatsXml;
			strResponse += "\r\n";
			strResponse += "--myboundary\r\n";

			// Image response
			strResponse += "DeviceID: " + feedId + "\r\n";
			strResponse += "Content-Type: application/x-genericbytedata-octet-stream\r\n";
			// The header gives the binary length; WriteDataResponseUtf8 writes this header text,
			// then the raw frame bytes, then strPost, which closes the part with the boundary.
			strResponse += "Content-Length: " + fineFrameData.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";

			// Post-image data
			string strPost = "";
			strPost += "\r\n";
			strPost += "--myboundary\r\n";

			_connection.WriteDataResponseUtf8(strResponse, fineFrameData, strPost);
		}

		private void SendIOChanges(VideoOS.Common.Integration.Drivers.IOState state, bool stateChanged, Guid feedId)
		{
			string ioStateStr = state.ToString();

			string strStatsXml = string.Format(CultureInfo.InvariantCulture, "<io><deviceid>{0}</deviceid><state>{1}</state><statechanged>{2}</statechanged></io>",
											feedId, ioStateStr, stateChanged.ToString(CultureInfo.InvariantCulture));

			// XML response
			string strResponse = "";
			strResponse += "Content-Type: text/xml\r\n";
			strResponse += "DeviceID: " + feedId + "\r\n";
			strResponse += "Content-Length: " + strStatsXml.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";
			strResponse += strStatsXml;
			strResponse += "\r\n";
			strResponse += "--myboundary\r\n";

			_connection.WriteUtf8(strResponse);
		}

		private void SendKeepAlive()
		{
			string strStatsXml = "<keepalive/>";

			// XML response
			string strResponse = "";
			strResponse += "Content-Type: text/xml\r\n";
			strResponse += "Content-Length: " + strStatsXml.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";
			strResponse += strStatsXml;
			strResponse += "\r\n";
			strResponse += "--myboundary\r\n";

			_connection.WriteUtf8(strResponse);
		}

		public void Stop(bool waitForTermination)
		{
			// The streaming loop sees _stopped only after its current wait returns, which is at
			// most 10 s later.
			_stopEvent.Set();
			_stopped = true;
		}

		public bool IsHandlerForDevice(Guid idDevice)
		{
			// This handler never reports itself as serving a device, whatever id is passed.
			return false;
		}

		public void Close()
		{
		}
	}
}
