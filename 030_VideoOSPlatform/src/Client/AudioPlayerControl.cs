using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Control for playback of audio data.
    /// </summary>
    public abstract class AudioPlayerControl : UserControl
    {
        /// <summary>
        /// Handle of the configuration-change receiver registration; null means not registered.
        /// </summary>
        object _regObj1 = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioPlayerControl"/> class.
        /// </summary>
        public AudioPlayerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MicrophoneFQID defines the actual location where the video panel is showing video
        /// </summary>
        public abstract FQID MicrophoneFQID { get; set; }

        /// <summary>
        /// The SpeakerFQID is optional. If not specified, the audio settings in Audio Panel are used.
        /// Use the SpeakerFQID only in cases where you want a Video Panel's audio to belong to a specific
        /// speaker and/or use a fixed rule for when audio is enabled.
        /// </summary>
        public virtual FQID SpeakerFQID //optional
        {
            // By default there is no speaker: the getter returns null and assignments are dropped
            // unless a derived class overrides this.
            get
            { return null; }
            set
            {}
        }

        /// <summary>
        /// The PlaybackControlerFQID is optional and is required only for playback audio,
        /// if a audio synchronisation with Video Panel (control) is wanted.
        /// </summary>
        public virtual FQID PlaybackControllerFQID //optional
        {
            // By default there is no playback controller: the getter returns null and assignments
            // are dropped.
            get
            { return null; }
            set
            { }
        }

        /// <summary>
        /// This function is called during Entering Setup
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// This function is called during Leaving Setup
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// This function is called when going into Standby/Live mode
        /// </summary>
        public abstract void StartLive();

        /// <summary>
        /// This function is called when going into Playback mode
        /// </summary>
        public abstract void StartBrowse();

        /// <summary>
        /// This function is called when going into Setup mode
        /// </summary>
        public abstract void StartSetup();

        /// <summary>
        /// Set output audio Volume in a range from 0.0 to 1.0
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Setting Volume outside of range from 0.0 to 1.0 throws exception</exception>
        public abstract double Volume { get; set; }

        /// <summary>
        /// Control for muting the output to external speaker device
        /// </summary>
        public abstract bool Mute { get; set; }

        /// <summary>
        /// This event provide Initialization of Connection
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public abstract event ConnectResponseEventHandler ConnectResponseEvent;

        /// <summary>
        /// This property provide ConnectionState of Control for Disconnected,Connecting or Connected
        /// </summary>
        public abstract int ConnectionState { get; }

        /// <summary>
        /// This function is called during Initialization
        /// </summary>
        public virtual void Initialize()
        {
            // Registers only once, so calling Initialize again does not add a second receiver.
            if (_regObj1 == null)
                _regObj1 = EnvironmentManager.Instance.RegisterReceiver(SystemConfigChangedEvent, new MessageIdFilter(MessageId.System.LocalConfigurationChangedIndication));
        }
        /// <summary>
        /// This function is called during Close
        /// </summary>
        public virtual void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_regObj1);
            // Clearing the handle lets a later Initialize register again.
            _regObj1 = null;
        }

        object SystemConfigChangedEvent(Message message, FQID dest, FQID sender)
        {
            // Message data that is not a list of FQIDs is ignored.
            List<FQID> relevantItems = message.Data as List<FQID>;
            if (relevantItems != null && MicrophoneFQID != null)
            {
                foreach (var item in relevantItems)
                {
                    // Matches on object id, and the user contexts are compared by reference rather
                    // than with Equals, so an item only counts if it belongs to the same user
                    // context instance as the current microphone.
                    if (item.ObjectId == MicrophoneFQID.ObjectId && (object)item.ServerId.UserContext == (object)MicrophoneFQID.ServerId.UserContext)
                    {
                        Item newItem;
                        // Looks the item up in its own user context's configuration when it has
                        // one, and otherwise in the global configuration.
                        if (item.ServerId.UserContext != null)
                            newItem = item.ServerId.UserContext.Configuration.GetItem(item);
                        else
                            newItem = Configuration.Instance.GetItem(item);
                        // If the item can no longer be found, MicrophoneFQID becomes null, and
                        // later configuration changes are ignored until a new microphone is
                        // assigned. The value goes through the derived class's setter.
                        MicrophoneFQID = newItem != null ? newItem.FQID : null;
                        // Only the first matching item is handled.
                        break;
                    }
                }
            }
            // The receiver gives no reply, so it always returns null.
            return null;
        }

        /// <summary>
        /// A delegate for receiving notification when the connection state changes.
        /// </summary>
        public delegate void ConnectionStateChangedHandler(object sender, ConnectionState connectionState);
        /// <summary>
        /// Notification about connection status change.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1070")]
        public virtual event ConnectionStateChangedHandler ConnectionStateChangedEvent;

        /// <summary>
        /// Use this method to set the value for the PlaybackControllerFQID property.
        /// </summary>
        /// <param name="userContext">the <see cref="VideoOS.Platform.UserContext"/> context.</param>
        /// <param name="xml">The xml.</param>
        [System.Obsolete("This method is no longer supported")]
        public virtual void SetAudioXml(UserContext userContext, string xml)
        {
            //NOP.
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion

        #region Private fields

        private System.ComponentModel.IContainer components = null;

        #endregion Private fields

    }
}
