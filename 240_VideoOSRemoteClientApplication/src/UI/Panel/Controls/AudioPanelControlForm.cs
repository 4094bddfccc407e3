/*
 * A Windows Forms audio panel with three groups of controls: incoming microphone, incoming speaker
 * and outgoing audio, plus a devices-lock checkbox and a current-view filter checkbox. The owner
 * fills the three combo boxes through the option properties, drives the enabled and visible
 * states, and subscribes to the public events. Each control's change handler does nothing but
 * raise the matching public event with empty EventArgs. The transmit button turns left-mouse and
 * Space presses into paired down/up events. Two shared flags keep a second input from starting a
 * new press while one is held. ActiveX controls handed in by the owner are docked into their own
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Platform.UI;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class AudioPanelControlForm : PanelControlFormBase
    {
        public const int PBM_SETBKCOLOR = 0x2001;   // reflect from CommCtrl.h
        public const int PBM_SETBARCOLOR = 0x409;   // reflect from CommCtrl.h

        static AudioPanelControlForm()
        {
            Assembly myDll = Assembly.GetExecutingAssembly();
            String assemblyName = myDll.GetName().Name;
        }
        /// <summary>
        /// The base class receives a ResourceManager for this assembly's string resources. The
        /// caption and level-meter text are set after InitializeComponent because the meter only
        /// exists from that point. InitializeComponent also sets its DisplayText to an empty
        /// string, which the assignment below overwrites.
        /// </summary>
        public AudioPanelControlForm()
            : base(new ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.AudioPanelControl.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            
            InitializeComponent();
            Caption = AudioPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgAudioPanelIcon");
            _outgoingLevelMeter.DisplayText = AudioPanelControlResources.LevelMeter;
        }

        #region Auto-Generated

        private System.Windows.Forms.Panel _incomingMicrophoneAudioGroupBox;
        private System.Windows.Forms.Label _incomingMicrophoneAudioSourcesLabel;
        private System.Windows.Forms.ComboBox _incomingMicrophoneAudioSourcesComboBox;
        private System.Windows.Forms.CheckBox _incomingMicrophoneAudioMuteCheckBox;
        private System.Windows.Forms.Panel _outgoingAudioGroupBox;
        private System.Windows.Forms.Label _outgoingAudioSourcesLabel;
        private System.Windows.Forms.ComboBox _outgoingAudioSourcesComboBox;
        private TransmitButton _outgoingAudioTransmitButton;
        private System.Windows.Forms.CheckBox _devicesLockCheckBox;
        private System.Windows.Forms.ErrorProvider outgoingAudioErrorProvider;
        private System.Windows.Forms.Panel _incomingSpeakerAudioGroupBox;
        private System.Windows.Forms.CheckBox _incomingSpeakerAudioMuteCheckBox;
        private System.Windows.Forms.Label _incomingSpeakerAudioSourcesLabel;
        private System.Windows.Forms.ComboBox _incomingSpeakerAudioSourcesComboBox;
        private System.Windows.Forms.Panel _audioActiveXPanel;
        private System.Windows.Forms.FlowLayoutPanel _audioFlowLayoutPanel;
        private System.Windows.Forms.CheckBox _currentViewDeviceFilterCheckBox;
        private VideoOS.UI.Common.Forms.LevelMeter.LevelMeter _outgoingLevelMeter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;

        /// <summary>
        /// The components container holds the transmit button and the error provider, because both
        /// were constructed with it in InitializeComponent. Disposing the container when disposing
        /// is true therefore disposes them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every child control and applies sizes and texts from the form's resources. It
        /// also wires each control event to its handler. Layout stays suspended until all children
        /// are added, and then resumes from the innermost panels outward.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AudioPanelControlForm));
            this._incomingMicrophoneAudioSourcesLabel = new System.Windows.Forms.Label();
            this._incomingMicrophoneAudioSourcesComboBox = new System.Windows.Forms.ComboBox();
            this._incomingMicrophoneAudioMuteCheckBox = new System.Windows.Forms.CheckBox();
            this._incomingMicrophoneAudioGroupBox = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this._outgoingAudioGroupBox = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this._outgoingLevelMeter = new VideoOS.UI.Common.Forms.LevelMeter.LevelMeter();
            this._outgoingAudioTransmitButton = new VideoOS.RemoteClient.Application.UI.Panel.Controls.TransmitButton(this.components);
            this._outgoingAudioSourcesLabel = new System.Windows.Forms.Label();
            this._outgoingAudioSourcesComboBox = new System.Windows.Forms.ComboBox();
            this._devicesLockCheckBox = new System.Windows.Forms.CheckBox();
            this.outgoingAudioErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._incomingSpeakerAudioGroupBox = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._incomingSpeakerAudioMuteCheckBox = new System.Windows.Forms.CheckBox();
            this._incomingSpeakerAudioSourcesLabel = new System.Windows.Forms.Label();
            this._incomingSpeakerAudioSourcesComboBox = new System.Windows.Forms.ComboBox();
            this._audioActiveXPanel = new System.Windows.Forms.Panel();
            this._audioFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._currentViewDeviceFilterCheckBox = new System.Windows.Forms.CheckBox();
            this._contentsPanel.SuspendLayout();
            this._incomingMicrophoneAudioGroupBox.SuspendLayout();
            this._outgoingAudioGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outgoingAudioErrorProvider)).BeginInit();
            this._incomingSpeakerAudioGroupBox.SuspendLayout();
            this._audioFlowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._audioActiveXPanel);
            this._contentsPanel.Controls.Add(this._audioFlowLayoutPanel);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _incomingMicrophoneAudioSourcesLabel
            // 
            this._incomingMicrophoneAudioSourcesLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._incomingMicrophoneAudioSourcesLabel, "_incomingMicrophoneAudioSourcesLabel");
            this._incomingMicrophoneAudioSourcesLabel.Name = "_incomingMicrophoneAudioSourcesLabel";
            // 
            // _incomingMicrophoneAudioSourcesComboBox
            // 
            this._incomingMicrophoneAudioSourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._incomingMicrophoneAudioSourcesComboBox, "_incomingMicrophoneAudioSourcesComboBox");
            this._incomingMicrophoneAudioSourcesComboBox.FormattingEnabled = true;
            this._incomingMicrophoneAudioSourcesComboBox.Name = "_incomingMicrophoneAudioSourcesComboBox";
            this._incomingMicrophoneAudioSourcesComboBox.SelectedIndexChanged += new System.EventHandler(this._incomingMicrophoneAudioSourcesComboBox_SelectedIndexChanged);
            // 
            // _incomingMicrophoneAudioMuteCheckBox
            // 
            resources.ApplyResources(this._incomingMicrophoneAudioMuteCheckBox, "_incomingMicrophoneAudioMuteCheckBox");
            this._incomingMicrophoneAudioMuteCheckBox.Name = "_incomingMicrophoneAudioMuteCheckBox";
            this._incomingMicrophoneAudioMuteCheckBox.UseVisualStyleBackColor = true;
            this._incomingMicrophoneAudioMuteCheckBox.CheckedChanged += new System.EventHandler(this._incomingMicrophoneMuteCheckBox_CheckedChanged);
            // 
            // _incomingMicrophoneAudioGroupBox
            // 
            this._incomingMicrophoneAudioGroupBox.Controls.Add(this.label1);
            this._incomingMicrophoneAudioGroupBox.Controls.Add(this._incomingMicrophoneAudioMuteCheckBox);
            this._incomingMicrophoneAudioGroupBox.Controls.Add(this._incomingMicrophoneAudioSourcesLabel);
            this._incomingMicrophoneAudioGroupBox.Controls.Add(this._incomingMicrophoneAudioSourcesComboBox);
            resources.ApplyResources(this._incomingMicrophoneAudioGroupBox, "_incomingMicrophoneAudioGroupBox");
            this._incomingMicrophoneAudioGroupBox.Name = "_incomingMicrophoneAudioGroupBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _outgoingAudioGroupBox
            // 
            this._outgoingAudioGroupBox.Controls.Add(this.label3);
            this._outgoingAudioGroupBox.Controls.Add(this._outgoingLevelMeter);
            this._outgoingAudioGroupBox.Controls.Add(this._outgoingAudioTransmitButton);
            this._outgoingAudioGroupBox.Controls.Add(this._outgoingAudioSourcesLabel);
            this._outgoingAudioGroupBox.Controls.Add(this._outgoingAudioSourcesComboBox);
            resources.ApplyResources(this._outgoingAudioGroupBox, "_outgoingAudioGroupBox");
            this._outgoingAudioGroupBox.Name = "_outgoingAudioGroupBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // _outgoingLevelMeter
            // 
            this._outgoingLevelMeter.BackColor = System.Drawing.Color.Gray;
            this._outgoingLevelMeter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._outgoingLevelMeter.DisplayText = "";
            this._outgoingLevelMeter.ForeColor = System.Drawing.Color.White;
            this._outgoingLevelMeter.LevelMeterBackgroundColor = System.Drawing.Color.Green;
            resources.ApplyResources(this._outgoingLevelMeter, "_outgoingLevelMeter");
            this._outgoingLevelMeter.Name = "_outgoingLevelMeter";
            this._outgoingLevelMeter.Value = 0;
            // 
            // _outgoingAudioTransmitButton
            // 
            resources.ApplyResources(this._outgoingAudioTransmitButton, "_outgoingAudioTransmitButton");
            this._outgoingAudioTransmitButton.Name = "_outgoingAudioTransmitButton";
            this._outgoingAudioTransmitButton.UseVisualStyleBackColor = true;
            this._outgoingAudioTransmitButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this._outgoingAudioTransmitButton_KeyDown);
            this._outgoingAudioTransmitButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this._outgoingAudioTransmitButton_KeyUp);
            this._outgoingAudioTransmitButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this._outgoingAudioTransmitButton_Down);
            this._outgoingAudioTransmitButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this._outgoingAudioTransmitButton_Up);
            // 
            // _outgoingAudioSourcesLabel
            // 
            this._outgoingAudioSourcesLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._outgoingAudioSourcesLabel, "_outgoingAudioSourcesLabel");
            this._outgoingAudioSourcesLabel.Name = "_outgoingAudioSourcesLabel";
            // 
            // _outgoingAudioSourcesComboBox
            // 
            this._outgoingAudioSourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._outgoingAudioSourcesComboBox, "_outgoingAudioSourcesComboBox");
            this._outgoingAudioSourcesComboBox.FormattingEnabled = true;
            this._outgoingAudioSourcesComboBox.Name = "_outgoingAudioSourcesComboBox";
            this._outgoingAudioSourcesComboBox.SelectedIndexChanged += new System.EventHandler(this._outgoingAudioSourcesComboBox_SelectedIndexChanged);
            // 
            // _devicesLockCheckBox
            // 
            resources.ApplyResources(this._devicesLockCheckBox, "_devicesLockCheckBox");
            this._devicesLockCheckBox.Name = "_devicesLockCheckBox";
            this._devicesLockCheckBox.UseVisualStyleBackColor = true;
            this._devicesLockCheckBox.CheckedChanged += new System.EventHandler(this._devicesLockCheckBox_CheckedChanged);
            // 
            // outgoingAudioErrorProvider
            // 
            this.outgoingAudioErrorProvider.ContainerControl = this;
            // 
            // _incomingSpeakerAudioGroupBox
            // 
            this._incomingSpeakerAudioGroupBox.Controls.Add(this.label2);
            this._incomingSpeakerAudioGroupBox.Controls.Add(this._incomingSpeakerAudioMuteCheckBox);
            this._incomingSpeakerAudioGroupBox.Controls.Add(this._incomingSpeakerAudioSourcesLabel);
            this._incomingSpeakerAudioGroupBox.Controls.Add(this._incomingSpeakerAudioSourcesComboBox);
            resources.ApplyResources(this._incomingSpeakerAudioGroupBox, "_incomingSpeakerAudioGroupBox");
            this._incomingSpeakerAudioGroupBox.Name = "_incomingSpeakerAudioGroupBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // _incomingSpeakerAudioMuteCheckBox
            // 
            resources.ApplyResources(this._incomingSpeakerAudioMuteCheckBox, "_incomingSpeakerAudioMuteCheckBox");
            this._incomingSpeakerAudioMuteCheckBox.Name = "_incomingSpeakerAudioMuteCheckBox";
            this._incomingSpeakerAudioMuteCheckBox.UseVisualStyleBackColor = true;
            this._incomingSpeakerAudioMuteCheckBox.CheckedChanged += new System.EventHandler(this._incomingSpeakerMuteCheckBox_CheckedChanged);
            // 
            // _incomingSpeakerAudioSourcesLabel
            // 
            this._incomingSpeakerAudioSourcesLabel.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._incomingSpeakerAudioSourcesLabel, "_incomingSpeakerAudioSourcesLabel");
            this._incomingSpeakerAudioSourcesLabel.Name = "_incomingSpeakerAudioSourcesLabel";
            // 
            // _incomingSpeakerAudioSourcesComboBox
            // 
            this._incomingSpeakerAudioSourcesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this._incomingSpeakerAudioSourcesComboBox, "_incomingSpeakerAudioSourcesComboBox");
            this._incomingSpeakerAudioSourcesComboBox.FormattingEnabled = true;
            this._incomingSpeakerAudioSourcesComboBox.Name = "_incomingSpeakerAudioSourcesComboBox";
            this._incomingSpeakerAudioSourcesComboBox.SelectedIndexChanged += new System.EventHandler(this._incomingSpeakerAudioSourcesComboBox_SelectedIndexChanged);
            // 
            // _audioActiveXPanel
            // 
            resources.ApplyResources(this._audioActiveXPanel, "_audioActiveXPanel");
            this._audioActiveXPanel.Name = "_audioActiveXPanel";
            // 
            // _audioFlowLayoutPanel
            // 
            resources.ApplyResources(this._audioFlowLayoutPanel, "_audioFlowLayoutPanel");
            this._audioFlowLayoutPanel.Controls.Add(this._incomingMicrophoneAudioGroupBox);
            this._audioFlowLayoutPanel.Controls.Add(this._incomingSpeakerAudioGroupBox);
            this._audioFlowLayoutPanel.Controls.Add(this._outgoingAudioGroupBox);
            this._audioFlowLayoutPanel.Controls.Add(this._devicesLockCheckBox);
            this._audioFlowLayoutPanel.Controls.Add(this._currentViewDeviceFilterCheckBox);
            this._audioFlowLayoutPanel.Name = "_audioFlowLayoutPanel";
            // 
            // _currentViewDeviceFilterCheckBox
            // 
            resources.ApplyResources(this._currentViewDeviceFilterCheckBox, "_currentViewDeviceFilterCheckBox");
            this._currentViewDeviceFilterCheckBox.Name = "_currentViewDeviceFilterCheckBox";
            this._currentViewDeviceFilterCheckBox.UseVisualStyleBackColor = true;
            this._currentViewDeviceFilterCheckBox.CheckedChanged += new System.EventHandler(this._currentViewDeviceFilterCheckBox_CheckedChanged);
            // 
            // AudioPanelControlForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this, "$this");
            this.Name = "AudioPanelControlForm";
            this._contentsPanel.ResumeLayout(false);
            this._contentsPanel.PerformLayout();
            this._incomingMicrophoneAudioGroupBox.ResumeLayout(false);
            this._incomingMicrophoneAudioGroupBox.PerformLayout();
            this._outgoingAudioGroupBox.ResumeLayout(false);
            this._outgoingAudioGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outgoingAudioErrorProvider)).EndInit();
            this._incomingSpeakerAudioGroupBox.ResumeLayout(false);
            this._incomingSpeakerAudioGroupBox.PerformLayout();
            this._audioFlowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Public events

        /// <summary>
        /// Raised whenever the microphone mute checkbox changes state. This includes changes made
        /// through IncomingMicrophoneMuteCheckedState, since setting Checked to a new value raises
        /// CheckedChanged.
        /// </summary>
        public event EventHandler IncomingMicrophoneMuteOptionChangedEvent;
        protected virtual void FireIncomingMicrophoneMuteOptionChangedEvent()
        {
            if (IncomingMicrophoneMuteOptionChangedEvent != null)
                IncomingMicrophoneMuteOptionChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised whenever the speaker mute checkbox changes, whether by the user or through
        /// IncomingSpeakerMuteCheckedState.
        /// </summary>
        public event EventHandler IncomingSpeakerMuteOptionChangedEvent;
        protected virtual void FireIncomingSpeakerMuteOptionChangedEvent()
        {
            if (IncomingSpeakerMuteOptionChangedEvent != null)
                IncomingSpeakerMuteOptionChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised on any change of the microphone combo box selection. This includes the selection
        /// of the first item by the IncomingMicrophoneAudioOptions setter and changes made by
        /// SetIncomingMicrophoneSelectedAudioSourceIndex.
        /// </summary>
        public event EventHandler IncomingMicrophoneSelectedAudioSourceChangedEvent;
        protected virtual void FireIncomingMicrophoneSelectedAudioSourceChangedEvent()
        {
            if (IncomingMicrophoneSelectedAudioSourceChangedEvent != null)
                IncomingMicrophoneSelectedAudioSourceChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised on any speaker combo box selection change, including those caused by the options
        /// setter and the index and item setters.
        /// </summary>
        public event EventHandler IncomingSpeakerSelectedAudioSourceChangedEvent;
        protected virtual void FireIncomingSpeakerSelectedAudioSourceChangedEvent()
        {
            if (IncomingSpeakerSelectedAudioSourceChangedEvent != null)
                IncomingSpeakerSelectedAudioSourceChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised on any outgoing combo box selection change, including the first-item selection
        /// done by the OutgoingAudioOptions setter.
        /// </summary>
        public event EventHandler OutgoingAudioSelectedSourceChangedEvent;
        protected virtual void FireOutgoingAudioSelectedSourceChangedEvent()
        {
            if (OutgoingAudioSelectedSourceChangedEvent != null)
                OutgoingAudioSelectedSourceChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised once when a transmit press starts, from either a left mouse press or a Space key
        /// press. It is not raised again while either flag shows a press in progress.
        /// </summary>
        public event EventHandler OutgoingAudioTransmitButtonStateDownEvent;
        protected virtual void FireOutgoingAudioTransmitButtonDownEvent()
        {
            if (OutgoingAudioTransmitButtonStateDownEvent != null)
                OutgoingAudioTransmitButtonStateDownEvent(this, new EventArgs());
        }

        public event EventHandler OutgoingAudioTransmitButtonStateUpEvent;
        /// <summary>
        /// Raised by the input that raised the down event, or when transmit is disabled during a press.
        /// </summary>
        protected virtual void FireOutgoingAudioTransmitButtonUpEvent()
        {
            if (OutgoingAudioTransmitButtonStateUpEvent != null)
                OutgoingAudioTransmitButtonStateUpEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised when the devices-lock checkbox changes, including when the change comes through
        /// the DevicesLock setter.
        /// </summary>
        public event EventHandler DevicesLockEvent;
        protected virtual void FireDevicesLockEvent()
        {
            if (DevicesLockEvent != null)
                DevicesLockEvent(this, new EventArgs());
        }

        /// <summary>
        /// Raised when the current-view filter checkbox changes, including when the change comes
        /// through the CurrentViewDeviceFilter setter.
        /// </summary>
        public event EventHandler CurrentViewDeviceFilterEvent;
        protected virtual void FireCurrentViewDeviceFilterEvent()
        {
            if (CurrentViewDeviceFilterEvent != null)
                CurrentViewDeviceFilterEvent(this, new EventArgs());
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Returns the options that fill the incoming audio from  microphone combobox.
        /// </summary>
        public TaggedItem[] IncomingMicrophoneAudioOptions
        {
            // Builds a new array each call by copying the combo box items. Changing the returned
            // array does not change the list. The cast assumes every item is a TaggedItem.
            get 
            {
                TaggedItem[] result = new TaggedItem[_incomingMicrophoneAudioSourcesComboBox.Items.Count];
                for (int i = 0; i < _incomingMicrophoneAudioSourcesComboBox.Items.Count; i++)
                {
                    result[i] = (TaggedItem)_incomingMicrophoneAudioSourcesComboBox.Items[i];
                }
                return result;
            }
            // Replaces all items and selects index 0, which raises
            // IncomingMicrophoneSelectedAudioSourceChangedEvent. For example, assigning three
            // items selects the first one and fires the event. An empty array makes the
            // SelectedIndex assignment throw ArgumentOutOfRangeException.
            set 
            {
                _incomingMicrophoneAudioSourcesComboBox.Items.Clear();
                _incomingMicrophoneAudioSourcesComboBox.Items.AddRange(value);
                _incomingMicrophoneAudioSourcesComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the options that fill the incoming audio from speaker combobox.
        /// </summary>
        public TaggedItem[] IncomingSpeakerAudioOptions
        {
            // Copies the speaker combo box items into a fresh array, casting each one to
            // TaggedItem.
            get
            {
                TaggedItem[] result = new TaggedItem[_incomingSpeakerAudioSourcesComboBox.Items.Count];
                for (int i = 0; i < _incomingSpeakerAudioSourcesComboBox.Items.Count; i++)
                {
                    result[i] = (TaggedItem)_incomingSpeakerAudioSourcesComboBox.Items[i];
                }
                return result;
            }
            // Replaces the speaker items and selects the first one, which raises
            // IncomingSpeakerSelectedAudioSourceChangedEvent. An empty array makes SelectedIndex =
            // 0 throw.
            set
            {
                _incomingSpeakerAudioSourcesComboBox.Items.Clear();
                _incomingSpeakerAudioSourcesComboBox.Items.AddRange(value);
                _incomingSpeakerAudioSourcesComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the options that fill the outgoing audio combobox.
        /// </summary>
        public TaggedItem[] OutgoingAudioOptions
        {
            // Copies the outgoing combo box items into a fresh array, casting each one to
            // TaggedItem.
            get
            {
                TaggedItem[] result = new TaggedItem[_outgoingAudioSourcesComboBox.Items.Count];
                for (int i = 0; i < _outgoingAudioSourcesComboBox.Items.Count; i++)
                {
                    result[i] = (TaggedItem)_outgoingAudioSourcesComboBox.Items[i];
                }
                return result;
            }
            // Replaces the outgoing items and selects the first one, which raises
            // OutgoingAudioSelectedSourceChangedEvent. An empty array makes the index assignment
            // throw.
            set
            {
                _outgoingAudioSourcesComboBox.Items.Clear();
                _outgoingAudioSourcesComboBox.Items.AddRange(value);
                _outgoingAudioSourcesComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Sets/gets incoming microphone audio combobox enabled state.
        /// </summary>
        public bool IncomingMicrophoneControlsEnabledState
        {
            // The getter reads only the combo box. The setter also toggles the mute checkbox, so
            // the two are kept in step only while changes go through this property.
            get { return _incomingMicrophoneAudioSourcesComboBox.Enabled; }
            set
            {
                _incomingMicrophoneAudioSourcesComboBox.Enabled = value;
                _incomingMicrophoneAudioMuteCheckBox.Enabled = value;
            }
        }

        /// <summary>
        /// Sets/gets incoming speaker audio combobox enabled state.
        /// </summary>
        public bool IncomingSpeakerControlsEnabledState
        {
            // The getter reads the combo box. The setter switches the combo box and the speaker
            // mute checkbox together.
            get { return _incomingSpeakerAudioSourcesComboBox.Enabled; }
            set
            {
                _incomingSpeakerAudioSourcesComboBox.Enabled = value;
                _incomingSpeakerAudioMuteCheckBox.Enabled = value;
            }
        }

        /// <summary>
        /// Sets/gets outgoing audio bop box enabled state.
        /// </summary>
        public bool OutgoingAudioSourcesEnableState
        {
            // Enables or disables the combo box and its label together. The getter reports the
            // combo box alone.
            get { return _outgoingAudioSourcesComboBox.Enabled; }
            set
            {
                _outgoingAudioSourcesComboBox.Enabled = value;
                _outgoingAudioSourcesLabel.Enabled = value; 
            }
        }
        /// <summary>
        /// Sets/gets transmitt button enabled state.
        /// </summary>
        public bool OutgoingAudioTransmitEnableState
        {
            // The setter also switches the level meter, so the meter's state follows the button's.
            get { return _outgoingAudioTransmitButton.Enabled; }
            set 
            {
                _outgoingAudioTransmitButton.Enabled = value;
                _outgoingLevelMeter.Enabled = value; 
                // Disabling clears both flags so the first press after re-enabling is accepted. If
                // a press was active, its up event is raised here.
                if (value == false) 
                {
                    // For example, if Space is held (_KeyPressed true), disabling clears it and
                    // raises one up event to close the press. If neither flag is set, no event is
                    // raised.
                    bool wasPressed = _ButtonPressed || _KeyPressed;
                    _ButtonPressed = false;
                    _KeyPressed = false; 
                    if (wasPressed)
                        FireOutgoingAudioTransmitButtonUpEvent();
                }
            }
        }

        /// <summary>
        /// Sets incoming microphone controls visible state.
        /// </summary>
        public bool IncomingMicrophoneControlsVisibleState
        {
            // Hides or shows the whole microphone group, including its label, combo box and mute
            // checkbox.
            set { _incomingMicrophoneAudioGroupBox.Visible = value; }
        }

        /// <summary>
        /// Sets incoming speaker controls visible state.
        /// </summary>
        public bool IncomingSpeakerControlsVisibleState
        {
            set { _incomingSpeakerAudioGroupBox.Visible = value; }
        }

        /// <summary>
        /// Sets any common controls (not included in any of the groupboxes) enabled state.
        /// </summary>
        public bool CommonControlsEnabledState
        {
            // Touches only the devices-lock checkbox. The current-view filter checkbox keeps its
            // own enabled state.
            set { _devicesLockCheckBox.Enabled = value; }
        }
        /// <summary>
        /// Sets/gets incoming microphone selected audio option.
        /// </summary>
        public TaggedItem IncomingMicrophoneSelectedAudioOption
        {
            // Returns the combo box's current SelectedItem cast to TaggedItem.
            get { return (TaggedItem)_incomingMicrophoneAudioSourcesComboBox.SelectedItem; }
            // Setting an item that is in the list moves the selection and raises the microphone
            // source-changed event when the index changes.
            set { _incomingMicrophoneAudioSourcesComboBox.SelectedItem = value; }
        }

        /// <summary>
        /// Sets/gets incoming speaker selected audio option.
        /// </summary>
        public TaggedItem IncomingSpeakerSelectedAudioOption
        {
            // Reads and writes the speaker combo box selection directly. A change of index raises
            // the speaker source-changed event.
            get { return (TaggedItem)_incomingSpeakerAudioSourcesComboBox.SelectedItem; }
            set { _incomingSpeakerAudioSourcesComboBox.SelectedItem = value; }
        }

        /// <summary>
        /// Sets/gets incoming microphone mute checkbox checked state.
        /// </summary>
        public bool IncomingMicrophoneMuteCheckedState
        {
            // Setting a value different from the current one raises
            // IncomingMicrophoneMuteOptionChangedEvent through CheckedChanged.
            get { return _incomingMicrophoneAudioMuteCheckBox.Checked; }
            set { _incomingMicrophoneAudioMuteCheckBox.Checked = value; }
        }

        /// <summary>
        /// Sets/gets incoming speaker mute checkbox checked state.
        /// </summary>
        public bool IncomingSpeakerMuteCheckedState
        {
            // Setting a new value raises IncomingSpeakerMuteOptionChangedEvent through
            // CheckedChanged.
            get { return _incomingSpeakerAudioMuteCheckBox.Checked; }
            set { _incomingSpeakerAudioMuteCheckBox.Checked = value; }
        }

        /// <summary>
        /// Sets/gets outgoing audio selected option.
        /// </summary>
        public TaggedItem OutgoingAudioSelectedOptions
        {
            // Reads and writes the outgoing combo box selection. A new index raises
            // OutgoingAudioSelectedSourceChangedEvent.
            get { return (TaggedItem)_outgoingAudioSourcesComboBox.SelectedItem; }
            set { _outgoingAudioSourcesComboBox.SelectedItem = value; }
        }

        /// <summary>
        /// Sets/gets "Lock microphone with speaker" checkbox checked state.
        /// </summary>
        public bool DevicesLock
        {
            // Writing a changed value raises DevicesLockEvent through the checkbox's
            // CheckedChanged handler.
            get { return _devicesLockCheckBox.Checked; }
            set { _devicesLockCheckBox.Checked = value; }
        }

        /// <summary>
        /// Sets/gets "Only audio in current view" checkbox checked state.
        /// </summary>
        public bool CurrentViewDeviceFilter
        {
            // Writing a changed value raises CurrentViewDeviceFilterEvent.
            get { return _currentViewDeviceFilterCheckBox.Checked; }
            set { _currentViewDeviceFilterCheckBox.Checked = value; }
        }

        /// <summary>
        /// Sets outgoing audio sources combobox error text.
        /// </summary>
        public string OutgoingAudioErrorText
        {
            // Attaches the text to the outgoing combo box, so the error provider shows its icon
            // next to that box.
            set { outgoingAudioErrorProvider.SetError(_outgoingAudioSourcesComboBox, value); }
        }
        
        /// <summary>
        /// Sets outgoing audio controls visible state.
        /// </summary>
        public bool OutgoingAudioControlsVisibleState
        {
            // Shows or hides the outgoing group, including the transmit button and level meter.
            set { _outgoingAudioGroupBox.Visible = value; }
        }

        #endregion

        #region Event handlers

        private void _incomingMicrophoneAudioSourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireIncomingMicrophoneSelectedAudioSourceChangedEvent();
        }

        private void _incomingSpeakerAudioSourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireIncomingSpeakerSelectedAudioSourceChangedEvent();
        }

        private void _incomingMicrophoneMuteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireIncomingMicrophoneMuteOptionChangedEvent();
        }

        private void _incomingSpeakerMuteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireIncomingSpeakerMuteOptionChangedEvent();
        }

        /// <summary>
        /// _ButtonPressed marks a press held with the left mouse button, and _KeyPressed marks one
        /// held with the Space key. Each down handler refuses to start while either flag is set, so
        /// the two are never set together. For example, after a mouse down, a Space down and its
        /// Space up are both ignored, and the mouse up raises the single up event.
        /// </summary>
        bool _ButtonPressed = false;
        bool _KeyPressed = false;
        
        private void _outgoingAudioTransmitButton_Down(object sender, MouseEventArgs e)
        {
            // Other mouse buttons never start a press.
            if(e.Button!=System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }
            if ((_ButtonPressed == true)||(_KeyPressed == true))
                return;
            _ButtonPressed = true;
            FireOutgoingAudioTransmitButtonDownEvent();
        }

        private void _outgoingAudioTransmitButton_Up(object sender, MouseEventArgs e)
        {
            // Ignores a release when no mouse press was started, such as a release after disabling
            // cleared the flag.
            if(_ButtonPressed==false)
                return;
            _ButtonPressed = false;
            
            FireOutgoingAudioTransmitButtonUpEvent();
        }

        private void _outgoingAudioTransmitButton_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Space starts a keyboard press. Other keys pass through untouched.
            if (e.KeyCode != Keys.Space)
                return;
            // Key auto-repeat while Space is held arrives here with _KeyPressed already true, so
            // no further down events are raised.
            if ((_KeyPressed == true) || (_ButtonPressed == true))
                return;
            _KeyPressed = true;
            FireOutgoingAudioTransmitButtonDownEvent();
        }

        private void _outgoingAudioTransmitButton_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Space)
                return;
            // A Space release that did not start a press is ignored, for example one pressed while
            // the mouse was holding the button.
            if (_KeyPressed == false)
                return;
            _KeyPressed = false;

            FireOutgoingAudioTransmitButtonUpEvent();
        }

        private void _outgoingAudioSourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireOutgoingAudioSelectedSourceChangedEvent();
        }

        private void _devicesLockCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireDevicesLockEvent();
        }

        private void _currentViewDeviceFilterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            FireCurrentViewDeviceFilterEvent();
        }

        /// <summary>
        /// Each control is docked to the top of the ActiveX panel and added to it. Earlier controls
        /// are not removed, so repeated calls add to the panel's existing contents.
        /// </summary>
        public void SetAudioActiveXControls(List<Control> audioActiveXControls)
        {
            foreach (Control control in audioActiveXControls)
            {
                control.Dock = DockStyle.Top;
                _audioActiveXPanel.Controls.Add(control);
            }
        }
        
        #endregion

        /// <summary>
        /// Sets incoming microphone combobox selected index.
        /// </summary>
        public void SetIncomingMicrophoneSelectedAudioSourceIndex(int index)
        {
            // Index values at or beyond the item count are ignored. With three items, index 3 does
            // nothing, while index 1 selects the second item and raises the microphone
            // source-changed event. When the index equals the current selection the assignment is
            // skipped, so no event fires.
            if (_incomingMicrophoneAudioSourcesComboBox.Items.Count > index && _incomingMicrophoneAudioSourcesComboBox.SelectedIndex != index)
                _incomingMicrophoneAudioSourcesComboBox.SelectedIndex = index;
        }
        
        /// <summary>
        /// Sets incoming speaker combobox selected index.
        /// </summary>
        public void SetIncomingSpeakerSelectedAudioSourceIndex(int index)
        {
            // Same guard for the speaker list: out-of-range-high indexes and the already-selected
            // index change nothing and raise no event.
            if (_incomingSpeakerAudioSourcesComboBox.Items.Count > index && _incomingSpeakerAudioSourcesComboBox.SelectedIndex != index)
                _incomingSpeakerAudioSourcesComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Sets outgoing audio meter value.
        /// </summary>
        public void SetOutgoingAudioMeter(int meterValue)
        {
            // Passes the value straight to the meter with no range check here.
            _outgoingLevelMeter.Value = meterValue;
        }

        /// <summary>
        /// Sets outgoing audio sources combobox selected index.
        /// </summary>
        public void SetOutgoingAudioSelectedSourceIndex(int index)
        {
            // Same guard for the outgoing list: a high index or the current index leaves the
            // selection and its event untouched.
            if (_outgoingAudioSourcesComboBox.Items.Count > index && _outgoingAudioSourcesComboBox.SelectedIndex != index)
                _outgoingAudioSourcesComboBox.SelectedIndex = index;
        }

        /// <summary>
        /// Disables/Enables this controls panel.
        /// </summary>
        internal void EnableControl(bool enable)
        {
            // Switches the whole contents panel at once. Unlike OutgoingAudioTransmitEnableState,
            // it leaves the transmit press flags unchanged and raises no up event.
            _contentsPanel.Enabled = enable;
        }
    }
}
