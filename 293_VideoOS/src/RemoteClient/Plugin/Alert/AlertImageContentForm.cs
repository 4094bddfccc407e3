/*
 * Shows an image for an alert in a view item, with a slider that shifts the image time by up to
 * two seconds either way. Each update event starts a background fetch: first from a web data
 * service by transaction id, then, if that yields fewer than two bytes, from recorded video at the
 * alert timestamp plus the offset. DrawImage then decodes the bytes on the UI thread and paints
 * overlays onto recorded-video images. Only one fetch runs at a time; newer requests collapse into
 * a single pending slot that is replayed when the running fetch completes. The State field decides
 * which placeholder text the picture box paints.
 */
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Drawing;
using System.Windows.Forms;

using VideoOS.Common.AlertAPI;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Alert.GenericXmlDataService;
using VideoOS.ExportClient;
using System.Xml.Serialization;
using System.Xml;

using VideoOS.Shared.ServerAPI;
using VideoOS.Alert.Common;
using VideoOS.RemoteClient.Plugin.Transact.Base;
namespace VideoOS.RemoteClient.Plugin.Alert
{
	/// <summary>
	/// The AlertImageContentForm contains a ViewItem object.
	/// </summary>
	public class AlertImageContentForm : VideoOS.RemoteClient.Application.Data.ContentTypes.ContentHolderFormBase
	{
		/// <summary>
		/// Assigned in AlertImageContentForm_UpdateAlertImage just after a fetch is started;
		/// DrawImage reads it for overlays and SetImageOffset for the alert timestamp.
		/// </summary>
		private VideoOS.Common.AlertAPI.Alert _alert; // data to be passed to the image server as part of fetching the image
		/// <summary>
		/// Fallback bytes that OnGetImageCompleted decodes when the service result is null or
		/// shorter than two bytes.
		/// </summary>
		private byte[] _alertServerImage;
		/// <summary>
		/// Starts at LoadingImage so the first paint shows the loading text before any fetch has
		/// finished.
		/// </summary>
		private State _imageState = State.LoadingImage;

		/// <summary>
		/// Static, so it is shared by every instance: incremented when a fetch is dispatched and
		/// decremented in CallbackMethod once it ends.
		/// </summary>
		private static int requestCounter = 0;
		/// <summary>
		/// Cached proxy that GetDataService rebuilds whenever WebServiceUrl changes.
		/// </summary>
		private GenericXmlDataWebService _dataService;
		/// <summary>
		/// Host and port come from the plugin configuration; they stay empty if no connection
		/// element is found.
		/// </summary>
		private string _transactHost = "";
		private string _transactPort = "";

		/// <summary>
		/// True while a fetch is in flight; read and written only under _pendingLock.
		/// </summary>
		private bool _fetchingImage;
		private object _pendingLock = new object();

		private IControllerManager _controllerManager;

		private AlertImageViewItem _viewItem;
		/// <summary>
		/// Last id received; SetImageOffset reuses it to re-request the image after the slider
		/// moves.
		/// </summary>
		private int _transactId = 0;
		/// <summary>
		/// Milliseconds added to the alert timestamp when reading recorded video; the slider limits
		/// it to -2000..2000.
		/// </summary>
		private int _imageOffSet = 0;
		/// <summary>
		/// Holds a single request, so a newer one overwrites an older one and only the latest is
		/// replayed.
		/// </summary>
		private UpdateAlertImageEventArgs _pendingUpdateImage;
		/// <summary>
		/// CallbackMethod takes its delegate from AsyncState, so overwriting this field for a later
		/// request does not affect EndInvoke on an earlier one.
		/// </summary>
		private FectchImageAsyncDelegate _dlgt;
		/// <summary>
		/// Set by SetImageOffset so the next fallback fetch skips the one-second live-mode wait;
		/// FetchImageAsync clears it.
		/// </summary>
		private bool _scrolling = false;
		private CacheControl _cacheController;

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox _alertImage;
		private System.Windows.Forms.TrackBar trackBar1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.Label offsetLabel;
		/// <summary>
		/// Initializes a new instance of the AlertImageContentForm class.
		/// </summary>
		public AlertImageContentForm(IControllerManager controllerManager, AlertImageViewItem viewItem) : base(null)
		{
			_viewItem = viewItem;
			_controllerManager = controllerManager;
            InitializeComponent();
			// Close removes this handler with a new delegate instance; that works because delegate
			// equality compares target and method.
			UpdateHelper.GetInstance().UpdateAlertImage += new UpdateHelper.FireEventHandler(AlertImageContentForm_UpdateAlertImage);

			// Host and port must be loaded before any fetch builds WebServiceUrl.
			SetTransactionHost();
			// SyncOffset is in ticks: one tick is 100 ns, so milliseconds times 10000 gives ticks,
			// e.g. 250 ms becomes 2,500,000.
			CacheControl.SyncOffset = _viewItem.ImageOffset * 10000;
		}

		private string WebServiceUrl
		{
			get
			{
				return string.Format("http://{0}:{1}/{2}", _transactHost, _transactPort, AlertConstants.DataServiceName);
			}
		}

		/// <summary>
		/// With several connection elements, each loop pass overwrites host and port, so the last
		/// element in document order wins.
		/// </summary>
		private void SetTransactionHost()
		{
			XmlDocument pluginConfiguration =
				VideoOS.RemoteClient.Plugin.Transact.Base.TransactPluginBase.GetInstance(typeof(AlertPlugin).Name).PluginConfiguration;
			if (pluginConfiguration != null)
			{
				XmlElement tpe = pluginConfiguration.SelectSingleNode("pluginconfiguration/transactplugin") as XmlElement;
				if (tpe != null)
				{
					XmlNodeList conns = pluginConfiguration.SelectNodes("pluginconfiguration/transactplugin/connections/connection");
					foreach (XmlElement conn in conns)
					{
						_transactHost = conn.GetAttribute("host");
						_transactPort = conn.GetAttribute("port");
					}
				}
			}
		}

		/// <summary>
		/// Called from the Load handler. Small and large steps of 5 and 50 replace the designer's
		/// large step of 1. A stored offset outside ±2000 makes the Value assignment throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		private void InitOffsetSlider()
		{
			const int max = 2000;
			const int min = -2000;
			trackBar1.SetRange(min, max);
			trackBar1.TickStyle = TickStyle.None;
			trackBar1.TickFrequency = (max) / 10;
			trackBar1.SmallChange = 5;
			trackBar1.LargeChange = 50;
			trackBar1.Value = _viewItem.ImageOffset;
			_imageOffSet = _viewItem.ImageOffset;
			offsetLabel.Text = Properties.Resources.AlertImageFormOffsetText + " " + _imageOffSet;
		}

		/// <summary>
		/// Keeps the proxy while the URL is unchanged. On a change, the completion handler is
		/// detached from the old proxy before the new one is created, so one completion never
		/// reaches this form twice. Any exception leaves null, which FetchImageAsync checks.
		/// </summary>
		private GenericXmlDataWebService GetDataService()
		{
			try
			{
				String newurl = WebServiceUrl;
				if (_dataService == null ||
					!_dataService.Url.Equals(newurl))
				{
					if (_dataService != null)
					{
						_dataService.GetAlertImageCompleted -= OnGetImageCompleted;
					}
					_dataService = new GenericXmlDataWebService();
					_dataService.Url = newurl;

					_dataService.GetAlertImageCompleted += OnGetImageCompleted;
				}
			}
			catch (Exception)
			{
				_dataService = null;
			}
			return _dataService;
		}

		private void DrawImage(ImageData imageData)
		{
			// Invoke is synchronous, so the worker thread calling this from CallbackMethod blocks
			// until drawing is done on the UI thread.
			if (InvokeRequired)
			{
				DrawImageCallback callback = new DrawImageCallback(DrawImage);
				object[] parameters = new object[] { imageData };
				Invoke(callback, parameters);
				return;
			}
			System.IO.MemoryStream ms = null;
			// A null, empty or one-byte buffer counts as no image and ends in the NoImage state.
			if (imageData.Image != null && imageData.Image.Length > 1)
			{
				ms = new System.IO.MemoryStream(imageData.Image, 0, imageData.Image.Length);
			}
			System.Drawing.Image image = null;
			if (ms != null)
			{
				if (ms.Length > 0)
				{
					// Copying the decoded bitmap detaches it from the stream, because a GDI+
					// bitmap built on a stream needs that stream to stay open, and this one is
					// disposed below.
					using (System.Drawing.Image decoded = new System.Drawing.Bitmap(ms))
					{
						image = new System.Drawing.Bitmap(decoded);
					}
				}
				ms.Dispose();
			}

			//Let's draw objects ourselves
			if (image != null && _alert != null && imageData.FromImageServer && _alert.Object != null)
			{
				for (int i = 0; i < _alert.Object.Length; i++)
				{
					// A new Graphics is created for each object and released in the finally block.
					System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
					try
					{

						float thickness = 2;
						System.Drawing.Pen drawPen = null;	// chosen based on available information
						using (System.Drawing.Pen RedPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 0, 0), thickness))
						using (System.Drawing.Pen BluePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 0, 0), thickness))
						using (System.Drawing.Pen GreenPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 255, 0), thickness))
						{
							// draw polygon as part of image
							if (_alert.Object[i].Polygon != null)
							{
								VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Object[i].Polygon;
								if (objectBound.Color != null)
								{
									drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
										objectBound.Color.G, objectBound.Color.B), thickness);
								}
								else
								{
									// A clone is drawn with because drawPen is disposed after use,
									// while the base pen belongs to the using block.
									drawPen = (System.Drawing.Pen)RedPen.Clone();
								}
								System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
								for (int j = 0; j < objectBound.Point.Length; j++)
								{
									int x1 = 0, y1 = 0;
									// Coordinates are clamped into the image: with width 640, X =
									// 700 gives 640, while X = -5 or 0 gives 0; Y follows the same
									// rule with the height.
									if (objectBound.Point[j].X > 0 && objectBound.Point[j].X <= image.Width)
									{
										x1 = (int)objectBound.Point[j].X;
									}
									else if (objectBound.Point[j].X > image.Width)
									{
										x1 = image.Width;
									}

									if (objectBound.Point[j].Y > 0 && objectBound.Point[j].Y <= image.Height)
									{
										y1 = (int)objectBound.Point[j].Y;
									}
									else if (objectBound.Point[j].Y > image.Height)
									{
										y1 = image.Height;
									}

									point[j] = new System.Drawing.Point(x1, y1);
								}
								if (point.Length > 0)
								{
									g.DrawPolygon(drawPen, point);
								}
								drawPen.Dispose();
							}
							// draw bounding box
							if (_alert.Object[i].BoundingBox != null)
							{
								AlertObjectBoundingBox objectBound = _alert.Object[i].BoundingBox;
								if (objectBound.Color != null)
								{
									drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
										objectBound.Color.G, objectBound.Color.B), thickness);
								}
								else
								{
									drawPen = (System.Drawing.Pen)BluePen.Clone();
								}
								// Width and height come from the edges truncated to int, e.g. Left
								// 10.7 and Right 50.2 give x 10 and width 40.
								g.DrawRectangle(drawPen, new System.Drawing.Rectangle((int)objectBound.Left, (int)objectBound.Top,
									(int)objectBound.Right - (int)objectBound.Left, (int)objectBound.Bottom - (int)objectBound.Top));
								drawPen.Dispose();
							}

							// draw motion path
							if (_alert.Object[i].Motion != null && _alert.Object[i].Motion.Path != null && _alert.Object[i].Motion.Path.Point != null)
							{
								VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Object[i].Motion.Path;
								System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
								if (objectBound.Color != null)
								{
									drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
										objectBound.Color.G, objectBound.Color.B), thickness);
								}
								else
								{
									drawPen = (System.Drawing.Pen)GreenPen.Clone();
								}
								for (int j = 0; j < objectBound.Point.Length; j++)
								{
									point[j] = new System.Drawing.Point((int)objectBound.Point[j].X, (int)objectBound.Point[j].Y);
								}

								// DrawLines needs at least two points, so a one-point path is
								// skipped.
								if (point.Length > 1)
								{
									g.DrawLines(drawPen, point);
								}
								drawPen.Dispose();
							}

							// the rule polygon
							if (_alert.Rule.Polygon != null && _alert.Rule.Polygon.Point != null)
							{
								// The rule polygon belongs to the alert, not the object, so it is
								// drawn again on every pass of the object loop; with zero objects
								// the loop never runs and it is not drawn. _alert.Rule must be
								// non-null here.
								VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Rule.Polygon;
								if (objectBound.Color != null)
								{
									drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
										objectBound.Color.G, objectBound.Color.B), thickness);
								}
								else
								{
									drawPen = (System.Drawing.Pen)RedPen.Clone();
								}
								System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
								for (int j = 0; j < objectBound.Point.Length; j++)
								{
									point[j] = new System.Drawing.Point((int)objectBound.Point[j].X, (int)objectBound.Point[j].Y);
								}
								if (point.Length > 0)
								{
									g.DrawPolygon(drawPen, point);
								}

								drawPen.Dispose();
							}
						}
					}
					finally
					{
						if (g != null) g.Dispose();
					}
				}
			}
			// The state follows the decode result so that Paint shows the no-image text when
			// nothing could be decoded.
			if (image == null)
			{
				_imageState = State.NoImage;
			}
			else
			{
				_imageState = State.Image;
			}
			// The previous bitmap is disposed before it is replaced, because assigning a new Image
			// does not release the old one.
			if (_alertImage.Image != null)
			{
				_alertImage.Image.Dispose();
			}
			_alertImage.Image = image;
		}

		internal void Close()
		{
			UpdateHelper.GetInstance().UpdateAlertImage -= new UpdateHelper.FireEventHandler(AlertImageContentForm_UpdateAlertImage);
			// The writer lock waits with no timeout (-1) until no FetchImageFromImageServer holds
			// the reader lock, so the export client is not disposed while in use. Afterward the
			// field is null and later fetches skip the export path.
			_readerWriterLock.AcquireWriterLock(-1);
			try
			{
				if (_exportClient != null)
				{
					_exportClient.Dispose();
				}
				_exportClient = null;
			}
			catch
			{ }
			finally
			{
				_readerWriterLock.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// Wired to the picture box's Paint event; in the Image state it draws nothing extra, so
		/// only the bitmap shows.
		/// </summary>
		private void AlertImageContentForm_Paint(object sender, PaintEventArgs e)
		{
			if (_imageState == State.LoadingImage)
			{
				drawTextOnImage(e.Graphics, Properties.Resources.AlertImageContentLoadingImageText);
				return;
			}
			if (_imageState == State.SortImage)
			{
				drawTextOnImage(e.Graphics, Properties.Resources.AlertImageContentErrorSortText);
				return;
			}

			if (_imageState == State.NoImage)
			{
				drawTextOnImage(e.Graphics, Properties.Resources.AlertImageContentNoImageText);
			}
		}

		/// <summary>
		/// Completion handler for the service's asynchronous image call. Unlike DrawImage, it does
		/// not check where the bytes came from, does not clamp points, and assigns the image
		/// without disposing the previous one or switching threads.
		/// </summary>
		private void OnGetImageCompleted(object sender, GetAlertImageCompletedEventArgs e)
		{
			if (e != null && !e.Cancelled && e.Error == null)
			{
				byte[] buf = e.Result;
				System.IO.MemoryStream ms = null;
				if (buf != null && buf.Length > 1)
				{
					ms = new System.IO.MemoryStream(buf, 0, buf.Length);
				}
				else if (_alertServerImage != null)
				{
					ms = new System.IO.MemoryStream(_alertServerImage, 0, _alertServerImage.Length);
				}
				System.Drawing.Image image = null;
				if (ms != null && ms.Length > 0)
				{
					image = new System.Drawing.Bitmap(ms);
				}

				//Let's draw objects ourselves
				if (image != null && _alert != null && _alert.Object != null)
				{
					for (int i = 0; i < _alert.Object.Length; i++)
					{
						System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);
						float thickness = 2;
						System.Drawing.Pen RedPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 0, 0), thickness);
						System.Drawing.Pen BluePen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(255, 0, 0), thickness);
						System.Drawing.Pen GreenPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 255, 0), thickness);
						System.Drawing.Pen YellowPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 0, 255), thickness);
						System.Drawing.Pen drawPen;

						// draw polygon as part of image
						if (_alert.Object[i].Polygon != null)
						{
							VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Object[i].Polygon;
							if (objectBound.Color != null)
							{
								drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
									objectBound.Color.G, objectBound.Color.B), thickness);
							}
							else
							{
								drawPen = RedPen;
							}
							System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
							for (int j = 0; j < objectBound.Point.Length; j++)
							{
								point[j] = new System.Drawing.Point((int)objectBound.Point[j].X, (int)objectBound.Point[j].Y);
							}
							if (point.Length > 0)
							{
								g.DrawPolygon(drawPen, point);
							}
						}
						// draw bounding box
						if (_alert.Object[i].BoundingBox != null)
						{
							AlertObjectBoundingBox objectBound = _alert.Object[i].BoundingBox;
							if (objectBound.Color != null)
							{
								drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
									objectBound.Color.G, objectBound.Color.B), thickness);
							}
							else
							{
								drawPen = BluePen;
							}
							g.DrawRectangle(drawPen, new System.Drawing.Rectangle((int)objectBound.Left, (int)objectBound.Top,
								(int)objectBound.Right - (int)objectBound.Left, (int)objectBound.Bottom - (int)objectBound.Top));
						}

						// draw motion path
						if (_alert.Object[i].Motion != null && _alert.Object[i].Motion.Path != null)
						{
							VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Object[i].Motion.Path;
							System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
							if (objectBound.Color != null)
							{
								drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
									objectBound.Color.G, objectBound.Color.B), thickness);
							}
							else
							{
								drawPen = GreenPen;
							}
							for (int j = 0; j < objectBound.Point.Length; j++)
							{
								point[j] = new System.Drawing.Point((int)objectBound.Point[j].X, (int)objectBound.Point[j].Y);
							}

							if (point.Length > 1)
							{
								g.DrawLines(drawPen, point);
							}
						}

						// the rule polygon
						if (_alert.Rule.Polygon != null)
						{
							VideoOS.Common.AlertAPI.TPolygon objectBound = _alert.Rule.Polygon;
							if (objectBound.Color != null)
							{
								drawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(objectBound.Color.A, objectBound.Color.R,
									objectBound.Color.G, objectBound.Color.B), thickness);
							}
							else
							{
								drawPen = RedPen;
							}
							System.Drawing.Point[] point = new System.Drawing.Point[objectBound.Point.Length];
							for (int j = 0; j < objectBound.Point.Length; j++)
							{
								point[j] = new System.Drawing.Point((int)objectBound.Point[j].X, (int)objectBound.Point[j].Y);
							}
							if (point.Length > 0)
							{
								g.DrawPolygon(drawPen, point);
							}
						}
					}
				}
				_alertImage.Image = image;
			}
		}


		/// <summary>
		/// Font size is 3.5% of the form's Height, clamped to 8..18: height 256 gives 8.96,
		/// truncated to 8; 400 gives 14; 600 gives 21, capped at 18.
		/// </summary>
		private void drawTextOnImage(Graphics g, string text)
		{
			const double fontScale = 0.035;
			const int maxFontSize = 18;
			const int minFontSize = 8;

			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Center;
			strFormat.LineAlignment = StringAlignment.Center;

			int fontSize = (int)(Height * fontScale);
			if (fontSize < minFontSize) fontSize = minFontSize;
			else if (fontSize > maxFontSize) fontSize = maxFontSize;

			//Now that we have the font size, we need to draw the drop shadow
			using (SolidBrush drawBrush = new SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255)))
			{
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
				//First the shadow
				g.DrawString(text, new System.Drawing.Font("Tahoma Bold", fontSize), Brushes.Black,
						new System.Drawing.RectangleF(0, -trackBar1.Height, Width, Height + trackBar1.Height), strFormat);

				//Now the text
				g.DrawString(text, new System.Drawing.Font("Tahoma Bold", fontSize), drawBrush,
						new System.Drawing.RectangleF(-1, -trackBar1.Height - 1, Width, Height + trackBar1.Height), strFormat);
			}
		}

		/// <summary>
		/// Fetches take the reader lock around use of the export client, and Close takes the writer
		/// lock to dispose it.
		/// </summary>
		System.Threading.ReaderWriterLock _readerWriterLock = new System.Threading.ReaderWriterLock();
		private ImageExportClient _exportClient = new ImageExportClient();

		/// <summary>
		/// Finds the camera with the given device id in every recorder; break leaves only the inner
		/// loop, so a later recorder with the same id overwrites the match. lock(this) lets this
		/// form read recorded video only one fetch at a time. Returns null if no camera matches,
		/// any step fails, or the nearest frame is too far away.
		/// </summary>
		private byte[] FetchImageFromImageServer(Guid deviceId, DateTime timestamp)
		{
			Camera requestedCam = null;
			lock (this)
			{
				foreach (Recorder rec in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.Recorders)
				{
					foreach (Camera cam in rec.Cameras)
					{
						if (cam.DeviceId == deviceId)
						{
							requestedCam = cam;
							break;
						}
					}
				}

				if (requestedCam != null)
				{
					XmlDocument configurationXml = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml
						(requestedCam, _controllerManager.ServerCommandController.LoginToken);
					string authCode = _controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName;
					string authPwd = _controllerManager.ApplicationController.SystemInformation.LoginSettings.Password;
					string configurationXmlString = configurationXml.OuterXml;
					_readerWriterLock.AcquireReaderLock(-1);
					try
					{
						if (_exportClient != null)
						{
							// A failed Connect skips Disconnect; every path after a successful
							// Connect disconnects before the lock is released.
							if (_exportClient.Connect(new ExportConnectionParameters(authCode, authPwd, 
								configurationXmlString, ExportCOMInitializationModel.COINIT_MULTITHREADED)))
							{

								if (_exportClient.MoveTo(timestamp))
								{
									ValueType ts = null;
									_exportClient.GetCurrentTimeStamp(ref ts);	// nearest available image
									DateTime foundTime = (DateTime)ts;
									// The request time is converted to local time to match the
									// found timestamp, and Duration makes the gap absolute. A
									// frame 4 s away is accepted; one 6 s away in either direction
									// is rejected.
									TimeSpan diffTime = timestamp.ToLocalTime().Subtract(foundTime).Duration();
									TimeSpan acceptableDiffTime = new TimeSpan(0, 0, 5);
									if (diffTime < acceptableDiffTime)
									{
										byte[] res = null;
										if (_exportClient.GetCurrentImageJPEG(ref res))
										{
											_exportClient.Disconnect();
											return res;
										}
									}
								}
								_exportClient.Disconnect();
							}
						}
					}
					finally
					{
						_readerWriterLock.ReleaseReaderLock();
					}
				}
			}
			return null;
		}

        /// <summary>
        /// FromImageServer tells DrawImage whether to draw overlays on the bytes.
        /// </summary>
        public struct ImageData
        {
            public byte[] Image;
            public bool FromImageServer;

            public ImageData(byte[] image, bool fromImageServer)
            {
                Image = image;
                FromImageServer = fromImageServer;
            }
        }

		private delegate void DrawImageCallback(ImageData imageData);
        public delegate ImageData FectchImageAsyncDelegate(VideoOS.Common.AlertAPI.Alert alert, int transactId);

        /// <summary>
        /// Runs on a thread-pool thread through BeginInvoke. Service errors are swallowed so the
        /// fallback still runs. An unparsable device GUID returns at once with whatever the service
        /// gave, possibly null.
        /// </summary>
        public ImageData FetchImageAsync(VideoOS.Common.AlertAPI.Alert alert, int transactId)
		{
            ImageData imageData = new ImageData();
            imageData.FromImageServer = false;
			try
			{
				GenericXmlDataWebService dataService = GetDataService();

				if (dataService != null)
				{
					imageData.Image = dataService.GetAlertImage(transactId.ToString());
				}
			}
			catch (Exception)
			{
			}
			if (imageData.Image == null || imageData.Image.Length < 2)
			{
				Guid deviceId;
				try
				{
					deviceId = new Guid(alert.Source.Device.GUID);
				}
				catch
				{
					return imageData;
				}

				// workaround to not mix transact images with image server images
				try
				{
					// In live mode, a fallback fetch that did not come from the slider waits one
					// second before reading recorded video.
					if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode && !_scrolling)
					{
						System.Threading.Thread.Sleep(1000);
					}
					_scrolling = false;
					// The offset shifts the requested time, e.g. an offset of -500 asks for the
					// frame half a second before the alert.
					imageData.Image = this.FetchImageFromImageServer(deviceId, alert.TimeStamp.AddMilliseconds(_imageOffSet));
					imageData.FromImageServer = true;
				}
				catch (Exception)
				{
				}
			}
			return imageData;
		}

		/// <summary>
		/// Id -1 shows the sort-error text and starts no fetch. Any other id sets the loading
		/// state; it is only painted when the picture box next repaints. The request is then either
		/// dispatched at once or parked as pending.
		/// </summary>
		private void AlertImageContentForm_UpdateAlertImage(object sender, UpdateAlertImageEventArgs e)
		{
			_transactId = e.TransactID;
			if (e.TransactID == -1)
			{
				_imageState = State.SortImage;
				_alertImage.Refresh();
				return;
			}

			_imageState = State.LoadingImage;

			if (AllowFetchImage(e))
			{
				AsyncCallback callback = new AsyncCallback(this.CallbackMethod);
				System.Threading.Interlocked.Increment(ref requestCounter);
				_dlgt = new FectchImageAsyncDelegate(this.FetchImageAsync);
				_dlgt.BeginInvoke(e.Alert, e.TransactID, callback, _dlgt);
				_alert = e.Alert;
			}
		}

		/// <summary>
		/// Either claims the busy flag, returning true, or stores the request as the pending one,
		/// returning false.
		/// </summary>
		private bool AllowFetchImage(UpdateAlertImageEventArgs e)
		{
			bool ret = false;
			lock (_pendingLock)
			{
				if (_fetchingImage)
				{
					_pendingUpdateImage = e;
				}
				else
				{
					_fetchingImage = true;
					_pendingUpdateImage = null;
					ret = true;
				}
			}
			return ret;
		}
		/// <summary>
		/// Clears the busy flag and reports whether a pending request is waiting to be replayed;
		/// the caller already holds _pendingLock, which Monitor allows to be re-entered.
		/// </summary>
		private bool AllowUpdateImage()
		{
			bool ret = true;
			lock (_pendingLock)
			{
				_fetchingImage = false;
				if (_pendingUpdateImage == null)
				{
					ret = false;
				}
			}
			return ret;
		}
		private void CallbackMethod(IAsyncResult ar)
		{
			// EndInvoke rethrows any exception from FetchImageAsync; together with drawing errors
			// it is swallowed, so the counter decrement and pending replay below still run.
			FectchImageAsyncDelegate target = (FectchImageAsyncDelegate)ar.AsyncState;
			try
			{
				ImageData imageData = target.EndInvoke(ar);
				DrawImage(imageData);
			}
			catch (Exception)
			{
			}
			System.Threading.Interlocked.Decrement(ref requestCounter);
			UpdateAlertImageEventArgs pending = null;
			lock (_pendingLock)
			{
				if (AllowUpdateImage())
				{
					pending = _pendingUpdateImage;
				}
			}
			// The pending request is replayed on this worker thread, where AllowFetchImage claims
			// the busy flag again before the next fetch starts.
			if (pending != null)
			{
				AlertImageContentForm_UpdateAlertImage(this, pending);
			}
		}

		/// <summary>
		/// All event handlers and methods related to managing events.
		/// </summary>
		#region Events
		// Event handler to notify the ViewItemPlugin that the ViewItem has been updated.
		public event EventHandler UpdateEvent;

		/// <summary>
		/// Fires the UpdateEvent. This event should be fired whenever the data of the
		/// ViewItem has been changed so that the ViewItemPlugin knows that it should save
		/// it's state.
		/// </summary>
        protected virtual void FireUpdateEvent()
		{
			if (UpdateEvent != null)
			{
                UpdateEvent(this, new System.EventArgs());
			}
		}
		
		/// <summary>
		/// Event handler to notify the ViewItemPlugin when the ViewItem is clicked.
		/// </summary>
		public event EventHandler ClickEvent;

		/// <summary>
		/// Fires the ClickEvent. This event should be fired whenever the ViewItem is clicked
		/// so that it can notify the ViewItemPlugin.
		/// </summary>
		/// <param name="e"></param>
		internal virtual void FireClickEvent(EventArgs e)
		{
			if (ClickEvent != null)
			{
				ClickEvent(this, e);
			}
		}

		// Event handler to notify the ViewItemPlugin that the ViewItem has been double clicked.
		public event EventHandler DoubleClickEvent;

		internal virtual void FireDoubleClickEvent(EventArgs e)
		{
			if (DoubleClickEvent != null)
			{
				DoubleClickEvent(this, e);
			}
		}

		#endregion

        #region Private methods and event handlers

		/// <summary>
		/// SortImage is set when the transaction id is -1; Image paints no text over the bitmap.
		/// </summary>
		private enum State
		{
			Image,
			NoImage,
			SortImage,
			LoadingImage,
		}

        private void AlertImageContentForm_Load(object sender, EventArgs e)
        {
            InitOffsetSlider();

        }

        private void AlertImageContentForm_Click(object sender, EventArgs e)
        {
            FireClickEvent(new EventArgs());
        }

		/// <summary>
		/// Stores the slider value in the view item and raises UpdateEvent so it is saved. It then
		/// re-requests the image with _scrolling set and moves browse time to the alert time plus
		/// the offset, e.g. 300 ms adds 3,000,000 ticks.
		/// </summary>
		private void SetImageOffset()
		{
			_viewItem.ImageOffset = trackBar1.Value;
			_imageOffSet = trackBar1.Value;
			FireUpdateEvent();
			offsetLabel.Text = Properties.Resources.AlertImageFormOffsetText + " " + _imageOffSet;
			UpdateAlertImageEventArgs newEvent = new UpdateAlertImageEventArgs(_transactId, _alert);
			_scrolling = true;
			AlertImageContentForm_UpdateAlertImage(this, newEvent);
			
			if (_alert != null)
			{
				DateTime alertTime = _alert.TimeStamp.ToLocalTime();
				long ticks = alertTime.Ticks + _imageOffSet * 10000;
				CacheControl.SyncOffset = _imageOffSet * 10000;
				_controllerManager.BrowseController.SetBrowseTime(new DateTime(ticks), false);
			}
		}

		/// <summary>
		/// Two presses less than 2,500,000 ticks (250 ms) apart count as a double click, which
		/// resets the offset to 0 and records the time that trackBar1_Scroll uses to ignore the
		/// scroll events that follow.
		/// </summary>
		private void trackBar1_MouseDown(object sender, MouseEventArgs e)
		{
			DateTime now = DateTime.Now;
			long diffTime = now.Ticks - _mouseButtonTime.Ticks;
			const long acceptableDiffTime = 2500000L;  // ~250 ms
			if (diffTime < (acceptableDiffTime))
			{
				trackBar1.Value = 0;
				_doubleClick = now;
				SetImageOffset();
			}
			_mouseButtonTime = now;
		}

		private DateTime _mouseButtonTime = DateTime.Now;
		private DateTime _doubleClick = DateTime.Now;

		/// <summary>
		/// For 250 ms after a double-click reset, scroll events force the slider back to 0 instead
		/// of applying a new offset.
		/// </summary>
		private void trackBar1_Scroll(object sender, EventArgs e)
		{
			DateTime now = DateTime.Now;
			long diffTime = now.Ticks - _doubleClick.Ticks;
			const long acceptableDiffTime = 2500000L;  // ~250 ms

			// The double click will fire several scroll events after the mouse down event, these we do not want to handle
			if (diffTime < (acceptableDiffTime))
			{
				trackBar1.Value = 0;
				return;
			}
			SetImageOffset();
		}

		#endregion

		private void _alertImage_Click(object sender, EventArgs e)
		{
			FireClickEvent(new EventArgs());
		}

		private void _alertImage_DoubleClick(object sender, EventArgs e)
		{
			FireDoubleClickEvent(e);
		}

		private void numericUpDown1_ValueChanged(object sender, EventArgs e)
		{

		}

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is released here; the export client and the update
            // subscription are released by Close.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            this._alertImage = new System.Windows.Forms.PictureBox();

			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.offsetLabel = new System.Windows.Forms.Label();
			this.trackBar1 = new System.Windows.Forms.TrackBar();

			((System.ComponentModel.ISupportInitialize)(this._alertImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.SuspendLayout();
			// 
			// _alertImage
			// 
			this._alertImage.BackColor = System.Drawing.SystemColors.ControlText;
			this._alertImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this._alertImage.Location = new System.Drawing.Point(0, 0);
			this._alertImage.Name = "_alertImage";
			this._alertImage.Size = new System.Drawing.Size(320, 233);
			this._alertImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this._alertImage.TabIndex = 0;
			this._alertImage.TabStop = false;
			
			this._alertImage.DoubleClick += new System.EventHandler(this._alertImage_DoubleClick);
			this._alertImage.Click += new System.EventHandler(this._alertImage_Click);
			this._alertImage.Paint += new System.Windows.Forms.PaintEventHandler(this.AlertImageContentForm_Paint);

			// 
			// trackBar1
			// 
			this.trackBar1.BackColor = System.Drawing.SystemColors.Control;
			this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trackBar1.LargeChange = 1;
			this.trackBar1.Location = new System.Drawing.Point(0, 0);
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(193, 22);
			this.trackBar1.TabIndex = 2;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			this.trackBar1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBar1_MouseDown);

			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel1MinSize = 22;
			this.splitContainer1.Panel2.Controls.Add(this._alertImage);
			this.splitContainer1.Size = new System.Drawing.Size(320, 256);
			this.splitContainer1.SplitterDistance = 22;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 2;
			// 
			// splitContainer2
			// 
			this.splitContainer2.BackColor = System.Drawing.SystemColors.Control;
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer2.IsSplitterFixed = true;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.offsetLabel);
			this.splitContainer2.Panel1MinSize = 80;
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.trackBar1);
			this.splitContainer2.Panel2MinSize = 35;
			this.splitContainer2.Size = new System.Drawing.Size(320, 22);
			this.splitContainer2.SplitterDistance = 126;
			this.splitContainer2.SplitterWidth = 1;
			this.splitContainer2.TabIndex = 0;
			// 
			// offsetLabel
			// 
			this.offsetLabel.BackColor = System.Drawing.SystemColors.Control;
			this.offsetLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.offsetLabel.Location = new System.Drawing.Point(0, 0);
			this.offsetLabel.Name = "offsetLabel";
			this.offsetLabel.Size = new System.Drawing.Size(126, 22);
			this.offsetLabel.TabIndex = 0;
			this.offsetLabel.Text = "Time Synch (ms):";
			this.offsetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.WindowFrame;
			this.Controls.Add(this.splitContainer1);
			this.Name = "AlertImageContentForm";

			this.Load += new System.EventHandler(this.AlertImageContentForm_Load);
			this.Click += new System.EventHandler(this.AlertImageContentForm_Click);
			
			((System.ComponentModel.ISupportInitialize)(this._alertImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout( false );

        }
        #endregion

    }
}
