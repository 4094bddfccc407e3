/*
 * Presents a workspace item as a bindable tab model by copying its title, drag-out support,
 * notification count, closability and id into properties that raise PropertyChanged only when the
 * stored value changes. The constructor subscribes to the item's PropertyChanged and fills every
 * property once. Each later change on the item is passed to the supplied dispatcher through
 * BeginInvokeOrCall and recomputes all properties. The tab's close action raises CloseRequested
 * for the owner to handle, and Close detaches from the item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.UI.WorkspaceTab.resources;
using VideoOS.UI.Common.WPF.Utils.Threading;
using static VideoOS.Platform.UI.Controls.VideoOSIconBuiltInSource;

namespace VideoOS.RemoteClient.Application.UI.WorkspaceTab
{
    internal class WorkSpaceTabControlItem : INotifyPropertyChanged
    {
        private readonly Dispatcher _dispatcher;
        private string __text;
        private bool __isDraggable;
        private VideoOSAlert __alert;
        private string __automationId;
        private List<VideoOSActionBase> __actions;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// UpdateProperties is called directly here, so all properties hold their values before the
        /// constructor returns.
        /// </summary>
        public WorkSpaceTabControlItem(IWorkSpaceItem workSpaceItem, Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            WorkSpaceItem = workSpaceItem;
            WorkSpaceItem.PropertyChanged += WorkSpaceItem_PropertyChanged;
            UpdateProperties();
        }

        public IWorkSpaceItem WorkSpaceItem { get; }

        public string Text
        {
            get => __text;
            private set
            {
                if (__text != value)
                {
                    __text = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsDraggable
        {
            get => __isDraggable;
            private set
            {
                if (__isDraggable != value)
                {
                    __isDraggable = value;
                    OnPropertyChanged();
                }
            }
        }

        public VideoOSAlert Alert
        {
            get => __alert;
            private set
            {
                // Reference comparison: UpdateProperties builds a new VideoOSAlert whenever the
                // count is above zero, so each recompute with notifications raises PropertyChanged
                // for Alert even when the count is unchanged.
                if (!ReferenceEquals(__alert, value))
                {
                    __alert = value;
                    OnPropertyChanged();
                }
            }
        }

        public string AutomationId
        {
            get => __automationId;
            private set
            {
                if (__automationId != value)
                {
                    __automationId = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<VideoOSActionBase> Actions
        {
            get => __actions;
            private set
            {
                // Closable items get a fresh list on every recompute, so this also raises
                // PropertyChanged each time; a non-closable item only raises it on the first
                // switch to null.
                if (!ReferenceEquals(__actions, value))
                {
                    __actions = value;
                    OnPropertyChanged();
                }
            }
        }

        public event EventHandler CloseRequested;


        /// <summary>
        /// Only detaches from the workspace item; it does not raise CloseRequested.
        /// </summary>
        public void Close()
        {
            WorkSpaceItem.PropertyChanged -= WorkSpaceItem_PropertyChanged;
        }

        private void WorkSpaceItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The changed property's name is ignored; any change triggers a full recompute of
            // every tab property.
            _dispatcher.BeginInvokeOrCall(new Action(UpdateProperties));
        }

        private void UpdateProperties()
        {
            Text = WorkSpaceItem.Title;
            IsDraggable = WorkSpaceItem.IsDragOutSupported;
            // A count of zero or below clears the alert, so no badge is shown.
            if (WorkSpaceItem.NotificationCount > 0)
            {
                Alert = new VideoOSAlert()
                {
                    Count = WorkSpaceItem.NotificationCount,
                    MaxDisplayCount = 9,
                    ToolTip = WorkSpaceItem.NotificationText
                };
            }
            else
            {
                Alert = null;
            }
            if (WorkSpaceItem.Closable)
            {
                var closeAction = new VideoOSActionActivate {
                    IconSource = new VideoOSIconBuiltInSource()
                    {
                        Icon = Icons.Close
                    },
                    ToolTip = Strings.CloseTabTooltip,
                    Tag = this,
                    AutomationId = "CloseAction"
                };
                // Each recompute creates a new close action and subscribes to it; Tag carries this
                // tab item.
                closeAction.Activated += CloseAction_Activated;
                Actions = new List<VideoOSActionBase>()
                {
                    closeAction
                };
            }
            else
            {
                Actions = null;
            }
           
            // The item's Id rendered as text, used as the tab's automation identifier.
            AutomationId = WorkSpaceItem.Id.ToString();
        }

        private void CloseAction_Activated(object sender, EventArgs e)
        {
            // The sender is this tab item, not the activated action, so handlers can identify the
            // tab directly.
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling setter's property name, for example "Text"
            // when Text changes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
