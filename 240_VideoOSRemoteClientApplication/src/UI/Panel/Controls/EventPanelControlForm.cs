using System;
using Client = VideoOS.Platform.Client;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using CommonResources = VideoOS.RemoteClient.Application.UI.Common;
using System.Resources;
using System.Reflection;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.UI.Panel;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Control that allows the user to view and search the event list from selected server.
    /// 
    /// Once loaded, the user can browse the status nodes and fire selected triggers.
    /// </summary>
    internal partial class EventPanelControlForm : PanelControlFormBase
    {
        #region Event Firing Boilerplate Code
        //Delegate and custom event
        internal delegate void EventFiredEventHandler(object sender, EventFiredEventArgs e);
        /// <summary>
        /// Raised with the selected tree item's Identifier when the fire button is clicked;
        /// subscribers decide how the event is triggered.
        /// </summary>
        internal event EventFiredEventHandler EventFiredEvent;

        #region EventArgs class
        internal class EventFiredEventArgs : EventArgs
        {
            internal EventFiredEventArgs(object theEvent)
            {
                Event = theEvent;
            }
            /// <summary>
            /// On the fire path this is never null, because the click handler skips items without
            /// an Identifier.
            /// </summary>
            internal object Event
            {
                get;
                set;
            }
        }
        #endregion

        /// <summary>
        /// Fires the event fired selected event (putting the 'event' into the EventFiredEventArgs as the Event object.
        /// </summary>
        /// <param name="e">The EventFiredEventArgs that contains the event parameter value to pass along.</param>
        private void FireEventFiredSelectedEvent(EventFiredEventArgs e)
        {
            if (EventFiredEvent != null)
                EventFiredEvent(this, e);
        }
        #endregion

        private Button _fireButton;
        private System.Windows.Forms.Integration.ElementHost _elementHostTreeView;
        private PaneTreeView _eventTreeControl;
        /// <summary>
        /// Set from the tree control's GrowingTree in the constructor; both handlers check it
        /// before use.
        /// </summary>
        private LoadAndGrowTreeView _eventTree = null;

        /// <summary>
        /// Property to using inside CommandManager class.
        /// </summary>
        internal PaneTreeView EventPaneControl { get { return _eventTreeControl; } }

        static EventPanelControlForm()
        {
        }

        /// <summary>
        /// Constructor for the event panel control
        /// </summary>
        public EventPanelControlForm()
            : base(new ResourceManager(string.Concat(Assembly.GetExecutingAssembly().GetName().Name, ".UI.Panel.Controls.EventPanelControl.resources.Strings"), Assembly.GetExecutingAssembly()))
        {
            // Must run first, since it creates the tree control, its host and the fire button used
            // below.
            InitializeComponent();

            SCFormWPFKeyboardHandling.Handle(Application.ControllerManager, _elementHostTreeView);

            Caption = EventPanelControlResources.ControlCaptionText;
            SetIconSourceKey("ImgEventPanelIcon");

            _eventTree = _eventTreeControl.GrowingTree;
            _eventTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(Tree_SelectedItemChanged);
        }

        #region event handlers

        /// <summary>
        /// Fire the event in the event list.
        /// </summary>
        /// <param name="sender">the object from which this event originated</param>
        /// <param name="e">the event arguments associated with this event (not used)</param>
        private void _fireButton_Click(object sender, EventArgs e)
        {
            if (_eventTree != null)
            {
                // This accepts any non-null Identifier; only the button's enabled state, set on
                // selection change, limits firing to event types.
                if (_eventTree.SelectedItem is TreeViewItemData && ((TreeViewItemData)_eventTree.SelectedItem).Identifier != null)
                {
                    // make it a client event, by firing an event:
                    FireEventFiredSelectedEvent(new EventFiredEventArgs(((TreeViewItemData)_eventTree.SelectedItem).Identifier));
                }
            }
        }
        /// <summary>
        /// Event handler that gets called when the selection changes on the tree. Determines if selection is good or not for firing and set buttons accordingly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> args)
        {
            // A null selection, or one that is not a TreeViewItemData, matches neither branch and
            // leaves the button and IsGoodSelection as they were.
            if (_eventTree != null)
                if (_eventTreeControl != null)
                {
                    // Only nodes whose Identifier is an EventType count as a good selection; other
                    // tree items disable the button.
                    if (_eventTree.SelectedItem is TreeViewItemData && ((TreeViewItemData)_eventTree.SelectedItem).Identifier is EventType)
                    {
                        _eventTreeControl.IsGoodSelection = true;
                        _fireButton.Enabled = true;
                    }

                    else if (_eventTree.SelectedItem is TreeViewItemData)
                    {
                        _fireButton.Enabled = false;
                        _eventTreeControl.IsGoodSelection = false;
                    }
                }
        }
        #endregion

    }
}
