#pragma warning disable 1591

namespace AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using VideoOS.RemoteViewer.AudioPlayerActiveXDotNet;
    

    /// <summary>
    /// Setting this default event means double-clicking the control in the designer creates an
    /// OnConnectionAttemptCompleted handler.
    /// </summary>
    [DefaultEvent("OnConnectionAttemptCompleted")]
    [AxHost.ClsidAttribute("{31b3afb3-462a-4135-80c4-151649ccd0d5}")]
    [DesignTimeVisible(true)]
    public class AxAudioPlayerActiveXImpl : AxHost {
        /// <summary>
        /// Null until AttachInterfaces succeeds. Each public method checks it first, so calling any
        /// of them before the control handle exists throws instead of returning a default value.
        /// </summary>
        private VideoOS.RemoteViewer.AudioPlayerActiveXDotNet.IAudioPlayerActiveXImpl ocx;
        private AxAudioPlayerActiveXImplEventMulticaster eventMulticaster;
        private ConnectionPointCookie cookie;
        private System.EventHandler onConnectionLost;

        /// <summary>
        /// Fires only after SetOnConnectionLostEventStatus(true) has been called, and only once
        /// CreateSink has registered the multicaster with the control.
        /// </summary>
        public event EventHandler OnConnectionLost
        {
            // Synchronized accessors lock the instance while the delegate chain is rebuilt, so
            // handlers added or removed at the same time from different threads are not lost.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                onConnectionLost = (EventHandler)System.Delegate.Combine(onConnectionLost, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                onConnectionLost = (EventHandler)System.Delegate.Remove(onConnectionLost, value);
            }
        }

        private IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler onConnectionAttemptCompleted;

        /// <summary>
        /// Fires only after SetOnConnectionAttemptCompletedEventStatus(true) has been called. The
        /// event argument tells whether the attempt succeeded, so Connect's return value alone need
        /// not be relied on.
        /// </summary>
        public event IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler OnConnectionAttemptCompleted
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                onConnectionAttemptCompleted = (IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler)System.Delegate.Combine(onConnectionAttemptCompleted, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                onConnectionAttemptCompleted = (IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler)System.Delegate.Remove(onConnectionAttemptCompleted, value);
            }
        }
        /// <summary>
        /// The string given to the base constructor must match the ClsidAttribute above, because
        /// AxHost creates the native control from this class id.
        /// </summary>
        public AxAudioPlayerActiveXImpl() : 
                base("31b3afb3-462a-4135-80c4-151649ccd0d5") {
        }

        // Summary:
        //      Sets the encoding used for the XML strings passed to the object.
        // Parameters: 
        //    bstrXmlEncoding	in:  name of the encoding, for instance "UTF-8", "UTF-16"
        public virtual void SetXmlEncoding(string bstrXmlEncoding) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetXmlEncoding", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetXmlEncoding(bstrXmlEncoding);
        }

        // Summary:
        //      This methods gives back the connection status of the object.  
        // Parameters : 
        //    returns   : true if connected, false otherwise
        public virtual bool IsConnected() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsConnected", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsConnected();
        }

        // Summary:
        //      Enables the object to actively call events for its container. 
        // Parameters:
        //   bEnableEvent	in:		true when container decides to receive 
        //								OnConnectionLost events
        //							false when not
        public virtual void SetOnConnectionLostEventStatus(bool bEnableEvent) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetOnConnectionLostEventStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetOnConnectionLostEventStatus(bEnableEvent);
        }

        // Summary:
        //      Enables the object to call events for its container. 
        // Parameters:
        //   bEnableEvent	in:		true when container decides to receive 
        //								OnConnectionAttemptCompleted events, false when not
        public virtual void SetOnConnectionAttemptCompletedEventStatus(bool bEnableEvent) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetOnConnectionAttemptCompletedEventStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetOnConnectionAttemptCompletedEventStatus(bEnableEvent);
        }

        // Summary:
        //      Enables or disables reconnecting to the engine when the connection is lost. 
        // Parameters:
        //   bAutoReconnectOn	in:		true when reconnecting to the engine is enabled or 
        //							false when not
        public virtual void SetAutoReconnectStatus(bool bAutoReconnectOn) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetAutoReconnectStatus", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAutoReconnectStatus(bAutoReconnectOn);
        }

        // Summary:
        //      Sets the volume for the audio stream that is to be played. 
        // Parameters:
        //   dVol	in:		The value between [0.0 to 1.0] where 0.0 is min and 1.0 is max.
        // Returns false if the volume can't be set.
        public virtual bool SetVolume(double dVol) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetVolume", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetVolume(dVol);
        }

        // Summary:
        //      Turns the audio on/off whenever is necessary.
        // Parameters:
        //   bMutingOn		in:  true if the sound should be muted, false otherwise
        public virtual void SetMuting(bool bMutingOn) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetMuting", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetMuting(bMutingOn);
        }

        // Summary:
        //      Method to stop incoming live audio packets.
        // Parameters : 
        //    returns   : true on success, false otherwise
        public virtual bool LiveStop() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LiveStop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LiveStop();
        }

        // Summary:
        //      Method to start incoming live audio packets.
        // Parameters : 
        //    returns   : true on success, false otherwise
        public virtual bool LiveStart() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LiveStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.LiveStart();
        }

        // Summary:
        //      Method to resynchronize with other audio streams
        // Parameters : 
        // dSyncTimeInMilliseconds :   IN - absolute time in milliseconds with which the audio
        //                                  stream should synchronize
        public virtual bool PlaybackReSync(double dSyncTimeInMilliseconds) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PlaybackReSync", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PlaybackReSync(dSyncTimeInMilliseconds);
        }

        // Summary:
        //      Method to stop playback of audio packets.
        // Parameters : 
        //    returns   : true on success, false otherwise
        public virtual bool PlaybackStop() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PlaybackStop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PlaybackStop();
        }

        // Summary:
        //      Method to start playback of audio packets.
        // Parameters : 
        //    dStartTimeInMilliseconds	IN: absolute time in milliseconds with which the audio
        //                                stream should synchronize
        //    nPlaybackDirection		IN: playback direction
        //    dPlaybackSpeed			IN: playback speed
        public virtual bool PlaybackStart(double dStartTimeInMilliseconds, short nPlaybackDirection,  double dPlaybackSpeed) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PlaybackStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PlaybackStart(dStartTimeInMilliseconds, nPlaybackDirection, dPlaybackSpeed);
        }

        // Summary:
        //      Ends the current connection.  
        // Parameters : 
        //    returns   : true on success, false otherwise
        public virtual bool Disconnect() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Disconnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Disconnect();
        }

        // Summary:
        //      Sets the configuration for establishing the connection. 
        // Parameters : 
        //    bstrConfigurationXml	IN: configuration xml
        //    returns			: false if configuration xml is incorrect 
        public virtual bool SetConfigurationXml(string bstrConfigurationXml) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetConfigurationXml", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetConfigurationXml(bstrConfigurationXml);
        }

        // Summary:
        //      Opens the connection to a media source using the configuration assigned. 
        // Parameters : 
        //    bstrUsername			IN: username
        //    bstrPassword			IN: password
        //    bstrConfigurationXml	IN: configuration xml
        //    returns					: true on success, false otherwise
        public virtual bool ConnectUsingConfigurationXml(string bstrUsername, string bstrPassword, string bstrConfigurationXml) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ConnectUsingConfigurationXml", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ConnectUsingConfigurationXml(bstrUsername, bstrPassword, bstrConfigurationXml);
        }

        // Summary:
        //      Opens the connection to a media source.
        // Parameters : 
        //    bstrUsername			IN: username
        //    bstrPassword			IN: password
        //    bstrEngineHostname	IN: server to connect to
        //    nEnginePort			IN: port to use
        //    bstrSourceGUID		IN: source id for camera
        //    returns				true on success, false otherwise
        public virtual bool Connect(string bstrUsername, string bstrPassword, string bstrEngineHostname, short nEnginePort, string bstrSourceGUID) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Connect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Connect(bstrUsername, bstrPassword, bstrEngineHostname, nEnginePort, bstrSourceGUID);
        }

        // Summary:
        //      Checks whether the current audio render device is still valid.
        // Parameters : 
        //    returns				true on success, false otherwise
        public virtual bool IsCurrentAudioRenderValid() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsCurrentAudioRenderValid", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsCurrentAudioRenderValid();
        }

        // Summary:
        //      Sets the preferred audio render device.
        // Parameters : 
        //    nRenderType			IN: type of the render device
        //    llRenderParam			IN: id of the render device
        //    returns				true on success, false otherwise
        public virtual bool SetPreferredAudioRender(short nRenderType, long llRenderParam) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetPreferredAudioRender", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetPreferredAudioRender(nRenderType, llRenderParam);
        }

        // Summary:
        //      Performs software and memory cleanup.
        public virtual void Close() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Close", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Close();
        }

        // Summary:
        //      Resets the ActiveX object to its default state.
        public virtual void Reset() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Reset", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Reset();
        }

        // Summary:
        //     Initializes the ActiveX object.
        public virtual void Init() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Init", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Init();
        }

        /// <summary>
        /// The sink is built only after the host has created the native control and set ocx through
        /// AttachInterfaces; the multicaster is then registered as the listener on the control's
        /// IAudioPlayerActiveXEvents connection point. Any failure is swallowed, so the control
        /// still works but raises no events.
        /// </summary>
        protected override void CreateSink() {
            try {
                eventMulticaster = new AxAudioPlayerActiveXImplEventMulticaster(this);
                cookie = new ConnectionPointCookie(ocx, eventMulticaster, typeof (VideoOS.RemoteViewer.AudioPlayerActiveXDotNet.IAudioPlayerActiveXEvents));
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Unregisters the multicaster from the connection point. If CreateSink failed, cookie is
        /// still null; the resulting exception is swallowed, so teardown continues either way.
        /// </summary>
        protected override void DetachSink() {
            try {
                cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// If the cast to IAudioPlayerActiveXImpl fails, ocx stays null and every public method
        /// then throws InvalidActiveXStateException instead of calling into the native control.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((VideoOS.RemoteViewer.AudioPlayerActiveXDotNet.IAudioPlayerActiveXImpl)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Handlers are invoked with the wrapper as the sender, not the native object. The field is
        /// read twice, so a handler removed by another thread between the null check and the call
        /// can still leave the check true.
        /// </summary>
        internal void RaiseOnOnConnectionLost(object sender, System.EventArgs e) {
            if ((this.onConnectionLost != null)) {
                this.onConnectionLost(sender, e);
            }
        }

        /// <summary>
        /// Same pattern as RaiseOnOnConnectionLost; the flag from the native callback reaches
        /// handlers unchanged inside the event object.
        /// </summary>
        internal void RaiseOnOnConnectionAttemptCompleted(object sender, IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent e) {
            if ((this.onConnectionAttemptCompleted != null)) {
                this.onConnectionAttemptCompleted(sender, e);
            }
        }
    }

    /// <summary>
    /// Carries the one value from the native OnConnectionAttemptCompleted callback. It is a public
    /// field, so handlers can read it and also overwrite it.
    /// </summary>
    public class IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent {
        public bool bConnectionSuccessful;
        public IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent(bool bConnectionSuccessful) {
            this.bConnectionSuccessful = bConnectionSuccessful;
        }
    }
    /// <summary>
    /// Receives calls from the native control through the connection point and forwards each one to
    /// the owning wrapper. A new instance is made every time CreateSink runs.
    /// </summary>
    public class AxAudioPlayerActiveXImplEventMulticaster : IAudioPlayerActiveXEvents {
        private AxAudioPlayerActiveXImpl parent;
        public AxAudioPlayerActiveXImplEventMulticaster(AxAudioPlayerActiveXImpl parent) {
            this.parent = parent;
        }
        /// <summary>
        /// A fresh, empty EventArgs is made per call, because the native callback passes no data.
        /// </summary>
        public virtual void OnConnectionLost() {
            System.EventArgs e;
            e = new System.EventArgs();
            parent.RaiseOnOnConnectionLost(parent, e);
        }
        public virtual void OnConnectionAttemptCompleted(bool bConnectionSuccessful) {
            IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent e;
            e = new IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent(bConnectionSuccessful);
            parent.RaiseOnOnConnectionAttemptCompleted(parent, e);
        }
    }
    public delegate void IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEventHandler(object sender, IAudioPlayerActiveXEvents_OnConnectionAttemptCompletedEvent e);
}
