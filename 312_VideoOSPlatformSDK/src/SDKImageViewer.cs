using System;
using System.ComponentModel;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// VMS image viewer control with live start/stop and connection events.
    /// </summary>
    public class SDKImageViewer : AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet.AxImageViewerDotNet
    {

        /// <summary>
        /// Set only by the connect-response handler when the server grants the connection, and
        /// cleared by Disconnect and DisconnectMulticast; the connect overrides themselves never
        /// set it.
        /// </summary>
        protected bool _connected = false;

        #region Events

        /// <summary>
        /// Delegate for handling events to the ImageViewer 
        /// </summary>
        public delegate void ImageViewerEventHandler(object sender, ImageViewerEventArgs e);

        /// <summary>
        /// Event arguments for vieweruser ctrl event
        /// </summary>
        public class ImageViewerEventArgs : EventArgs
        {
            /// <summary>
            /// PassToActiveX True/False. If false then ActiveX will not receive the event
            /// </summary>
            public bool PassToActiveX { get; set; }
        }

        /// <summary>
        /// Call Initialize for all active viewerusers.
        /// </summary>
        public static event EventHandler InitializationEvent;
        /// <summary>
        /// InitializationEvent is static, so every subscriber across all viewers is notified
        /// whenever any single viewer initializes.
        /// </summary>
        private void FireInitializationEvent()
        {
            if (InitializationEvent != null)
            {
                InitializationEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Invoke StartLiveEvent. This event occur when LiveStart is called.
        /// </summary>
        public event ImageViewerEventHandler StartLiveEvent;
        private void FireStartLiveEvent(ImageViewerEventArgs args)
        {
            if (StartLiveEvent != null)
            {
                StartLiveEvent(this, args);
            }
        }

        /// <summary>
        /// Invoke StopLiveEvent. This event occur when LiveStop is called.
        /// </summary>
        public event ImageViewerEventHandler StopLiveEvent;
        private void FireStopLiveEvent(ImageViewerEventArgs args)
        {
            if (StopLiveEvent != null)
            {
                StopLiveEvent(this, args);
            }
        }

        /// <summary>
        /// Invoke property changed event. This event occur 
        /// when connecting and camera is changed.
        /// </summary>
        public event EventHandler PropertyChangedEvent;
        private void FirePropertyChangedEvent()
        {
            if (PropertyChangedEvent != null)
            {
                PropertyChangedEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Invoke close event.
        /// </summary>
        public event EventHandler CloseEvent;
        private void FireCloseEvent()
        {
            if (CloseEvent != null)
            {
                CloseEvent(this, new EventArgs());
            }
        }


        #endregion

        /// <summary>
        /// Ctor.
        /// </summary>
        public SDKImageViewer()
            : base()
        {
        }

        private string _token = "";
        private void ImageViewer_onConnectResponseReceived(object sender, AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEvent e)
        {
            // A zero flag means the connection was refused, so _connected keeps its previous value
            // rather than being forced to false.
            if (e.bConnectionGranted == 0)
                return;
            _connected = true;
        }
        /// <summary>
        /// True if connected.
        /// </summary>
        public bool Connected
        {
            get
            {
                return _connected;
            }
        }

        /// <summary>
        /// Begin to connect to the server. If the connection is successful, then the Connected 
        /// property will be set as true.
        /// </summary>
        public override short ConnectUsingCameraConfigurationXml(string bstrUsername, string bstrPassword, string bstrCameraConfigurationXml)
        {
            // Fired before the base call starts connecting, so listeners see the change before any
            // connect response can set Connected.
            FirePropertyChangedEvent();

            return base.ConnectUsingCameraConfigurationXml(bstrUsername, bstrPassword, bstrCameraConfigurationXml);
        }

        /// <summary>
        /// Begin multicast.
        /// </summary>
        public override short ConnectMulticast(string adr, short p, string cfg)
        {
            FirePropertyChangedEvent();

            return base.ConnectMulticast(adr, p, cfg);
        }

        /// <summary>
        /// Begin multicast.
        /// </summary>
        public override short ConnectMulticast2(string adr, short p, int ssrc, string cfg, string privacyMask)
        {
            FirePropertyChangedEvent();

            return base.ConnectMulticast2(adr, p, ssrc, cfg, privacyMask);
        }


        /// <summary>
        /// Token associated with the current session.
        /// </summary>
        public string Token
        {
            get { return this._token; }
            set { this._token = value; }
        }

        /// <summary>
        /// Camera guid.
        /// </summary>
        public Guid CameraId { get; set; }

        /// <summary>
        /// Camera name.
        /// </summary>
        public string CameraName { get; set; }

        /// <summary>
        /// URI.
        /// </summary>
        public string ServerURI { get; set; }

        /// <summary>
        /// Tagging property.
        /// </summary>
        public object ImageViewerTag { get; set; }

        /// <summary>
        /// Initialize should be called when connected to a camera and before streaming to the 
        /// viewer has started.
        /// </summary>
        public void Initialize()
        {
            base.Init();

            //Notify all viewer users. All viewer users must call Initialize. 
            //This is once per viewer users creation.
            this.FireInitializationEvent();

            // The handler is attached here, not in the constructor, so connect responses update
            // Connected only after Initialize has run; connecting first leaves Connected false.
            base.ReplaceTextString(27, "Rec");
            //Callback
            base.onConnectResponseReceived += new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
        }

        /// <summary>
        /// Close the viewer user and all network communication.
        /// </summary>
        public override void Close()
        {
            // Removing a fresh delegate over the same method detaches the handler added in
            // Initialize, because delegate removal compares target and method. If Initialize ran
            // more than once, each call removes only one subscription.
            base.onConnectResponseReceived -= new AxVideoOS.RemoteViewer.ImageViewerActiveXDotNet._DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewer_onConnectResponseReceived);
            // Fired before base.Close so handlers can still use the viewer while it is open.
            FireCloseEvent();
            base.Close();
        }

        /// <summary>
        /// Disconnect the connection.
        /// </summary>
        public override void Disconnect()
        {
            _connected = false;
            base.Disconnect();
        }

        /// <summary>
        /// Disconnect multicast.
        /// </summary>
        public void DisconnectMulticast()
        {
            // Only the flag is cleared; no base disconnect call is made here, unlike Disconnect.
            _connected = false;
        }

        /// <summary>
        /// Start live. Handlers of StartLiveEvent may set PassToActiveX to false,
        /// in which case the live stream is not started.
        /// </summary>
        public override short LiveStart()
        {
            // Starts as true so that with no handlers, or handlers that leave it alone, the base
            // call goes ahead.
            ImageViewerEventArgs args = new ImageViewerEventArgs { PassToActiveX = true };

            FireStartLiveEvent(args);

            // Any handler can veto the call; since all handlers share the same args, the last one
            // to set the flag decides the outcome.
            if (args.PassToActiveX == false)
            {
                // Returns the same success code the base would, so callers cannot tell a vetoed
                // start from a real one.
                return 1; // no error
            }

            //start the live stream
            return base.LiveStart();
        }

        /// <summary>
        /// Stop live. Handlers of StopLiveEvent may set PassToActiveX to false,
        /// in which case the live stream is not stopped.
        /// </summary>
        public override short LiveStop()
        {
            // Starts as true so that with no handlers, or handlers that leave it alone, the stream
            // is stopped.
            ImageViewerEventArgs args = new ImageViewerEventArgs { PassToActiveX = true };

            FireStopLiveEvent(args);

            if (args.PassToActiveX == false)
            {
                // A vetoed stop also reports success, so the stream may keep running while the
                // caller assumes it stopped.
                return 1; // no error
            }

            //stop the live stream
            return base.LiveStop();
        }
    }
}
