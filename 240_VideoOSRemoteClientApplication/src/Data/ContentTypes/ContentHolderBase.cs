/*
 * Hosts one view item in a grid cell on top of a control (by default a new ContentHolderWpfBase)
 * and keeps that control's include checkbox, toolbar collapse state, tooltip and theme in step
 * with the workroom. The constructor subscribes to workspace state, timeline mode, workspace mode,
 * tooltip and theme events, and Close removes the same set of handlers; until Close runs, those
 * event sources hold references to the instance. Toggling the include checkbox signals the view
 * selectors up the embedded workroom chain and then records the view id and view item id pair in
 * the workroom's IncludedViewItems. Selection, maximize and click are raised as request events
 * rather than applied here. Subclasses supply state, toolbar items, snapshots and include-button
 * enabling through the virtual members.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Utilities.Validation;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    // ReSharper disable once InconsistentNaming

    public abstract class ContentHolderBase : UIComponentBase, IContentHolder
    {
        /// <summary>
        /// Held weakly so this holder does not keep its grid alive; ContainingGrid yields null once
        /// the grid is collected.
        /// </summary>
        private WeakReference _containingGridReference;
        [NotNull] 
        protected ViewItemBase _viewItem;
        /// <summary>
        /// The same control that is passed to the base class; every UI update in this class goes
        /// through it.
        /// </summary>
        private IContentHolderControlBase _contentHolderControl;

        /// <summary>
        /// Plain backing fields for the virtual Selected and Maximized properties; setting them
        /// raises no request events.
        /// </summary>
        protected bool _selected;
        protected bool _maximized;
        /// <summary>
        /// Created in the constructor with this holder as its owner and closed in Close.
        /// </summary>
        protected ContentHolderToolbarViewModel _model;

        /// <summary>
        /// Convenience overload that supplies a fresh ContentHolderWpfBase as the control.
        /// </summary>
        protected ContentHolderBase(ViewItemBase viewItem, IWorkroom workroom)
            : this(viewItem, workroom, new ContentHolderWpfBase())
        {
        }

        /// <summary>
        /// Starts true; only code in the same assembly can change it.
        /// </summary>
        public bool IsActivated { get; internal set; } = true;

        protected ContentHolderBase([NotNull]ViewItemBase viewItem, IWorkroom workroom, IContentHolderControlBase contentHolderControl)
            : base(workroom, contentHolderControl)
        {
            // Validated before anything else, so the view item is never dereferenced as null later
            // in construction.
            viewItem.NullCheck();
            _contentHolderControl = contentHolderControl;
            _viewItem = viewItem;

            // initialize base properties
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            // Each subscription made here is matched by an unsubscription in Close; adding a new
            // one here without removing it there keeps the holder attached to the workroom.
            _workroom.TimelineState.ModeChangeEvent += TimelineSelection_ModeChangeEvent;
            _workroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            // Tooltip events exist only on workrooms that implement IContentHolderWorkroom; Close
            // repeats the same type test when it unsubscribes.
            if (_workroom is IContentHolderWorkroom cw)
            {
                cw.ContentHolderTooltip.IsVisibleChangedEvent += Workroom_IsContentHolderTooltipVisibleChangedEvent;
                cw.ContentHolderTooltip.KeyboardInputChangedEvent += Workroom_ContentHolderTooltipKeyboardInputChangedEvent;
            }

            _controllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            // The view model must be handed to the control before SetIsToolbarCollapsed pushes the
            // collapse state into that control.
            _model = new ContentHolderToolbarViewModel(_workroom,this);
            _contentHolderControl.SetContentToolbarViewModel(_model);
            // Applies the collapse state stored on the view item; in Setup state this also makes
            // it the default (see SetIsToolbarCollapsed).
            SetIsToolbarCollapsed(_viewItem.IsToolbarCollapsed);

            // Sets the checkbox's initial state from the current timeline mode before toggles from
            // the control are listened to.
            UpdateIncludeButton();
            _contentHolderControl.IncludeViewItemToggledEvent += ContentHolderBase_IncludeViewItemToggledEvent;
            _contentHolderControl.MouseOverContentChanged += ContentHolderBase_MouseOverContentChanged;
            _contentHolderControl.TooltipClicked += ContentHolderBase_TooltipClick;
        }
        
        /// <summary>
        /// A workspace mode change can alter playback or normal state, so the checkbox is
        /// re-evaluated.
        /// </summary>
        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateIncludeButton( );
        }

        /// <summary>
        /// A tooltip click is treated exactly like a click on the holder.
        /// </summary>
        private void ContentHolderBase_TooltipClick(object sender, EventArgs e)
        {
            FireClickEvent();
        }

        /// <summary>
        /// Only the tooltip and checkbox are re-themed here.
        /// </summary>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            _contentHolderControl.ThemeTooltip();
            _contentHolderControl.ThemeCheckBox();
        }

        private void Workroom_ContentHolderTooltipKeyboardInputChangedEvent(object sender, EventArgs e)
        {
            // Forwards the shared tooltip's current keyboard text to this holder's control.
            if (_workroom is IContentHolderWorkroom cw)
            {
                string newKeyboardInput = cw.ContentHolderTooltip.KeyboardInput;

                _contentHolderControl.NewKeyboardInputForContentHolderTooltip(newKeyboardInput);
            }
        }

        private void Workroom_IsContentHolderTooltipVisibleChangedEvent(object sender, EventArgs e)
        {
            // Mirrors the shared tooltip's visibility onto this holder's control.
            if (_workroom is IContentHolderWorkroom cw)
            {
                bool visible = cw.ContentHolderTooltip.IsVisible;

                _contentHolderControl.SetContentHolderTooltipVisible(visible);
            }
        }

        /// <summary>
        /// The holder only asks to be selected; whoever handles this decides and sets Selected.
        /// </summary>
        public event EventHandler SelectRequestEvent;
        protected virtual void FireSelectRequestEvent()
        {
            if (SelectRequestEvent != null)
            {
                SelectRequestEvent.Invoke(this,new EventArgs());
            }
        }

        public event EventHandler DeselectRequestEvent;
        protected virtual void FireDeselectRequestEvent()
        {
            if (DeselectRequestEvent != null)
            {
                DeselectRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Like the select request, this only asks; Maximized is set by the handler.
        /// </summary>
        public event EventHandler MaximizeRequestEvent;
        protected virtual void FireMaximizeRequestEvent()
        {
            if (MaximizeRequestEvent != null)
            {
                MaximizeRequestEvent.Invoke(this, new EventArgs());
            }
        }

        public event EventHandler RestoreRequestEvent;
        protected virtual void FireRestoreRequestEvent()
        {
            if (RestoreRequestEvent != null)
            {
                RestoreRequestEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Supports event broadcasting
        /// </summary>
        public void DoFireClickEvent()
        {
            // Lets outside code raise ClickEvent as if the user had clicked this holder.
            FireClickEvent();
        }

        public event EventHandler ClickEvent;
        protected virtual void FireClickEvent()
        {
            if (ClickEvent != null)
            {
                ClickEvent.Invoke(this,new EventArgs());
            }
        }

        public event EventHandler DoubleClickEvent;
        protected virtual void FireDoubleClickEvent()
        {
            if (DoubleClickEvent != null)
            {
                DoubleClickEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Prefers the WPF control, then the Forms control, cast to the interface; returns null
        /// when neither is set, and the cast throws if the control does not implement
        /// IContentHolderControlBase.
        /// </summary>
        public IContentHolderControlBase ContentHolderControl {
            get
            {
                if (WpfControl != null) {
                    return (IContentHolderControlBase)WpfControl;
                }

                if (FormControl != null)
                {
                    return (IContentHolderControlBase)FormControl;
                }

                return null;
            }
        }

        public virtual bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
            }
        }

        public virtual bool Maximized
        {
            get { return _maximized; }
            set { _maximized = value; }
        }

        public virtual bool Hidden
        {
            get { return _contentHolderControl.Hidden; }
            set { _contentHolderControl.Hidden = value; }
        }

        /// <summary>
        /// Default true; subclasses override to opt out.
        /// </summary>
        public virtual bool Selectable
        {
            get { return true; }
        }

        public virtual bool Maximizable
        {
            get { return true; }
        }

        public bool Included
        {
            get
            {
                // Reports false whenever the view item prevents inclusion, whatever the checkbox
                // shows.
                return !ViewItem.PreventInclusion && _contentHolderControl.Included;
            }
            set
            {
                // PreventInclusion forces false; for example, setting true on such an item gives
                // false, and if the control is already false nothing else happens.
                var newValue = ViewItem.PreventInclusion ? false : value;
                if (_contentHolderControl.Included != newValue)
                {
                    _contentHolderControl.Included = newValue;
                    // Runs only when the value actually changes, so repeated sets do not re-add or
                    // re-remove the pair.
                    UpdateIncludedViewItems();
                }
            }
        }

        public bool IsIncludeCheckBoxEnabled
        {
            get
            {
                return _contentHolderControl.IsIncludeCheckBoxEnabled;
            }
            set
            {
                _contentHolderControl.IsIncludeCheckBoxEnabled = value;
            }
        }

        /// <summary>
        /// Base holders add no extra toolbar items.
        /// </summary>
        public virtual Collection<ContentHolderToolbarItemBase> BuildContentHolderSpecificToolBarItems(IToolbarAppState toolBarAppState)
        {
            return new Collection<ContentHolderToolbarItemBase>();
        }

        public void ShowToolBar(bool show)
        {
            _contentHolderControl.ShowToolBar = show;
        }

        /// <summary>
        /// Enables the toolbar by content grid.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        internal void EnableToolBarByContentGrid(bool enable)
        {
            _contentHolderControl.ToolBarEnabledByContentGrid = enable;
        }

        /// <summary>
        /// Allows access to the View Item this Content Holder shows
        /// </summary>
        [NotNull]
        public virtual ViewItemBase ViewItem
        {
            get
            {
                return _viewItem;
            }
        }

        /// <summary>
        /// Weak Reference to the Content Grid containing this Content Holder
        /// </summary>
        public ContentGrid ContainingGrid
        {
            get
            {
                if (_containingGridReference == null)
                {
                    return null;
                }
                // Target is null once the grid has been collected, and the as-cast also returns
                // null for any non-grid target.
                return _containingGridReference.Target as ContentGrid;
            }
            internal set
            {
                if (value == null)
                {
                    _containingGridReference = null;
                }
                // A null value still ends up as a weak reference with a null target, so the getter
                // returns null.
                _containingGridReference = new WeakReference(value);
            }
        }

        /// <summary>
        /// Returns true if the mouse is currently over this Content View
        /// (contrary to Selected)
        /// </summary>
        public bool MouseOverView
        {
            get
            {
                // Reflects the mouse state held by the control, not the selection.
                return _contentHolderControl.MouseOver;
            }
            set
            {
                _contentHolderControl.MouseOver = value;
            }
        }

        /// <summary>
        /// Internationalized shortcut description. Shown as a tooltip when hovering mouse over shortcut icon.
        /// </summary>
        /// <param name="shortcutIndex"></param>
        public void SetShortcutIndex(string shortcutIndex)
        {
            _contentHolderControl.SetShortcutIndex(shortcutIndex);
        }

        /// <summary>
        /// Updates the mouse-over state on the widget
        /// </summary>
        internal void CheckMouseOverState()
        {
            // Lets the control recompute enter and leave state.
            _contentHolderControl.MouseEnterLeaveHandling();
        }

        public void ShowType(bool show)
        {
            _contentHolderControl.ShowType(show);
        }

        /// <summary>
        /// Update that determines which type of image will be shown for WPF and Windows Forms clients.
        /// </summary>
        /// <param name="imageForms"></param>
        /// <param name="imageWpf"></param>
        public void TypeImage(Image imageForms, BitmapImage imageWpf)
        {
            _contentHolderControl.TypeImage(imageForms, imageWpf);
        }

        void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateIncludeButton();
            // Entering Setup restores the default collapse state when the current one differs; the
            // include checkbox is re-evaluated first for any state change.
            if (e.WorkSpaceState == WorkSpaceState.Setup
                && _viewItem.IsToolbarCollapsed != _viewItem.DefaultIsToolbarCollapsed)
            {
                SetIsToolbarCollapsed(_viewItem.DefaultIsToolbarCollapsed);
            }
        }

        void TimelineSelection_ModeChangeEvent(object sender, TimelineSelectionModeChangeEventArgs e)
        {
            // Uses the new mode from the event instead of reading the current timeline state.
            UpdateIncludeButton(e.TimelineSelectionMode);
        }

        void ContentHolderBase_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            // This workroom's own view selector is signalled first.
            _workroom.ViewSelector.SignalIncludeViewItemToggled();

            // For an embedded workroom, each embedded ancestor is signalled in turn, then the
            // first non-embedded ancestor, if any; the null-conditional skips a chain that ends
            // without one.
            if (_workroom is IEmbeddedWorkroom)
            {
                // Notify all workrooms above this one of include status updates
                var w = _workroom.LinkedWorkroomParent;
                while (w is IEmbeddedWorkroom)
                {
                    w.ViewSelector.SignalIncludeViewItemToggled();
                    w = w.LinkedWorkroomParent;
                }

                w?.ViewSelector.SignalIncludeViewItemToggled();
            }

            // The included pair is updated only after all view selectors have been signalled.
            UpdateIncludedViewItems();
        }

        void ContentHolderBase_MouseOverContentChanged(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<bool> e)
        {
            // Re-raised with this holder as the sender instead of the control.
            if (MouseOverContentChanged != null)
                MouseOverContentChanged(this, e);
        }

        [Obsolete("This is a deprecated method. Use Init(string state) instead")]
        public virtual void Init()
        {

        }

        /// <summary>
        /// The default forwards to the parameterless Init, so subclasses that override only that
        /// one are still initialized.
        /// </summary>
        public virtual void Init(string state)
        {
            Init();
        }

        /// <summary>
        /// Unsubscribes the same handlers that the constructor added, closes the view model if one
        /// exists, and closes the control last.
        /// </summary>
        public virtual void Close()
        {
            _contentHolderControl.IncludeViewItemToggledEvent -= ContentHolderBase_IncludeViewItemToggledEvent;
            _contentHolderControl.MouseOverContentChanged -= ContentHolderBase_MouseOverContentChanged;
            _contentHolderControl.TooltipClicked -= ContentHolderBase_TooltipClick;

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _workroom.TimelineState.ModeChangeEvent -= TimelineSelection_ModeChangeEvent;
            _workroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;

            if (_workroom is IContentHolderWorkroom cw)
            {
                cw.ContentHolderTooltip.IsVisibleChangedEvent -= Workroom_IsContentHolderTooltipVisibleChangedEvent;
                cw.ContentHolderTooltip.KeyboardInputChangedEvent -= Workroom_ContentHolderTooltipKeyboardInputChangedEvent;
            }

            _controllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;

            _model?.Close();

            _contentHolderControl.Close();
        }

        public virtual void Print()
        {
        }

        public virtual string BuildState(bool includePropertiesNotPersistedBetweenSessions)
        {
            // Base holders persist no state.
            return string.Empty;
        }

        public void UpdateIncludeButton()
        {
            // Reads the current timeline mode and applies the same rules as the overload.
            UpdateIncludeButton(_workroom.TimelineState.Mode);
        }

        protected event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<bool>> MouseOverContentChanged;

        protected virtual void CreateSnapshot(string snapshotPath)
        {
        }

        internal void ActivateSnapshotCreation()
        {
            // Needs a controller manager, an application controller and a globally selected view
            // item, the last reached through the workroom's window manager.
            if (_controllerManager != null
                && _controllerManager.ApplicationController != null
                && _workroom.WindowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedViewItem != null)
            {
                var opm = _controllerManager.ApplicationController.OptionManager;
                var path = opm.GetOption(OptionId.ManualDefaultSnapshotPath) as StringOption;
                var enabled = opm.GetOption(OptionId.ManualSnapshotEnabled) as EnumOption;

                // No snapshot is taken without a configured default path.
                if (path != null)
                {
                    // A missing enabled option counts as available; for example, a null option or
                    // Available lets the snapshot go ahead, and any other value stops it.
                    if (enabled == null || (OptionAvailable)enabled.Value == OptionAvailable.Available)
                    {
                        CreateSnapshot(path.Value);
                    }
                }
            }
        }

        public virtual void ResetContentHolderFocus()
        {
            // Only a Forms control receives focus; a WPF-only holder does nothing here.
            if (FormControl != null)
            {
                FormControl.Focus();
            }
        }

        /// <summary>
        /// Trigger a DoDragDrop source for this View Item
        /// </summary>
        /// <param name="dragStartLocation"></param>
        internal void StartDragDrop(ViewItemDragStartLocation dragStartLocation)
        {
            // Passes whichever control ContentHolderControl resolves, WPF first.
            ViewItem.StartDoDragDrop(ContentHolderControl, Workroom, dragStartLocation);
        }

        /// <summary>
        /// As the ViewItem holds the property, this property is just an accessor for it (in case we want to listen for changes)
        /// </summary>
        internal void SetIsToolbarCollapsed(bool isToolbarCollapsed)
        {
            // The view item is updated first; in Setup state a differing value also becomes the
            // default and the item is marked modified, and the control is updated last.
            _viewItem.IsToolbarCollapsed = isToolbarCollapsed;

            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup
                && _viewItem.DefaultIsToolbarCollapsed != _viewItem.IsToolbarCollapsed)
            {
                _viewItem.DefaultIsToolbarCollapsed = _viewItem.IsToolbarCollapsed;
                _viewItem.NotifyModified();
            }

            _contentHolderControl.IsToolbarCollapsed = isToolbarCollapsed;
        }

        /// <summary>
        /// If your content type is in design do, stop it
        /// </summary>
        public virtual void Deactivate()
        {
        }

        /// <summary>
        /// If your content type needs to be reactivated, do so here.  The content type will have
        /// gotten a Deactivate if this is called.  Data that we missed (that was received while this
        /// was deactivated, will be BroadcastedEvents.
        /// </summary>
        public virtual void Reactivated()
        {
        }

        public bool IsIncludeButtonEnabled
        {
            // Delegates to the overridable EnableIncludeButton, which returns false in this class.
            get { return EnableIncludeButton(); }
        }

        public int ViewItemIndex
        {
            get {
                // Returns -1 when the holder is not in a grid or the grid has been collected.
                if (ContainingGrid != null && ViewItem != null)
                {
                    return ContainingGrid.GetGridPositionOfViewItem(ViewItem);
                }

                return -1;
            }
        }

        /// <summary>
        /// The camera that the content holder is currently streaming.
        /// </summary>
        public virtual Guid ActiveCameraId
        {
            get
            {
                // Guid.Empty means no camera is streaming.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Passes straight through to the control; RemoveSlideUpControl undoes it.
        /// </summary>
        protected void AddSlideUpControl(FrameworkElement frameworkElement)
        {
            _contentHolderControl.AddSlideUpControl(frameworkElement);
        }

        protected void RemoveSlideUpControl(FrameworkElement frameworkElement)
        {
            _contentHolderControl.RemoveSlideUpControl(frameworkElement);
        }

        #region private functions

        protected void UpdateIncludeButton(TimelineSelectionModeType timelineSelectionMode)
        {
            // Changes only the enabled flag, and only when inclusion is allowed, a control exists,
            // timeline selection is disabled and the workspace is in playback and in Normal state;
            // a null view item counts as preventing inclusion. In every other case the checkbox is
            // hidden. In this class EnableIncludeButton returns false, so the checkbox is
            // disabled.
            if (!(_viewItem?.PreventInclusion ?? true) && _contentHolderControl != null && timelineSelectionMode == TimelineSelectionModeType.TimelineSelectionModeDisabled && _workroom.WorkSpaceController.IsPlayback && _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal)
            {
                _contentHolderControl.IsIncludeCheckBoxEnabled = EnableIncludeButton();
                return;
            }
            _contentHolderControl.IsIncludeCheckBoxVisible = false;
        }

        /// <summary>
        /// Subclasses override this to allow including their view item.
        /// </summary>
        protected virtual bool EnableIncludeButton()
        {
            return false;
        }

        private void UpdateIncludedViewItems()
        {
            // The pair is keyed by the currently selected view, so the same view item can be
            // included in one view and not in another.
            Guid viewID = _workroom.ViewSelector.SelectedView.Id;
            if (_workroom is IContentHolderWorkroom cw)
            {
                if (Included)
                    cw.IncludedViewItems.Add(viewID, ViewItem.Id);
                else
                    cw.IncludedViewItems.Remove(viewID, ViewItem.Id);
            }
        }
        #endregion
    }
}
