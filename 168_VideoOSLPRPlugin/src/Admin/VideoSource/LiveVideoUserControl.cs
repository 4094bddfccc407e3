/*
 * Shows live JPEG frames from one camera in a WinForms picture box. Connect starts a background
 * thread that builds a toolkit XML configuration with a login token, creates and starts a live
 * source toolkit, and then polls it for data. JPEG media frames are decoded and passed to the UI
 * thread, where they replace the shown image and raise FrameReceivedEvent. A connection-lost
 * status item or a streaming error raises ConnectionLostEvent. After three errors the toolkit is
 * torn down and, after a one-second pause, rebuilt, until the stop flag is set or a newer thread
 * takes over.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using VideoOS.LPR.Common.Domain;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Toolkit;
using Image = System.Drawing.Image;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design",
        "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class LiveVideoUserControl : UserControl
    {
        internal delegate void FrameReceivedEventHandler(object sender, JpegImageData jpegImageData);

        /// <summary>
        /// Both events start with empty handlers, so raising them needs no subscriber.
        /// </summary>
        internal event FrameReceivedEventHandler FrameReceivedEvent = (sender, jpegImageData) => { };

        internal event EventHandler ConnectionLostEvent = (sender, args) => { };

        /// <summary>
        /// When this status item carries a value attribute of "1", the thread treats it as the
        /// camera connection being lost.
        /// </summary>
        private static string LivePackageCameraConnectionLostXPath = "/livepackage/status/statusitem[@id='5']";

        private Thread _thread;
        private bool _stopThread;

        public LiveVideoUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call starts a new thread and replaces _thread. An earlier thread then fails its
        /// `_thread == Thread.CurrentThread` check and leaves its loops after the current step.
        /// </summary>
        public void Connect(Item camera)
        {
            if (camera == null)
            {
                throw new ArgumentNullException("camera");
            }

            _thread = new Thread(ThreadFunction);
            _thread.Name = "LPR LiveVideoUserControl thread. CameraId: " + camera.FQID.ObjectId;
            // The flag is cleared before start, so an earlier Disconnect does not stop the new
            // thread at once.
            _stopThread = false;
            _thread.Start(camera.FQID);
        }

        /// <summary>
        /// Only sets the flag and does not join the thread. The thread ends after its current poll
        /// of up to 50 ms, its teardown, and any one-second sleep already under way.
        /// </summary>
        public void Disconnect()
        {
            if (_thread != null)
            {
                _stopThread = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread. The old bitmap is disposed only after the new one is shown, and
        /// the raw JPEG bytes are then passed on to subscribers.
        /// </summary>
        private void ImageReceived(JpegImageData jpegImageBytes, Image image)
        {
            Image oldImage = _pictureBox.Image;
            _pictureBox.Image = image;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }

            if (FrameReceivedEvent != null)
            {
                FrameReceivedEvent(this, jpegImageBytes);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        private void ThreadFunction(object state)
        {
            FQID fqid = (FQID)state;
            while (!_stopThread && _thread == Thread.CurrentThread)
            {
                // Each pass of the outer loop uses a fresh factory and toolkit, and disposes the
                // factory at the end of the pass.
                using (ToolkitFactory toolkitFactory = new ToolkitFactory())
                {
                    LivePlaybackSourceToolkit liveSourceToolkit = null;

                    try
                    {
                        string toolkitXml = BuildToolkitXml(fqid);

                        liveSourceToolkit = (LivePlaybackSourceToolkit)toolkitFactory.CreateInstance(toolkitXml);
                        liveSourceToolkit.Connect();

                        liveSourceToolkit.StartLiveStream();
                    }
                    catch (Exception exception)
                    {
                        // After a failed start the loop below still runs. Calls on a toolkit that
                        // is null throw, count as streaming errors, and after three the toolkit is
                        // rebuilt.
                        EnvironmentManager.Instance.Log(true, "LPR.LiveVideoUserControl", "Failed to start video steam: " + exception.ToString());
                    }

                    // Counts the errors for this toolkit instance. The third one ends the receive
                    // loop.
                    int numConsecutiveExceptions = 0;
                    while (!_stopThread && _thread == Thread.CurrentThread)
                    {
                        // Receiving video and image stream
                        try
                        {
                            IData data;
                            // Waits at most 50 ms, so the stop flag is checked at least that
                            // often. Other statuses and null data only lead to another poll.
                            ILiveSourceToolkit.GetLiveStatus status = liveSourceToolkit.GetLiveData(out data, TimeSpan.FromMilliseconds(50));
                            if (status == ILiveSourceToolkit.GetLiveStatus.RESULT_SUCCESS && data != null)
                            {
                                IMediaData mediaData = data as IMediaData;
                                IOutOfBandData outOfBandData = data as IOutOfBandData;

                                // Data that is an IImage is only disposed. Other media data is
                                // decoded as a JPEG.
                                IImage imageData = data as IImage;
                                if (imageData == null)
                                {
                                    if (mediaData != null)
                                    {
                                        byte[] jpegImageBytes;
                                        jpegImageBytes = mediaData.GetMediaBody();
                                        JpegImageData jpegData = new JpegImageData(jpegImageBytes);

                                        // The stream stays open because a GDI+ Bitmap needs its
                                        // source stream for its lifetime. The bitmap passes to
                                        // ImageReceived, which disposes it when the next frame
                                        // replaces it.
                                        MemoryStream memoryStream = new MemoryStream(jpegImageBytes);
                                        Image decodedImage = new Bitmap(memoryStream);
                                        try
                                        {
                                            // BeginInvoke marshals the call to the UI thread and
                                            // throws InvalidOperationException once the window
                                            // handle is gone, which is ignored here.
                                            BeginInvoke((Action)(() => ImageReceived(jpegData, decodedImage)));
                                        }
                                        catch (InvalidOperationException)   // window might be closed 
                                        {
                                            // ignore due to unit testability
                                        }
                                    }
                                    else if (outOfBandData != null)
                                    {
                                        byte[] bytes = outOfBandData.GetData();
                                        if (bytes != null && bytes.Length > 0)
                                        {
                                            try
                                            {
                                                string xmlData = Encoding.UTF8.GetString(bytes);
                                                XmlDocument xmlDocument = new XmlDocument();
                                                // With no resolver, the status XML cannot load
                                                // external resources such as DTDs.
                                                xmlDocument.XmlResolver = null;
                                                xmlDocument.LoadXml(xmlData);

                                                XmlNode cameraConnectionLostXmlNode =
                                                    xmlDocument.SelectSingleNode(LivePackageCameraConnectionLostXPath);
                                                // If the value attribute is missing, the indexer
                                                // returns null. The resulting exception lands in the
                                                // empty catch below, and the status is ignored.
                                                if (cameraConnectionLostXmlNode != null
                                                    && cameraConnectionLostXmlNode.Attributes["value"].InnerText == "1")
                                                {
                                                    try
                                                    {
                                                        BeginInvoke((Action)(() => ConnectionLostEvent(this, EventArgs.Empty)));
                                                    }
                                                    catch (InvalidOperationException)   // window might be closed 
                                                    {
                                                        // ignore due to unit testability
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }

                                // Reached only when the poll succeeded with data. Empty or failed
                                // polls dispose nothing.
                                data.Dispose();
                            }
                        }
                        catch (Exception exception)
                        {
                            // Every streaming error raises ConnectionLostEvent, not only the
                            // third.
                            try
                            {
                                BeginInvoke((Action)(() => ConnectionLostEvent(this, EventArgs.Empty)));
                            }
                            catch (InvalidOperationException)   // window might be closed 
                            {
                                // ignore due to unit testability
                            }
                            EnvironmentManager.Instance.Log(true, "LPR.LiveVideoUserControl", "Error streaming video: " + exception.ToString());
                            ++numConsecutiveExceptions;
                            if (numConsecutiveExceptions >= 3)
                            {
                                // After receiving three exceptions in a row, we reinitialize the toolkit
                                break;
                            }
                        }
                    }

                    // Releasing resources used for live stream
                    try
                    {
                        // Teardown runs after a stop as well as after three errors. On a toolkit
                        // that is null it throws and is only logged.
                        liveSourceToolkit.StopLiveStream();
                        liveSourceToolkit.Disconnect();
                        toolkitFactory.DeleteInstance(liveSourceToolkit);
                    }
                    catch (Exception exception)
                    {
                        EnvironmentManager.Instance.Log(true, "LPR.LiveVideoUserControl", "Failed to stop video steam: " + exception.ToString());
                    }

                    // The one-second pause before reconnecting is skipped when the thread is
                    // stopping or has been replaced.
                    if (!_stopThread && _thread == Thread.CurrentThread)
                    {
                        // sleeping 1 second before trying to re-establish connection
                        Thread.Sleep(TimeSpan.FromSeconds(1));
                    }
                }
            }
        }

        /// <summary>
        /// A token from the cached login settings is used as is. If there is none, one is fetched
        /// by SOAP login, but only for server type "XPCO". Every other path, and an empty token,
        /// throws DRARIVELException.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching all exceptions from LoginClient")]
        private static string BuildToolkitXml(FQID fqid)
        {
            // If a token exists, it is used. Otherwise, for server type "XPCO", a token is fetched
            // through LoginClient. Any other case leaves the value empty, which leads to the
            // exception below.
            string token = string.Empty;

            LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(fqid);
            if (loginSettings == null)
            {
                throw new DRARIVELException("LoginSettings not found");
            }

            if (!string.IsNullOrWhiteSpace(loginSettings.Token))
            {
                token = loginSettings.Token;
            }
            else if (loginSettings.ServerType == "XPCO")
            {
                try
                {
                    LoginClient loginClient = new LoginClient();
                    loginClient.Credentials = loginSettings.NetworkCredential;
                    loginClient.Url = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://{0}:{1}/ServerAPI/ServerCommandService.asmx", loginSettings.Uri.Host, loginSettings.Uri.Port);
                    LoginInfo loginInfo = loginClient.Login(Guid.NewGuid(), string.Empty);
                    token = loginInfo.Token;
                }
                catch (Exception exception)
                {
                    throw new DRARIVELException("Failed to login to obtain token", exception);
                }
            }

            if (string.IsNullOrWhiteSpace(token))
            {
                throw new DRARIVELException("Token not available");
            }

            // The streaming server URI comes from the FQID's ServerId. The SOAP login above uses
            // the host and port from loginSettings.Uri instead.
            Uri serverUri = new Uri("http://" + fqid.ServerId.ServerHostname + ":" + fqid.ServerId.Serverport + "/");

            // Produces `<toolkit type="source"><provider>mmp</provider><config><jpeg_encoder
            // quality="95"><video_decoder>` wrapping a nested "is" source toolkit. The nested
            // toolkit holds the media type, server URI, device id and token authorisation.
            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder, System.Globalization.CultureInfo.InvariantCulture))
            using (XmlWriter xmlWriter = new XmlTextWriter(stringWriter))
            {
                xmlWriter.WriteStartElement("toolkit");
                {
                    xmlWriter.WriteAttributeString("type", "source");
                    xmlWriter.WriteElementString("provider", "mmp");
                    xmlWriter.WriteStartElement("config");
                    {
                        xmlWriter.WriteStartElement("jpeg_encoder");
                        {
                            xmlWriter.WriteAttributeString("quality", "95");
                            xmlWriter.WriteStartElement("video_decoder");
                            {
                                xmlWriter.WriteStartElement("toolkit");
                                {
                                    xmlWriter.WriteAttributeString("type", "source");
                                    xmlWriter.WriteElementString("provider", "is");
                                    xmlWriter.WriteStartElement("config");
                                    {
                                        xmlWriter.WriteElementString("media_type", "VIDEO");
                                        xmlWriter.WriteElementString("server_uri", serverUri.ToString());

                                        xmlWriter.WriteStartElement("device_id");
                                        // The camera's object id is written in upper case using
                                        // the invariant culture.
                                        xmlWriter.WriteString(fqid.ObjectId.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture));
                                        xmlWriter.WriteEndElement();

                                        xmlWriter.WriteStartElement("authorization");
                                        {
                                            xmlWriter.WriteAttributeString("method", "token");
                                            xmlWriter.WriteStartElement("token");
                                            {
                                                xmlWriter.WriteAttributeString("update_key", "token_key");
                                                xmlWriter.WriteString(token);
                                            }
                                            xmlWriter.WriteEndElement();
                                        }
                                        xmlWriter.WriteEndElement();
                                    }
                                    xmlWriter.WriteEndElement();
                                }
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                // The writer is flushed so that all buffered output is in the builder before it is
                // read.
                xmlWriter.Flush();

                return stringBuilder.ToString();
            }
        }

        #region UI

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer components. The streaming thread is not touched here and
            // is ended through Disconnect.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _pictureBox = new PictureBox();
            ((ISupportInitialize)(_pictureBox)).BeginInit();
            SuspendLayout();
            // 
            // _pictureBox
            // 
            _pictureBox.Dock = DockStyle.Fill;
            _pictureBox.Location = new Point(0, 0);
            _pictureBox.Name = "_pictureBox";
            _pictureBox.Size = new Size(150, 150);
            _pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _pictureBox.TabIndex = 0;
            _pictureBox.TabStop = false;
            // 
            // LiveVideoUserControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_pictureBox);
            Name = "LiveVideoUserControl";
            ((ISupportInitialize)(_pictureBox)).EndInit();
            ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Docked to fill the control and set to Zoom, so frames scale to fit while keeping their
        /// aspect ratio.
        /// </summary>
        private PictureBox _pictureBox;

        #endregion UI
    }
}
