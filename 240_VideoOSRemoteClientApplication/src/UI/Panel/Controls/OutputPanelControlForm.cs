/*
 * Hosts a WPF output tree inside a WinForms panel and lets the user fire the selected output. The
 * constructor builds the controls, then hooks the tree's selection change. Selection changes
 * enable the fire button only when the selected item's Identifier is an Output. A click checks the
 * selection again and raises OutputFiredEvent with that Identifier. The wrapping tree control is
 * exposed through OutputTreeView.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Platform.UI;
using VideoOS.RemoteClient.Application.Adapters.WPFAdapters;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Panel to fire any found Outputs that occur
    /// </summary>
    internal class OutputPanelControlForm : PanelControlFormBase
    {
        /// <summary>
        /// Event data for OutputFiredEvent; the output is typed as object, and the public setter
        /// lets a handler replace it.
        /// </summary>
        public class OutputFiredEventArgs : EventArgs
        {
            protected object _output;

            public OutputFiredEventArgs(object output)
            {
                _output = output; 
            }
            public virtual object Output
            {
                get { return _output; }
                set { _output = value; }
            }
        }
        public delegate void OutputFiredEventHandler(object sender, OutputFiredEventArgs e);
        /// <summary>
        /// Raised only from the fire button path, and only when the selected item's Identifier is
        /// an Output.
        /// </summary>
        public event OutputFiredEventHandler OutputFiredEvent;

        private Button _fireButton;
        System.ComponentModel.IContainer components;

        /// <summary>
        /// These image fields are static, so they are shared by every instance; each constructor
        /// call reassigns all four from its own tree's resources.
        /// </summary>
        internal static ImageSource TreeImageGroup = null;
        internal static ImageSource TreeImageOutput = null;
        internal static ImageSource TreeImageServerConnected = null;
        internal static ImageSource TreeImageServerDisconnected = null;

        private LoadAndGrowTreeView _outputTreeView;
        private PaneTreeView _outputTreeControl;
        private System.Windows.Forms.Integration.ElementHost _elementHostDropDown;

        /// <summary>
        /// .ctor
        /// </summary>
        public OutputPanelControlForm()
            : base(new System.Resources.ResourceManager(System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".UI.Panel.Controls.OutputPanelControl.resources.Strings", System.Reflection.Assembly.GetExecutingAssembly()))
        {
            InitializeComponent();   // Init UI Items
            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _elementHostDropDown);
            Caption = OutputPanelControlResources.ControlCaptionText;  // Main Text Caption 
            SetIconSourceKey("ImgOutputPanelIcon");

            // _outputTreeControl is created in InitializeComponent, so this step must come after
            // it or the inner tree would be unreachable.
            _outputTreeView = _outputTreeControl.GrowingTree;
            _outputTreeView.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(OutputTreeView_SelectedItemChanged);


            // TryFindResource gives null for a missing key, and the 'as BitmapImage' cast also
            // gives null for any other resource type, so each image may end up null.
            TreeImageGroup = _outputTreeView.TryFindResource("ScTreeGroupImage") as BitmapImage;
            TreeImageOutput = _outputTreeView.TryFindResource("ScTreeOutputImage") as BitmapImage;
            TreeImageServerConnected = _outputTreeView.TryFindResource("ScTreeServerSiteImage") as BitmapImage;
            TreeImageServerDisconnected = _outputTreeView.TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage;
         }

        /// <summary>
        /// Cleanup method.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on explicit disposal, not on the finalizer path;
            // the base class is disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputPanelControlForm));
            this._fireButton = new System.Windows.Forms.Button();
            this._elementHostDropDown = new System.Windows.Forms.Integration.ElementHost();
            this._outputTreeControl = new VideoOS.RemoteClient.Application.UI.Common.PaneTreeView();
            this._contentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contentsPanel
            // 
            this._contentsPanel.Controls.Add(this._elementHostDropDown);
            this._contentsPanel.Controls.Add(this._fireButton);
            resources.ApplyResources(this._contentsPanel, "_contentsPanel");
            // 
            // _fireButton
            // 
            resources.ApplyResources(this._fireButton, "_fireButton");
            this._fireButton.Name = "_fireButton";
            this._fireButton.Click += new System.EventHandler(this._fireButton_Click);
            // 
            // _elementHostDropDown
            // 
            resources.ApplyResources(this._elementHostDropDown, "_elementHostDropDown");
            this._elementHostDropDown.Name = "_elementHostDropDown";
            this._elementHostDropDown.TabStop = false;
            this._elementHostDropDown.Child = this._outputTreeControl;
            // 
            // OutputPanelControl
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "OutputPanelControlForm";
            this.UserSizeable = true;
            this._contentsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Fires FireOutputFiredSelectedEvent 
        /// </summary>
        /// <param name="e"></param>
        virtual protected void FireOutputFiredSelectedEvent(OutputFiredEventArgs e)
        {
            // With no subscribers the event is null, so firing is then a no-op.
            if (OutputFiredEvent != null)
                OutputFiredEvent(this, e);
        }
       

        #region Control events and methods
        /// <summary>
        /// Fire button pressed and item found fire the output
        /// </summary>
        private void _fireButton_Click(object sender, EventArgs e)
        {
            // The click handler checks the selection itself instead of relying on the button's
            // enabled state.
            if (_outputTreeView != null)
            {
                VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData fi = _outputTreeView.SelectedItem as VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData;
                if (fi != null)
                {
                    // A selected item whose Identifier is not an Output, such as a group or server
                    // node, fires nothing.
                    if (fi.Identifier is Output)
                    {
                      FireOutputFiredSelectedEvent(new OutputFiredEventArgs(fi.Identifier));
                    }
                }
            }
        }

        /// <summary>
        /// Something changed in the selected output so enable or disable the fire button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OutputTreeView_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            if (this._outputTreeView != null)
            {
                VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData fi = _outputTreeView.SelectedItem as VideoOS.UI.Common.WPF.LoadAndGrowTreeView.TreeViewItemData;
                // Both flags are set together, so the tree's IsGoodSelection and the button's
                // Enabled always match after a selection change.
                if (fi != null && fi.Identifier is Output)
                {
                    this._outputTreeControl.IsGoodSelection = true;
                    this._fireButton.Enabled = true;
                }
                else
                {
                    this._fireButton.Enabled = false;
                    this._outputTreeControl.IsGoodSelection = false;
                }
            }
        }
         #endregion

        /// <summary>
        /// Returns the PaneTreeView wrapper, not the inner LoadAndGrowTreeView held in
        /// _outputTreeView.
        /// </summary>
        public PaneTreeView OutputTreeView
        {
            get { return _outputTreeControl; }
        }

    }
}
