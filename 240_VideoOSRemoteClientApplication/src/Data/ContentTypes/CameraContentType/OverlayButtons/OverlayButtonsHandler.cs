/*
 * Manages the action buttons a user places over one camera view item's image. It loads them from
 * an XML property on the view item, adds them to the image viewer as overlaid controls, wires up
 * their mouse and key events, and writes the whole set back as XML after every drop, change or
 * delete. Init must run before any other call: it stores the collaborators, decides whether the
 * view is read-only, subscribes to workspace, keyboard and selection events, and loads the
 * buttons, and Close undoes all of this. Edit mode (setup state, an editable view and this view
 * item selected) controls whether buttons can be selected and snapped. Outside setup a press or
 * click invokes the button's action, passing the camera, the view or the view item depending on
 * which interface the action implements. The class also answers snap-line queries from buttons
 * being dragged by comparing their edges with the viewer's edges and with the other buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.Wpf;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.resources;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons
{
    /// <summary>
    /// Serves as the snap-line controller for its own buttons. UpdateStateOfOverlayButton hands
    /// this instance to each button only while in edit mode, so snap queries and Show calls arrive
    /// only then.
    /// </summary>
    internal class OverlayButtonsHandler : ISnapLineController
    {
        [NotNull]
        private IWorkroom _workroom;
        [NotNull]
        private IApplicationController _applicationController;
        [NotNull]
        private IImageViewerControlWithOverlay _imageViewerControl;

        /// <summary>
        /// Both flags are fixed at Init and read only in AddOverlayButton to choose each button's
        /// live and setup show modes. Buttons already added keep the modes they were given.
        /// </summary>
        private bool _liveEnabled;
        private bool _setupEnabled;
        [NotNull]
        private ViewItemBase _viewItem;

        /// <summary>
        /// True when the view group containing the view item is read-only. It blocks edit mode and
        /// selection on mouse down, but it does not block action invocation outside setup.
        /// </summary>
        private bool _readOnlyView;

        /// <summary>
        /// Two snap-line overlays created once and reused. Each Show call repositions and re-adds
        /// the same control, ClearSnapLines removes them without closing them, and only Close
        /// closes them.
        /// </summary>
        private ISnapLineControl _horizontalSnapLineControl;
        private ISnapLineControl _verticalSnapLineControl;

        /// <summary>
        /// Buttons kept in the order they were added. The list index becomes each button's ZIndex,
        /// so later buttons draw above earlier ones. Selection is not stored here but read from
        /// each button's Selected flag.
        /// </summary>
        private List<OverlayButton> _overlayButtons = new List<OverlayButton>();
        /// <summary>
        /// A single context menu shared by all buttons. It is created by the first
        /// AddOverlayButton, and contextMenu_ItemClicked works out which button opened it.
        /// </summary>
        private ContextMenuStrip _contextMenu;

        /// <summary>
        /// Key of the view item property that holds the XML. It is also the root element name that
        /// SaveOverlayButtonType writes and LoadOverlayButtonType queries.
        /// </summary>
        private const string OVERLAY_BUTTONS_PROPERTY_KEY = "overlaybuttons";
        /// <summary>
        /// Size of a newly dropped button as fractions of the viewer: 20% of the width and 10% of
        /// the height. Positions and sizes given to OverlayButton use the same 0..1 units.
        /// </summary>
        private static readonly SizeF _defaultSize = new SizeF(0.2f, 0.1f);

        /// <summary>
        /// Raised on every WPF left mouse down on a button, before the handler's own processing.
        /// The empty delegate means raising it needs no null check. The Windows Forms path does not
        /// raise it.
        /// </summary>
        public event EventHandler OverlayButtonMouseDown = delegate { };

        public OverlayButtonsHandler()
        {
            _horizontalSnapLineControl = new Wpf.SnapLineControl();
            _verticalSnapLineControl = new Wpf.SnapLineControl();
        }

        // Initialization
        public void Init([NotNull] IWorkroom workroom, [NotNull] ViewItemBase viewItem, [NotNull] IImageViewerControlWithOverlay imageViewerControl,
            bool liveEnabled, bool setupEnabled)
        {
            workroom.NullCheck();
            viewItem.NullCheck();
            imageViewerControl.NullCheck();

            _workroom = workroom;
            // The application controller is reached through the workroom's window manager and
            // cached here, and Close uses the cached instance to unsubscribe.
            _applicationController = _workroom.WindowManager.ControllerManager.ApplicationController;
            _viewItem = viewItem;
            _imageViewerControl = imageViewerControl;
            _liveEnabled = liveEnabled;
            _setupEnabled = setupEnabled;

            // Read-only is decided once, here, so a later change to the group's ReadOnly flag is
            // not seen. With no configuration or no containing group, the view stays editable.
            _readOnlyView = false;
            if (_applicationController.Configuration != null)
            {
                var viewGroup = _applicationController.Configuration.ViewGroupManager.GetViewGroupContaining(_viewItem);
                if (viewGroup != null)
                {
                    if (viewGroup.ReadOnly)
                    {
                        _readOnlyView = true;
                    }
                }
            }

            // These subscriptions keep the handler reachable from the workroom and the application
            // controller, so Close must be called to remove them.
            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            _applicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownEvent;
            _workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            // Loading runs last because AddOverlayButton reads the workroom, both enable flags and
            // _readOnlyView, the last one through IsEditMode.
            LoadOverlayButtons();
        }

        public void Close()
        {
            // Always removes index 0 because RemoveOverlayButton deletes from _overlayButtons
            // itself, and a foreach over the list would fail once it is modified.
            while (_overlayButtons.Count > 0)
            {
                RemoveOverlayButton(_overlayButtons[0]);
            }

            // The snap lines are taken off the viewer with true, where ClearSnapLines passes
            // false, and are then closed further down.
            _imageViewerControl.RemoveOverlayedControls(new List<IOverlayedControl> { _horizontalSnapLineControl, _verticalSnapLineControl }, true);

            _workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            _applicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownEvent;
            _workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

            // The menu exists only if at least one button was ever added.
            if (_contextMenu != null)
            {
                _contextMenu.ItemClicked -= contextMenu_ItemClicked;
                _contextMenu.Dispose();
                _contextMenu = null;
            }

            if (_horizontalSnapLineControl != null)
            {
                _horizontalSnapLineControl.Close();
                _horizontalSnapLineControl = null;
            }

            if (_verticalSnapLineControl != null)
            {
                _verticalSnapLineControl.Close();
                _verticalSnapLineControl = null;
            }
        }

        /// <summary>
        /// Turns a drop at pixel position dropPoint into a new button centred on that point and
        /// kept inside the viewer, then saves it and selects it. Only objects that are IAction
        /// produce a button. Anything else is ignored and nothing is saved.
        /// </summary>
        public void OverlayButtonDropped(IOverlayButtonCapability droppedOverlayButton, Point dropPoint)
        {
            var iaction = droppedOverlayButton as IAction;

            var position = (PointF)dropPoint;
            // Example: on an 800 px wide viewer, a drop at X = 40 gives 40/800 − 0.1 = −0.05,
            // which is clamped to 0. A drop at X = 790 gives 0.8875, which is clamped to 1 − 0.2 =
            // 0.8, so the right edge stays at 1.
            position.X = (float)(position.X / _imageViewerControl.CurrentWidth) - _defaultSize.Width / 2;
            position.X = Math.Max(position.X, 0);
            position.X = Math.Min(position.X, 1 - _defaultSize.Width);
            // The same centring and clamping applies vertically with half the default height,
            // 0.05, which keeps Y within 0..0.9.
            position.Y = (float)(position.Y / _imageViewerControl.CurrentHeight) - _defaultSize.Height / 2;
            position.Y = Math.Max(position.Y, 0);
            position.Y = Math.Min(position.Y, 1 - _defaultSize.Height);

            OverlayButton overlayButton = null;

            if (iaction != null)
            {
                // The label defaults to the display name, but preset, output and event actions are
                // labelled with the preset, output or event type name. The stored reference is
                // always FullName, which AddOverlayButton and the mouse handlers use to look the
                // action up again.
                var name = iaction.DisplayName;

                var presetAction = iaction as PresetAction;
                var outputAction = iaction as OutputAction;
                var eventAction = iaction as EventAction;

                if (presetAction != null)
                {
                    name = presetAction.Preset.Name;
                }
                else if (outputAction != null)
                {
                    name = outputAction.Output.Name;
                }
                else if (eventAction != null)
                {
                    name = eventAction.EventType.Name;
                }

                overlayButton = new OverlayButton(position.X, position.Y, _defaultSize.Width, _defaultSize.Height, name, iaction.FullName);
            }

            if (overlayButton != null)
            {
                // The new set is persisted before any selection happens. If the view item request
                // raises SelectedViewItemChanged, that handler deselects every button, so the new
                // button is selected only after the request.
                AddOverlayButton(overlayButton);
                SaveOverlayButtons();

                _workroom.ViewSelector.RequestViewItemSelectionChange(_viewItem, false, false, true);
                SelectOverlayButton(overlayButton);
            }
        }

        /// <summary>
        /// Any change of the selected view item clears button selection and recomputes every
        /// button's state, because IsEditMode depends on this view item being the selected one.
        /// </summary>
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            SelectOverlayButton(null);
            UpdateStateOfOverlayButtons();
        }

        /// <summary>
        /// Every handler instance receives every key, but acts only when one of its own buttons is
        /// selected. Delete removes the button and saves the set; F2 starts editing the label.
        /// </summary>
        private void ApplicationController_KeyDownEvent(object sender, KeyEventArgs e)
        {
            var overlayButton = GetSelectedOverlayButton();
            if (overlayButton != null)
            {
                // Only handle keys if not in text edit mode
                if (!overlayButton.TextEditInProgress)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Delete:
                            RemoveOverlayButton(overlayButton);
                            SaveOverlayButtons();
                            break;

                        case Keys.F2:
                            overlayButton.StartTextEdit();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Entering or leaving setup changes edit mode and whether buttons react to the mouse, so
        /// every button is refreshed before selection is cleared.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateStateOfOverlayButtons();

            // When switching mode always deselect all overlay buttons
            SelectOverlayButton(null);
        }

        /// <summary>
        /// Any Changed event causes a full rewrite of the XML for all buttons, not just this
        /// button's entry.
        /// </summary>
        private void overlayButton_Changed(object sender, EventArgs e)
        {
            // An overlay button has moved or changed size or text, save all
            SaveOverlayButtons();
        }


        // WPF user control events
        private void WpfControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// The release half of a double action always runs. A single action fires only if the
        /// pointer is still over the control, so a press that was dragged off the button fires no
        /// single action.
        /// </summary>
        private void WpfControl_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            HandleLeftMouseUp(sender);
            if (((FrameworkElement)sender).IsMouseOver) // Determine if this is a click and not a drag operation
            {
                HandleLeftMouseClick(sender);
            }
        }

        /// <summary>
        /// The event is raised first; then the press either selects the button or starts a double
        /// action.
        /// </summary>
        private void WpfControl_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OverlayButtonMouseDown(this, EventArgs.Empty);
            HandleLeftMouseDown(sender);
            // Marking the event handled stops the routed event for second and later clicks, while
            // the first click still propagates.
            if (e.ClickCount > 1) // If edit field is clicked more than once, prevent adorner from going in edit mode
            {
                e.Handled = true;
            }
        }

        // Windows Forms user control events
        private void overlayButtonFormControl_MouseDown(object sender, MouseEventArgs e)
        {
            // The Windows Forms events report every mouse button, so this path filters for the
            // left button itself. The WPF events used above are left-button events already.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            HandleLeftMouseDown(sender);
        }

        private void overlayButtonFormControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            HandleLeftMouseUp(sender);
        }

        /// <summary>
        /// Windows Forms supplies its own click event, so this path does not use the IsMouseOver
        /// test of the WPF up handler.
        /// </summary>
        private void overlayButtonFormControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            HandleLeftMouseClick(sender);
        }

        /// <summary>
        /// Forwards keys from a focused Windows Forms button into the application-wide keyboard
        /// events. These route back to ApplicationController_KeyDownEvent in every handler, which
        /// is how Delete and F2 reach a button that holds focus.
        /// </summary>
        private void FormControl_KeyDown(object sender, KeyEventArgs e)
        {
            _applicationController.KeyboardEvents.SignalKeyDown(e);
        }

        /// <summary>
        /// Finds the button that opened the shared menu. A Windows Forms button matches the menu's
        /// SourceControl, and a WPF button matches the menu's Tag, so whoever shows the menu for a
        /// WPF button must set Tag to that control. Items are told apart by their localized text,
        /// so the two Strings entries must differ.
        /// </summary>
        private void contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            OverlayButton overlayButtonToHandle = null;
            foreach (var overlayButton in _overlayButtons)
            {
                if (overlayButton.WindowsFormsControl != null && overlayButton.WindowsFormsControl == ((ContextMenuStrip)sender).SourceControl)
                {
                    overlayButtonToHandle = overlayButton;
                    break;
                }
                if (overlayButton.WpfControl != null && overlayButton.WpfControl == ((ContextMenuStrip)sender).Tag)
                {
                    overlayButtonToHandle = overlayButton;
                    break;
                }
            }

            if (overlayButtonToHandle != null)
            {
                if (e.ClickedItem.Text == Strings.OverlayButtonContextMenuItemEdit)
                {
                    overlayButtonToHandle.StartTextEdit();
                }
                else if (e.ClickedItem.Text == Strings.OverlayButtonContextMenuItemDelete)
                {
                    RemoveOverlayButton(overlayButtonToHandle);
                    SaveOverlayButtons();
                }
            }
        }

        // Persist UI settings
        private void LoadOverlayButtons()
        {
            LoadOverlayButtonType(OVERLAY_BUTTONS_PROPERTY_KEY);
        }

        /// <summary>
        /// A missing or empty property means no buttons. XML that fails to parse is dropped
        /// silently and nothing loads. A single bad overlaybutton element is skipped while the
        /// others still load. Each button goes through AddOverlayButton, which recomputes Disabled,
        /// the show modes and the event wiring.
        /// </summary>
        private void LoadOverlayButtonType(string propertyKey)
        {
            string overlayButtonsXmlString = _viewItem.GetProperty(propertyKey);
            if (!string.IsNullOrEmpty(overlayButtonsXmlString))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(overlayButtonsXmlString);
                }
                catch
                {
                    return;
                }

                // Only overlaybutton elements directly under a root named overlaybuttons are read,
                // which matches what SaveOverlayButtonType writes.
                XmlNodeList overlayButtons = doc.SelectNodes("/overlaybuttons/overlaybutton");

                foreach (XmlNode overlayButtonNode in overlayButtons)
                {
                    try
                    {
                        OverlayButton overlayButton = new OverlayButton(overlayButtonNode);
                        AddOverlayButton(overlayButton);
                    }
                    catch
                    {
                        /* ignore */
                    }
                }
            }
        }

        private void SaveOverlayButtons()
        {
            // An empty set is stored as an empty string rather than an empty root element, and
            // LoadOverlayButtonType treats that as no buttons.
            if (_overlayButtons.Count == 0)
            {
                _viewItem.SetProperty(OVERLAY_BUTTONS_PROPERTY_KEY, "");
            }
            else
            {
                SaveOverlayButtonType(OVERLAY_BUTTONS_PROPERTY_KEY);
            }

            // The view item is marked modified on every save, including the empty case.
            _viewItem.NotifyModified();
        }

        /// <summary>
        /// Writes the XML through an XmlTextWriter into memory, reloads it into an XmlDocument and
        /// stores its OuterXml. Each button writes its own element inside the root. The Flush and
        /// the rewind to position 0 are needed, or doc.Load would miss buffered output or start
        /// reading at the end of the stream.
        /// </summary>
        private void SaveOverlayButtonType(string propertyKey)
        {
            XmlDocument doc = new XmlDocument();
            using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
            {
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);
                // Passing true writes standalone="yes" into the XML declaration.
                xmlTextWriter.WriteStartDocument(true);
                xmlTextWriter.WriteStartElement(OVERLAY_BUTTONS_PROPERTY_KEY);
                foreach (var overlayButton in _overlayButtons)
                {
                    overlayButton.Serialize(xmlTextWriter);
                }
                xmlTextWriter.WriteEndElement();
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Flush();
                memStream.Position = 0;
                doc.Load(memStream);
                xmlTextWriter.Close();
            }

            _viewItem.SetProperty(propertyKey, doc.OuterXml);
        }

        // Overlay button management
        private void AddOverlayButton(OverlayButton overlayButton)
        {
            // Decides Disabled from the current action every time a button is added. The button is
            // disabled for an unknown action, an unlicensed plug-in, an output the user may not
            // activate, a preset on a camera without preset control rights, or outgoing audio
            // outside a main window manager.
            var action = ActionsManager.GetAction(overlayButton.ActionFullName);

            // Reset first, so a Disabled value set before this call does not carry over.
            overlayButton.Disabled = false;

            if (action == null || !action.PluginLicenseOk)
            {
                overlayButton.Disabled = true;
            }
            else if (action is OutputAction
                     && (((OutputAction)action).Output).OutputAccess.Activate == false)
            {
                overlayButton.Disabled = true;
            }
            else if (action is PresetAction
                     && (((PresetAction)action).Camera.CameraAccess.PtzSecurity.PresetControl) == false)
            {
                overlayButton.Disabled = true;
            }
            else if (action is AudioOutgoingTransmitAction && !(_workroom.WindowManager.GetRootWindowManager is IMainWindowManager))
            {
                overlayButton.Disabled = true;
            }

            // Set show modes
            if (_liveEnabled && overlayButton.Disabled == false)
            {
                // Live visibility needs both the live flag and an enabled button. Browse modes are
                // always hidden. Setup shows the button whenever setup is enabled, even if it is
                // disabled, so it can still be edited or deleted.
                overlayButton.LiveShowMode = ShowMode.VisibleOnMouseOverImageViewer;
            }
            else
            {
                overlayButton.LiveShowMode = ShowMode.NeverVisible;
            }
            overlayButton.SyncBrowseShowMode = ShowMode.NeverVisible;
            overlayButton.AsyncBrowseShowMode = ShowMode.NeverVisible;
            if (_setupEnabled)
            {
                overlayButton.SetupShowMode = ShowMode.AlwaysVisible;
            }
            else
            {
                overlayButton.SetupShowMode = ShowMode.NeverVisible;
            }

            // State is set before the button joins the list and the viewer, so it appears with the
            // right edit mode and snap controller from the start.
            UpdateStateOfOverlayButton(overlayButton);

            if (_contextMenu == null)
            {
                _contextMenu = new ContextMenuStrip();
                _contextMenu.ItemClicked += contextMenu_ItemClicked;
                _contextMenu.Items.Add(Strings.OverlayButtonContextMenuItemEdit);
                _contextMenu.Items.Add(Strings.OverlayButtonContextMenuItemDelete);
            }
            // Every button gets the same menu instance.
            overlayButton.EditModeContextMenu = _contextMenu;

            // Appended last, so the ZIndex renumbering below places it above all existing buttons.
            _overlayButtons.Add(overlayButton);

            UpdateOverlayButtonsZIndex();

            // Only this button is passed to the viewer; existing buttons were passed by earlier
            // calls.
            _imageViewerControl.SetOverlayedControls(new List<IOverlayedControl> { overlayButton });

            // Handlers are attached after the button is in the list because each handler finds its
            // button through _overlayButtons. RemoveOverlayButton must detach exactly these
            // handlers.
            overlayButton.Changed += overlayButton_Changed;

            if (overlayButton.WindowsFormsControl != null)
            {
                overlayButton.WindowsFormsControl.MouseClick += overlayButtonFormControl_MouseClick;
                overlayButton.WindowsFormsControl.MouseDown += overlayButtonFormControl_MouseDown;
                overlayButton.WindowsFormsControl.MouseUp += overlayButtonFormControl_MouseUp;
                overlayButton.WindowsFormsControl.KeyDown += FormControl_KeyDown;
            }
            if (overlayButton.WpfControl != null)
            {
                overlayButton.WpfControl.MouseLeftButtonDown += WpfControl_MouseLeftButtonDown;
                overlayButton.WpfControl.MouseLeftButtonUp += WpfControl_MouseLeftButtonUp;
                overlayButton.WpfControl.KeyDown += WpfControl_KeyDown;
            }
        }

        /// <summary>
        /// Detaches every handler that AddOverlayButton attached, clears the snap controller,
        /// closes the button, and drops it from the list and the viewer. It neither saves nor
        /// renumbers ZIndex: callers save, and the remaining indices stay as they are until the
        /// next add.
        /// </summary>
        private void RemoveOverlayButton(OverlayButton overlayButton)
        {
            overlayButton.Changed -= overlayButton_Changed;

            if (overlayButton.WindowsFormsControl != null)
            {
                overlayButton.WindowsFormsControl.MouseClick -= overlayButtonFormControl_MouseClick;
                overlayButton.WindowsFormsControl.MouseDown -= overlayButtonFormControl_MouseDown;
                overlayButton.WindowsFormsControl.MouseUp -= overlayButtonFormControl_MouseUp;
                overlayButton.WindowsFormsControl.KeyDown -= FormControl_KeyDown;
            }
            if (overlayButton.WpfControl != null)
            {
                overlayButton.WpfControl.MouseLeftButtonDown -= WpfControl_MouseLeftButtonDown;
                overlayButton.WpfControl.MouseLeftButtonUp -= WpfControl_MouseLeftButtonUp;
                overlayButton.WpfControl.KeyDown -= WpfControl_KeyDown;
            }

            // Cleared before Close so the button no longer calls this handler for snap lines.
            overlayButton.SnapLineController = null;

            overlayButton.Close();
            _overlayButtons.Remove(overlayButton);

            _imageViewerControl.RemoveOverlayedControls(new List<IOverlayedControl> { overlayButton }, false);
            overlayButton = null;
        }

        /// <summary>
        /// Z order follows list order, with index 0 at the bottom.
        /// </summary>
        private void UpdateOverlayButtonsZIndex()
        {
            for (int i = 0; i < _overlayButtons.Count; i++)
            {
                _overlayButtons[i].ZIndex = i;
            }
        }

        private void UpdateStateOfOverlayButtons()
        {
            foreach (var overlayButton in _overlayButtons)
            {
                UpdateStateOfOverlayButton(overlayButton);
            }
        }

        /// <summary>
        /// Edit mode turns on selection and snap lines, while mouse reaction is the live-side
        /// counterpart. A button can have neither, for example in setup when this view item is not
        /// selected.
        /// </summary>
        private void UpdateStateOfOverlayButton(OverlayButton overlayButton)
        {
            bool editMode = IsEditMode();

            overlayButton.EditMode = editMode;
            overlayButton.ReactOnMouse = ShouldButtonReactOnMouse(overlayButton);
            overlayButton.SnapLineController = editMode ? this : null; // Turn on snap lines in edit mode
        }

        /// <summary>
        /// All three conditions must hold. Example: in setup with another view item selected, this
        /// handler's buttons are not editable even though the view is editable.
        /// </summary>
        private bool IsEditMode()
        {
            if (_readOnlyView)
            {
                return false;
            }

            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
            {
                return false;
            }

            if (_workroom.ViewSelector.SelectedViewItem != _viewItem)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A button reacts only when it is enabled and the workspace is not in setup. A read-only
        /// view still reacts, because only IsEditMode checks _readOnlyView.
        /// </summary>
        private bool ShouldButtonReactOnMouse(OverlayButton overlayButton)
        {
            if (overlayButton.Disabled)
            {
                return false;
            }

            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Selection is single: the previous button is deselected unless it is the same one, and
        /// passing null only clears. GetSelectedOverlayButton returns the first selected button, so
        /// at most one should be selected at a time.
        /// </summary>
        private void SelectOverlayButton(OverlayButton overlayButton)
        {
            var oldSelectedOverlayButton = GetSelectedOverlayButton();
            if (oldSelectedOverlayButton != null && oldSelectedOverlayButton != overlayButton)
            {
                oldSelectedOverlayButton.Selected = false;
            }
            if (overlayButton != null)
            {
                overlayButton.Selected = true;
            }
        }

        private OverlayButton GetSelectedOverlayButton()
        {
            foreach (var overlayButton in _overlayButtons)
            {
                if (overlayButton.Selected)
                {
                    return overlayButton;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a sender from either UI toolkit back to its button by reference. It returns null if
        /// the control belongs to none of this handler's buttons.
        /// </summary>
        private OverlayButton GetOverlayButtonWithControl(object uiControl)
        {
            foreach (var overlayButton in _overlayButtons)
            {
                if (overlayButton.WindowsFormsControl == uiControl || overlayButton.WpfControl == uiControl)
                {
                    return overlayButton;
                }
            }
            return null;
        }

        /// <summary>
        /// In setup on an editable view, a press selects the button. Otherwise a double action
        /// starts here, and its release half runs in HandleLeftMouseUp. A read-only view in setup
        /// fails the inner state test, so the press does nothing.
        /// </summary>
        private void HandleLeftMouseDown(object source)
        {
            var overlayButtonSender = GetOverlayButtonWithControl(source);
            if (overlayButtonSender != null)
            {
                if (!_readOnlyView &&
                    _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                {
                    SelectOverlayButton(overlayButtonSender);
                }
                else
                {
                    // The invoke argument is chosen by interface in a fixed order: the viewer's
                    // camera device id, the selected view, this view item, or no argument. The up
                    // and click handlers use the same order, so an action implementing several
                    // interfaces gets the same argument each time.
                    var action = ActionsManager.GetAction(overlayButtonSender.ActionFullName);
                    if (action is IDoubleAction && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                    {
                        // double actions
                        if (action is ICameraButtonAction)
                        {
                            ActionsManager.Invoke(action, _imageViewerControl.CameraDevice.DeviceId);
                        }
                        else if (action is IViewButtonAction)
                        {
                            ActionsManager.Invoke(action, _workroom.ViewSelector.SelectedView);
                        }
                        else if (action is IViewItemButtonAction)
                        {
                            ActionsManager.Invoke(action, _viewItem);
                        }
                        else
                        {
                            ActionsManager.Invoke(action);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Invoke2 is the release counterpart of the Invoke made on mouse down. Like the down path,
        /// it runs only outside setup and only for IDoubleAction.
        /// </summary>
        private void HandleLeftMouseUp(object source)
        {
            var overlayButton = GetOverlayButtonWithControl(source);
            if (overlayButton != null)
            {
                var action = ActionsManager.GetAction(overlayButton.ActionFullName);
                if (action is IDoubleAction && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    // double actions
                    if (action is ICameraButtonAction)
                    {
                        ActionsManager.Invoke2((IDoubleAction)action, _imageViewerControl.CameraDevice.DeviceId);
                    }
                    else if (action is IViewButtonAction)
                    {
                        ActionsManager.Invoke2((IDoubleAction)action, _workroom.ViewSelector.SelectedView);
                    }
                    else if (action is IViewItemButtonAction)
                    {
                        ActionsManager.Invoke2((IDoubleAction)action, _viewItem);
                    }
                    else
                    {
                        ActionsManager.Invoke2((IDoubleAction)action);
                    }
                }
            }
        }

        /// <summary>
        /// Single actions run on click only, because double actions already ran on press and
        /// release. A name that no longer resolves to an action does nothing.
        /// </summary>
        private void HandleLeftMouseClick(object source)
        {
            var overlayButton = GetOverlayButtonWithControl(source);
            if (overlayButton != null)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    var action = ActionsManager.GetAction(overlayButton.ActionFullName);
                    if (action != null && !(action is IDoubleAction))
                    {
                        if (action is ICameraButtonAction)
                        {
                            ActionsManager.Invoke(action, _imageViewerControl.CameraDevice.DeviceId);
                        }
                        else if (action is IViewButtonAction)
                        {
                            ActionsManager.Invoke(action, _workroom.ViewSelector.SelectedView);
                        }
                        else if (action is IViewItemButtonAction)
                        {
                            ActionsManager.Invoke(action, _viewItem);
                        }
                        else
                        {
                            ActionsManager.Invoke(action);
                        }
                    }
                }
            }
        }

        // ISnapLineController
        public int GetHorizontalSnapLine(int yPosition, object excludeUserControl)
        {
            int snapPosition = -1;

            snapPosition = calculateSnapPosition(snapPosition, yPosition, 5);
            snapPosition = calculateSnapPosition(snapPosition, yPosition, (int)_imageViewerControl.CurrentHeight - 5);

            // excludeUserControl is the button being dragged, so it never snaps to its own edges.
            // A button with a Windows Forms control is measured by Location and Height and is
            // never also measured as WPF; a WPF button is measured by Canvas.Top and Height.
            foreach (var overlayButton in _overlayButtons)
            {
                if (overlayButton.WindowsFormsControl != null)
                {
                    if (overlayButton.WindowsFormsControl != excludeUserControl)
                    {
                        snapPosition = calculateSnapPosition(snapPosition, yPosition, overlayButton.WindowsFormsControl.Location.Y);
                        snapPosition = calculateSnapPosition(snapPosition, yPosition, overlayButton.WindowsFormsControl.Location.Y + overlayButton.WindowsFormsControl.Height);
                    }
                }
                else if (overlayButton.WpfControl != null)
                {
                    if (overlayButton.WpfControl != excludeUserControl)
                    {
                        snapPosition = calculateSnapPosition(snapPosition, yPosition, (int)Canvas.GetTop(overlayButton.WpfControl));
                        snapPosition = calculateSnapPosition(snapPosition, yPosition, (int)Canvas.GetTop(overlayButton.WpfControl) + (int)overlayButton.WpfControl.Height);
                    }
                }
            }

            return snapPosition;
        }

        /// <summary>
        /// Same search as GetHorizontalSnapLine along x, using left and right edges and the
        /// viewer's current width.
        /// </summary>
        public int GetVerticalSnapLine(int xPosition, object excludeUserControl)
        {
            int snapPosition = -1;

            snapPosition = calculateSnapPosition(snapPosition, xPosition, 5);
            snapPosition = calculateSnapPosition(snapPosition, xPosition, (int)_imageViewerControl.CurrentWidth - 5);

            foreach (var overlayButton in _overlayButtons)
            {
                if (overlayButton.WindowsFormsControl != null)
                {
                    if (overlayButton.WindowsFormsControl != excludeUserControl)
                    {
                        snapPosition = calculateSnapPosition(snapPosition, xPosition, overlayButton.WindowsFormsControl.Location.X);
                        snapPosition = calculateSnapPosition(snapPosition, xPosition, overlayButton.WindowsFormsControl.Location.X + overlayButton.WindowsFormsControl.Width);
                    }
                }
                else if (overlayButton.WpfControl != null)
                {
                    if (overlayButton.WpfControl != excludeUserControl)
                    {
                        snapPosition = calculateSnapPosition(snapPosition, xPosition, (int)Canvas.GetLeft(overlayButton.WpfControl));
                        snapPosition = calculateSnapPosition(snapPosition, xPosition, (int)Canvas.GetLeft(overlayButton.WpfControl) + (int)overlayButton.WpfControl.Width);
                    }
                }
            }

            return snapPosition;
        }

        public void ShowHorizontalSnapLine(int yPosition)
        {
			_horizontalSnapLineControl.SnapLinePosition = new Point(0, yPosition);
			_horizontalSnapLineControl.SnapLineSize = new Size((int)_imageViewerControl.CurrentWidth, 1);

            _imageViewerControl.SetOverlayedControls(new List<IOverlayedControl> { _horizontalSnapLineControl });
        }

        public void ShowVerticalSnapLine(int xPosition)
        {
			_verticalSnapLineControl.SnapLinePosition = new Point(xPosition, 0);
			_verticalSnapLineControl.SnapLineSize = new Size(1, (int)_imageViewerControl.CurrentHeight);

            _imageViewerControl.SetOverlayedControls(new List<IOverlayedControl> { _verticalSnapLineControl });
        }

        /// <summary>
        /// Removes both lines from the viewer without closing them, so later Show calls can reuse
        /// them.
        /// </summary>
        public void ClearSnapLines()
        {
            _imageViewerControl.RemoveOverlayedControls(new List<IOverlayedControl> { _horizontalSnapLineControl, _verticalSnapLineControl }, false);
        }

        /// <summary>
        /// Keeps the current snap unless the candidate is within 10 px and either nothing has
        /// snapped yet (current is negative) or the candidate is strictly closer. Ties keep the
        /// earlier value. Example: with reference 100 and current 95, a candidate at 105 is also 5
        /// px away, so 95 is kept.
        /// </summary>
        private int calculateSnapPosition(int currentSnapPosition, int referencePosition, int candidatePosition)
        {
            int distanceToCandidate = Math.Abs(referencePosition - candidatePosition);
            int distanceToCurrent = Math.Abs(referencePosition - currentSnapPosition);

            if (distanceToCandidate <= 10) // If candidate is within 10 pixels, return it unless current is already closer
            {
                if (currentSnapPosition < 0 || distanceToCurrent > distanceToCandidate)
                {
                    return candidatePosition;
                }
            }

            return currentSnapPosition;
        }
    }
}
