/*
 * Lays out a row of action controls and moves the ones that don't fit into an overflow menu
 * button. Setting Actions or loading the presenter runs UpdateChildren. It wraps each action with
 * OverflowOrder above zero in a holder control that matches its action type, subscribes to the
 * holder's events and adds it collapsed to Children. Actions with OverflowOrder zero or less get
 * no holder and appear only in the overflow menu. Measuring reports the width the visible inline
 * actions would need. UpdateChildPositions, reached through Refresh with the parent's ActualWidth,
 * moves actions into the overflow in OverflowOrder until the rest fit, then shows and places each
 * element. Size, Loaded and IsVisible changes all lead to Refresh, and IsOpen tracks whether the
 * overflow menu or any group holder is open.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.Platform.UI.Controls.InfoControls.Internal;
using VideoOS.Platform.UI.Converters;
using VideoOS.Platform.UI.Extensions;
using VideoOS.Platform.UI.Resources;

namespace VideoOS.Platform.UI.Controls.ActionLists.Internal
{
    internal partial class ActionsPresenter
    {
        /// <summary>
        /// Picks the holder size, the overflow button class and the row height: ExtraSmall and
        /// Small give a 24-unit row, Medium a 32-unit row.
        /// </summary>
        internal enum ControlSizes
        {
            ExtraSmall,
            Small,
            Medium
        }

        /// <summary>
        /// Pairs an action with the holder element made for it and with its position in Actions
        /// when that holder was made; Index is not updated for actions that stay across later
        /// UpdateChildren calls.
        /// </summary>
        private class VideoOSActionInfo
        {
            public VideoOSActionInfo(int index, VideoOSActionBase action, FrameworkElement frameworkElement)
            {
                Index = index;
                Action = action;
                FrameworkElement = frameworkElement;
            }

            public int Index { get; }
            public VideoOSActionBase Action { get; }
            public FrameworkElement FrameworkElement { get; }
        }

        /// <summary>
        /// Read only when holders and the overflow button are created; it has no change callback,
        /// so a later change does not reach holders or an overflow button that already exist.
        /// </summary>
        public ControlSizes ControlSize { get; set; }

        /// <summary>
        /// Multi-value converter that yields null when the text and tooltip strings are equal and
        /// the tooltip otherwise, so a tooltip that only repeats the text is dropped.
        /// </summary>
        public static IMultiValueConverter ActionTooltipConverter { get; } =
            new LambdaConverter2<string, string>((string text, string tooltip) => Equals(text, tooltip) ? null : tooltip, nameof(ActionTooltipConverter));

        /// <summary>
        /// Changes go through CollectionHelperBase.CollectionChangedCallback; the constructor ties
        /// this property to ActionsCollectionChanged, which rebuilds the holders.
        /// </summary>
        public static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(nameof(Actions),
            typeof(ICollection<VideoOSActionBase>), typeof(ActionsPresenter), new PropertyMetadata(null, CollectionHelperBase.CollectionChangedCallback));

        public ICollection<VideoOSActionBase> Actions
        {
            get => (ICollection<VideoOSActionBase>)GetValue(ActionsProperty);
            set => SetValue(ActionsProperty, value);
        }

        /// <summary>
        /// Gap between neighboring inline elements and before the overflow button; a change
        /// re-measures and repositions through Refresh.
        /// </summary>
        public static readonly DependencyProperty SpacingProperty = DependencyProperty.Register(nameof(Spacing),
            typeof(double), typeof(ActionsPresenter), new PropertyMetadata(2.0, (o, args) => ((ActionsPresenter)o).Refresh()));

        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        /// <summary>
        /// Applies to the whole row: Left starts at x 0, while Right and Center shift the start by
        /// all or half of the leftover width in UpdateChildPositions.
        /// </summary>
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = DependencyProperty.Register(nameof(HorizontalContentAlignment),
            typeof(HorizontalAlignment), typeof(ActionsPresenter), new PropertyMetadata(HorizontalAlignment.Left, (o, args) => ((ActionsPresenter)o).Refresh()));

        public HorizontalAlignment HorizontalContentAlignment
        {
            get => (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        public bool __isOpen;

        public event EventHandler IsOpenChanged;

        /// <summary>
        /// True while the overflow menu or any group holder is open, as computed by
        /// UpdateIsOpenProperty; IsOpenChanged fires only when the value actually flips.
        /// </summary>
        public bool IsOpen
        {
            get => __isOpen;
            set
            {
                if (__isOpen != value)
                {
                    __isOpen = value;
                    IsOpenChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        // We also keep a list of the VideoOSActionBase here, because we want to be able to iterate over them, even if the element below (e.g. the Button) has been removed because the VideoOSActionBase was made invisible.
        private readonly Dictionary<VideoOSActionBase, VideoOSActionInfo> _actionsNotAlwaysInOverflow = new Dictionary<VideoOSActionBase, VideoOSActionInfo>();

        // Make us able fetch things quickly in the right order for when we need to stick something in the overflow-menu
        private readonly List<VideoOSActionBase> _actionsNotAlwaysInOverflowOrderedByOverflowOrder = new List<VideoOSActionBase>();

        // Actions with a negative (or zero) OverflowOrder are always in the overflow menu (meaning they are never inline with other actions)
        private readonly HashSet<VideoOSActionBase> _actionsAlwaysInOverflow = new HashSet<VideoOSActionBase>();

        /// <summary>
        /// Created once in the Loaded handler and then kept in Children; while it is null,
        /// IsFullyLoaded is false, so measuring falls back to the base and positioning stops.
        /// </summary>
        private VideoOSMenuButtonBase _overflowMenuControl;

        public ActionsPresenter()
        {
            // Passes ActionsCollectionChanged to CollectionHelper as the handler for
            // ActionsProperty; no holders are built here because UpdateChildren does nothing until
            // the presenter is loaded.
            CollectionHelper<VideoOSActionBase>.Initialize(this, ActionsProperty, ActionsCollectionChanged);
            InitializeComponent();
        }


        /// <summary>
        /// Returns the overflow button when the action currently sits in its menu, otherwise the
        /// child whose DataContext is the action, otherwise null; holders get their action as
        /// DataContext in UpdateChildren.
        /// </summary>
        public FrameworkElement GetFrameworkElementForAction(VideoOSActionBase action)
        {
            if (_overflowMenuControl != null && _overflowMenuControl.Actions != null && _overflowMenuControl.Actions.Contains(action))
            {
                return _overflowMenuControl;
            }

            foreach (FrameworkElement element in Children)
            {
                if (element.DataContext == action)
                {
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the clickable part of the visible child under the mouse: a holder's
        /// ActionableElement, or for the overflow button the Button found among its descendants;
        /// null if no child qualifies.
        /// </summary>
        public FrameworkElement GetActionFrameworkElementUnderMouseCursor()
        {
            foreach (FrameworkElement element in Children)
            {
                if (element.IsVisible && element.IsMouseOver)
                {
                    // holder-control
                    IActionControlHolder actionControlHolder = element as IActionControlHolder;
                    if (actionControlHolder != null)
                    {
                        return actionControlHolder.ActionableElement;
                    }

                    // overflow-menu-button
                    VideoOSMenuButtonBase overflowMenuButton = element as VideoOSMenuButtonBase;
                    if (overflowMenuButton != null)
                    {
                        return overflowMenuButton.FindDescendant<Button>();
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Any change to the Actions collection resyncs the whole holder set rather than patching
        /// single entries.
        /// </summary>
        private void ActionsCollectionChanged(CollectionChangedInfo<VideoOSActionBase> collectionChangedInfo)
        {
            UpdateChildren();
        }

        /// <summary>
        /// Always invalidates the measure; when everything is loaded, it also recomputes overflow
        /// and positions, using the visual parent's ActualWidth as the available width. If the
        /// parent is not a FrameworkElement, only the measure pass runs.
        /// </summary>
        private void Refresh()
        {
            InvalidateMeasure();
            if (IsFullyLoaded())
            {
                FrameworkElement parent = VisualParent as FrameworkElement;
                if (parent != null)
                {
                    UpdateChildPositions(parent.ActualWidth);
                }
            }
        }

        /// <summary>
        /// Reports the width the trimmed visible inline actions need, with Spacing between them,
        /// plus the overflow button only when an always-in-overflow action is visible; actions
        /// moved out for lack of room are not subtracted here. Elements are measured with infinite
        /// width so they report their natural width. Example: visible widths 30 and 40, Spacing 2
        /// and a 24-wide button give 30+2+40+2+24 = 98. A zero width yields zero height, so an
        /// empty list takes no space.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            // Until the overflow button exists and every holder has loaded, the base measure is
            // used.
            if (!IsFullyLoaded())
            {
                return base.MeasureOverride(constraint);
            }

            double desiredWidth = 0;
            Size size = new Size(double.PositiveInfinity, constraint.Height);

            // measure OverflowMenu
            _overflowMenuControl.Measure(size);

            // measure Actions, and calculate their width
            Dictionary<VideoOSActionBase, VideoOSActionInfo> actionsNotInOverflow = TrimActionsNotInOverflow();
            if (actionsNotInOverflow.Any())
            {
                foreach (KeyValuePair<VideoOSActionBase, VideoOSActionInfo> keyValuePair in actionsNotInOverflow)
                {
                    // only visible Actions
                    if (keyValuePair.Key.IsVisible)
                    {
                        // measure the element for the Action
                        keyValuePair.Value.FrameworkElement.Measure(size);

                        // Spacing goes only between elements, so the first visible one adds none.
                        if (desiredWidth > 0)
                        {
                            desiredWidth += Spacing;
                        }

                        // add the element width
                        desiredWidth += keyValuePair.Value.FrameworkElement.DesiredSize.Width;
                    }
                }
            }

            // if we need the OverflowMenu, add its width to the DesiredWidth
            if (_actionsAlwaysInOverflow.Any(a => a.IsVisible))
            {
                // The gap before the button is added only if some inline action is visible; this
                // check uses the untrimmed holder set.
                if (_actionsNotAlwaysInOverflow.Any(a => a.Key.IsVisible))
                {
                    desiredWidth += Spacing;
                }

                desiredWidth += _overflowMenuControl.DesiredSize.Width;
            }

            return new Size(desiredWidth, desiredWidth > 0 ? GetActionListHeight() : 0);
        }

        /// <summary>
        /// Resyncs the holder elements with Actions. Holders for actions that left the list, or
        /// that now belong only in the overflow, are detached and removed. Holders are created for
        /// new inline actions, existing holders are reused, and the overflow order list is
        /// recomputed. It does nothing until the presenter is loaded; the Loaded handler calls it
        /// again.
        /// </summary>
        private void UpdateChildren()
        {
            if (!IsLoaded)
            {
                return;
            }

            // clear this set for fresh use
            _actionsAlwaysInOverflow.Clear();

            // make a dictionary that lets us know what the Index of the item in Actions is
            Dictionary<VideoOSActionBase, int> actions = new Dictionary<VideoOSActionBase, int>();
            if (Actions != null)
            {
                foreach (VideoOSActionBase action in Actions)
                {
                    // The value is the count before adding, which is the action's position in
                    // Actions; Dictionary.Add throws if the same action instance appears twice in
                    // Actions.
                    actions.Add(action, actions.Count);

                    // put the action in _actionsAlwaysInOverflow if we should always display it there
                    if (action.OverflowOrder <= 0)
                    {
                        _actionsAlwaysInOverflow.Add(action);
                    }
                }
            }

            // 1. remove old
            foreach (VideoOSActionBase oldAction in _actionsNotAlwaysInOverflow.Keys.ToList())
            {
                // stop listening on the properties
                oldAction.PropertyChanged -= Action_PropertyChanged;

                // PropertyChanged was detached above for every old action, and those still present
                // are attached again in the add loop. A holder is dropped when its action left
                // Actions or its OverflowOrder is now zero or below.
                if (!actions.ContainsKey(oldAction) || _actionsAlwaysInOverflow.Contains(oldAction))
                {
                    FrameworkElement frameworkElement = _actionsNotAlwaysInOverflow[oldAction].FrameworkElement;

                    // stop listening on the framework-element
                    frameworkElement.SizeChanged -= ActionControl_SizeChanged;
                    frameworkElement.Loaded -= ActionFrameworkElement_Loaded;

                    // remove the framework-element
                    _actionsNotAlwaysInOverflow.Remove(oldAction);
                    ActionGroupControlHolder actionGroupControlHolder = frameworkElement as ActionGroupControlHolder;
                    if (actionGroupControlHolder != null)
                    {
                        actionGroupControlHolder.IsOpenChanged -= ActionGroupControlHolder_IsOpenChanged;
                    }

                    // Its handlers were detached above, so the removed holder no longer triggers
                    // Refresh.
                    Children.Remove(frameworkElement);
                }
            }

            // 2. add new
            foreach (VideoOSActionBase newAction in actions.Keys)
            {
                // make sure we don't listen on the properties twice
                newAction.PropertyChanged -= Action_PropertyChanged;
                // Detaching first means each action carries this handler once, however many times
                // UpdateChildren runs.
                newAction.PropertyChanged += Action_PropertyChanged;

                // Only actions with no holder yet and OverflowOrder above zero get a new element.
                if (!_actionsNotAlwaysInOverflow.ContainsKey(newAction) && !_actionsAlwaysInOverflow.Contains(newAction))
                {
                    FrameworkElement element;

                    // The holder type follows the action's runtime type; each holder receives the
                    // current ControlSize and, except for separators, the action as DataContext.
                    VideoOSActionActivate videoOsAction = newAction as VideoOSActionActivate;
                    if (videoOsAction != null)
                    {
                        element = new ActionActivateControlHolder
                        {
                            DataContext = videoOsAction,
                            ControlSize = ControlSize
                        };
                    }
                    else
                    {
                        VideoOSActionSelect actionSelect = newAction as VideoOSActionSelect;
                        if (actionSelect != null)
                        {
                            element = new ActionSelectControlHolder
                            {
                                DataContext = actionSelect,
                                ControlSize = ControlSize
                            };
                        }
                        else
                        {
                            VideoOSActionHold actionHold = newAction as VideoOSActionHold;
                            if (actionHold != null)
                            {
                                element = new ActionHoldControlHolder
                                {
                                    DataContext = actionHold,
                                    ControlSize = ControlSize
                                };
                            }
                            else
                            {
                                VideoOSActionGroup actionGroup = newAction as VideoOSActionGroup;
                                if (actionGroup != null)
                                {
                                    ActionGroupControlHolder actionGroupControlHolder = new ActionGroupControlHolder
                                    {
                                        DataContext = actionGroup,
                                        ControlSize = ControlSize
                                    };
                                    // Group holders report their own open state, which feeds
                                    // IsOpen through UpdateIsOpenProperty.
                                    actionGroupControlHolder.IsOpenChanged += ActionGroupControlHolder_IsOpenChanged;
                                    element = actionGroupControlHolder;
                                }
                                else if (newAction is VideoOSActionSeparator)
                                {
                                    element = new ActionSeparatorControlHolder
                                    {
                                        ControlSize = ControlSize
                                    };
                                }
                                else
                                {
                                    // Any other action type aborts the rebuild with an exception.
                                    throw new ArgumentOutOfRangeException("action", newAction.GetType().Name, null);
                                }
                            }
                        }
                    }

                    // New holders start collapsed; only UpdateChildPositions makes an element
                    // visible, once it knows the element fits.
                    element.Visibility = Visibility.Collapsed;

                    // start listening on the framework-element
                    element.SizeChanged += ActionControl_SizeChanged;
                    // Loaded and SizeChanged both call Refresh, so the layout is redone once the
                    // new holder has a real size.
                    element.Loaded += ActionFrameworkElement_Loaded;

                    // add the framework-element to the dictionary
                    _actionsNotAlwaysInOverflow.Add(newAction, new VideoOSActionInfo(actions[newAction], newAction, element));

                    // set automation-id too
                    AutomationProperties.SetAutomationId(element, newAction.AutomationId);

                    // add the framework-element to the visual-tree
                    Children.Add(element);
                }
            }

            _actionsNotAlwaysInOverflowOrderedByOverflowOrder.Clear();
            // Lowest OverflowOrder comes first, and for equal OverflowOrder the action later in
            // Actions comes first; this is the order in which UpdateChildPositions moves actions
            // out. Example: A (order 3, index 0), B (order 1, index 1) and C (order 1, index 2)
            // give C, B, A.
            _actionsNotAlwaysInOverflowOrderedByOverflowOrder.AddRange(_actionsNotAlwaysInOverflow.Keys.OrderBy(x => x.OverflowOrder).ThenByDescending(x => actions[x]));

            // Requests a new measure so the desired size reflects the changed holders.
            InvalidateMeasure();
        }

        /// <summary>
        /// Only IsVisible changes matter here; other property changes are ignored.
        /// </summary>
        private void Action_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // case: the Action's IsVisible property
            // how: update Control
            if (e.PropertyName == nameof(VideoOSActionBase.IsVisible))
            {
                Refresh();
            }
        }

        /// <summary>
        /// Builds the overflow button the first time the presenter loads, using the ControlSize in
        /// effect at that moment, and resyncs the holders with Actions on every load.
        /// </summary>
        private void ActionsPresenter_OnLoaded(object sender, RoutedEventArgs e)
        {
            // create the control we will use for the Overflow-Menu
            if (_overflowMenuControl == null)
            {
                switch (ControlSize)
                {
                    case ControlSizes.Medium:
                        _overflowMenuControl = new VideoOSMenuButtonTransparentMedium();
                        break;
                    case ControlSizes.Small:
                        _overflowMenuControl = new VideoOSMenuButtonTransparentSmall();
                        break;
                    case ControlSizes.ExtraSmall:
                        _overflowMenuControl = new VideoOSMenuButtonTransparentExtraSmall();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(ControlSize), ControlSize, null);
                }

                _overflowMenuControl.Visibility = Visibility.Collapsed;
                _overflowMenuControl.IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.Ellipsis };
                _overflowMenuControl.IsMenuIndicatorIconVisible = false;

                // Opening or closing the menu recomputes IsOpen.
                _overflowMenuControl.Opened += _overflowMenuControl_Opened;
                _overflowMenuControl.Closed += _overflowMenuControl_Closed;

                _overflowMenuControl.SizeChanged += _overflowMenuControl_SizeChanged;

                _overflowMenuControl.ToolTip = Strings.VideoOSActionList_OverflowButtonTooltip;

                // Set focusable state based on ActionList's AreActionsFocusable property
                Binding focusableBinding = new Binding(nameof(VideoOSActionListBase.AreActionsFocusable))
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(VideoOSActionListBase), 1)
                };
                // AncestorLevel 1 picks the nearest VideoOSActionListBase above this presenter;
                // with no such ancestor the binding has no source.
                _overflowMenuControl.SetBinding(FocusableProperty, focusableBinding);

                AutomationProperties.SetAutomationId(_overflowMenuControl, "OverflowMenuControl");

                // add the menu control to the visual tree
                Children.Add(_overflowMenuControl);
            }


            // Runs even when the button already exists, so the holders are resynced after an
            // unload and reload.
            UpdateChildren();
        }

        private void ActionGroupControlHolder_IsOpenChanged(object sender, EventArgs e)
        {
            UpdateIsOpenProperty();
        }

        private void _overflowMenuControl_Opened(object sender, RoutedEventArgs e)
        {
            UpdateIsOpenProperty();
        }

        private void _overflowMenuControl_Closed(object sender, RoutedEventArgs e)
        {
            UpdateIsOpenProperty();
        }

        /// <summary>
        /// ORs the overflow menu's open state with the open state of every group holder; the IsOpen
        /// setter raises IsOpenChanged only if the result differs.
        /// </summary>
        private void UpdateIsOpenProperty()
        {
            IsOpen = _overflowMenuControl.IsOpen || _actionsNotAlwaysInOverflow.Values.
                Where(x => x.FrameworkElement is ActionGroupControlHolder).
                Any(x => ((ActionGroupControlHolder)x.FrameworkElement).IsOpen);
        }

        private void ActionControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // case: the framework-element's, which holds a VideoOSActionBase, size has changed
            // how: refresh the control
            Refresh();
        }

        private void ActionFrameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            // case: framework-element has Loaded
            // how: refresh the control
            Refresh();
        }

        private void _overflowMenuControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // case: the Overflow-menu's size has changed
            // how: refresh the control, because this means the elements below could be affected and need updating
            Refresh();
        }

        /// <summary>
        /// Holders added in UpdateChildren are not loaded until WPF loads them, so right after a
        /// rebuild this is false, and positioning waits for their Loaded events, which call
        /// Refresh.
        /// </summary>
        private bool IsFullyLoaded()
        {
            return IsLoaded && _overflowMenuControl != null && _actionsNotAlwaysInOverflow.Values.All(info => info.FrameworkElement.IsLoaded);
        }

        /// <summary>
        /// Fixed row height per ControlSize, used as the measured height and to center elements
        /// vertically.
        /// </summary>
        private double GetActionListHeight()
        {
            switch (ControlSize)
            {
                case ControlSizes.ExtraSmall:
                    return 24;
                case ControlSizes.Small:
                    return 24;
                case ControlSizes.Medium:
                    return 32;
                default:
                    throw new ArgumentOutOfRangeException(nameof(ControlSize), ControlSize, null);
            }
        }

        /// <summary>
        /// Adds the widths of the visible inline elements and one Spacing between each pair. If the
        /// button will show, it also adds one more Spacing, when an inline action is visible, and
        /// the button's ActualWidth. Example: widths 30 and 40, Spacing 2 and a 24-wide button give
        /// 30+40+2+2+24 = 98; with no visible inline action only the 24 remains.
        /// </summary>
        private double GetNeededWidthForVisibleActions(Dictionary<VideoOSActionBase, VideoOSActionInfo> actionsNotInOverflow, bool overflowButtonVisible)
        {
            double width = actionsNotInOverflow.
                               Where(x => x.Key.IsVisible).
                               Sum(x => x.Value.FrameworkElement.ActualWidth) +
                           Math.Max(0, actionsNotInOverflow.Count(a => a.Key.IsVisible) - 1) * Spacing;

            if (overflowButtonVisible)
            {
                if (actionsNotInOverflow.Any(a => a.Key.IsVisible))
                {
                    width += Spacing;
                }

                width += _overflowMenuControl.ActualWidth;
            }

            return width;
        }

        /// <summary>
        /// Decides which inline actions move to the overflow menu for lack of room, then shows,
        /// hides and places every element. Returns at once while not fully loaded or when the width
        /// is zero. The result uses each holder's ActualWidth, and their SizeChanged events call
        /// Refresh to run it again.
        /// </summary>
        internal void UpdateChildPositions(double availableWidth)
        {
            if (!IsFullyLoaded() || availableWidth == 0)
            {
                return;
            }

            // Actions moved out during this call only; the set starts empty each time, so actions
            // return inline when space grows.
            HashSet<VideoOSActionBase> actionsTemporaryInOverflow = new HashSet<VideoOSActionBase>();
            Dictionary<VideoOSActionBase, VideoOSActionInfo> actionsNotInOverflow = TrimActionsNotInOverflow();
            // Working copy of the overflow order; its first entry is the next one moved out.
            List<VideoOSActionBase> actionsNotInOverflowOrderedByOverflowOrder = _actionsNotAlwaysInOverflowOrderedByOverflowOrder.ToList();

            while (actionsNotInOverflow.Any())
            {
                // Example: three visible 30-wide actions with Spacing 2 take 94, so with 100
                // available and nothing in the overflow the loop ends. With 80 available, one
                // moves out, leaving 62 plus a 24-wide button and Spacing, or 88. A second then
                // moves out, and 30+26 = 56 fits.
                double allActionsNotInOverflowWidth = actionsNotInOverflow.Where(x => x.Key.IsVisible).Sum(x => x.Value.FrameworkElement.ActualWidth) + Spacing * (actionsNotInOverflow.Count(a => a.Key.IsVisible) - 1);
                // The button's width counts once anything visible is headed to the overflow,
                // either always or for lack of room.
                double overflowButtonWidth = _actionsAlwaysInOverflow.Any(a => a.IsVisible) ||
                                             actionsTemporaryInOverflow.Any(a => a.IsVisible)
                    ? (_overflowMenuControl.ActualWidth + Spacing) // with spacing
                    : 0; // no spacing

                // The small tolerance keeps rounding error in the summed widths from pushing an
                // action out when the row fits exactly.
                if ((allActionsNotInOverflowWidth + overflowButtonWidth) - availableWidth > 0.00001)
                {
                    // it doesn't fit because there isn't enough room - move an action to the overflow-menu
                    VideoOSActionBase topOverflowAction = actionsNotInOverflowOrderedByOverflowOrder.First();
                    actionsTemporaryInOverflow.Add(topOverflowAction);
                    actionsNotInOverflow.Remove(topOverflowAction);
                    actionsNotInOverflowOrderedByOverflowOrder.Remove(topOverflowAction);

                    // if the last action is a separator, move this too - it's pretty useless to see it "hanging" on its own
                    if (IsLastActionSeparatorAction(actionsNotInOverflow, out VideoOSActionSeparator separator))
                    {
                        // A separator that would now end the row is moved out along with the
                        // action.
                        actionsTemporaryInOverflow.Add(separator);
                        actionsNotInOverflow.Remove(separator);
                        actionsNotInOverflowOrderedByOverflowOrder.Remove(separator);
                    }
                }
                else
                {
                    // it does fit - but we might have to move a separator into the overflow menu again
                    if (IsLastActionSeparatorAction(actionsNotInOverflow, out VideoOSActionSeparator separator))
                    {
                        // Even when the row fits, a trailing visible separator is moved out and
                        // the width is checked again; the loop ends only when the row fits and
                        // does not end in a separator.
                        actionsTemporaryInOverflow.Add(separator);
                        actionsNotInOverflow.Remove(separator);
                        actionsNotInOverflowOrderedByOverflowOrder.Remove(separator);
                    }
                    else
                    {
                        // it does fit - and there isn't a separator left
                        break;
                    }
                }
            }


            // we have to find out if we should show the overflow-button
            bool overflowButtonVisible = (_actionsAlwaysInOverflow.Any(a => a.IsVisible) || actionsTemporaryInOverflow.Any(a => a.IsVisible));

            // position the elements
            double left = GetNeededWidthForVisibleActions(actionsNotInOverflow, overflowButtonVisible);
            // x is the left edge of the next element placed; Left alignment keeps 0.
            double x = 0;
            if (HorizontalContentAlignment == HorizontalAlignment.Right)
            {
                // Example: with 100 available and 62 needed, the row starts at 38 for Right and at
                // 19 for Center.
                x = availableWidth - left;
            }
            else if (HorizontalContentAlignment == HorizontalAlignment.Center)
            {
                x = (availableWidth - left) / 2;
            }

            double actionListHeight = GetActionListHeight();

            // position the elements
            if (Actions != null)
            {
                // Placement follows the order of Actions, not the overflow order, so the inline
                // row keeps the list's order.
                List<VideoOSActionBase> actions = new List<VideoOSActionBase>(Actions);
                foreach (VideoOSActionBase action in actions)
                {
                    if (_actionsNotAlwaysInOverflow.ContainsKey(action))
                    {
                        FrameworkElement element = _actionsNotAlwaysInOverflow[action].FrameworkElement;

                        // Visible actions still inline are shown and placed; the rest, including
                        // invisible and moved-out ones, are collapsed.
                        if (action.IsVisible && actionsNotInOverflow.ContainsKey(action))
                        {
                            element.Visibility = Visibility.Visible;
                            SetLeft(element, x);
                            // Centers the element vertically in the row; a 20-high element in a 24
                            // row gets top 2, and an element taller than the row is clamped to 0.
                            SetTop(element, Math.Max(0, (actionListHeight - element.ActualHeight) / 2));
                            x += element.ActualWidth;
                            // No trailing Spacing is added after the final entry of Actions unless
                            // the overflow button follows.
                            if (actions.Last() != action || overflowButtonVisible)
                            {
                                x += Spacing;
                            }
                        }
                        else
                        {
                            element.Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }

            // overflow-menu
            List<VideoOSActionBase> overflowActions = GetOverflowMenuActions(actionsTemporaryInOverflow);
            // The button shows only when it should and the filtered menu list still holds a
            // visible action. Otherwise it is collapsed and its Actions cleared, which also stops
            // GetFrameworkElementForAction from returning it.
            if (overflowButtonVisible && overflowActions.Any(a => a.IsVisible))
            {
                _overflowMenuControl.Actions = overflowActions;
                _overflowMenuControl.Visibility = Visibility.Visible;
                SetLeft(_overflowMenuControl, x);
                SetTop(_overflowMenuControl, Math.Max(0, (actionListHeight - _overflowMenuControl.ActualHeight) / 2));
            }
            else
            {
                _overflowMenuControl.Visibility = Visibility.Collapsed;
                _overflowMenuControl.Actions = null;
            }
        }

        /// <summary>
        /// Copies the inline holders and drops entries from each end of Actions up to the first
        /// visible non-separator, i.e. invisible actions and separators at the edges. Example:
        /// [separator, hidden X, A, separator, B, separator] keeps A, the middle separator and B.
        /// Remove skips entries that have no holder.
        /// </summary>
        private Dictionary<VideoOSActionBase, VideoOSActionInfo> TrimActionsNotInOverflow()
        {
            Dictionary<VideoOSActionBase, VideoOSActionInfo> actions = new Dictionary<VideoOSActionBase, VideoOSActionInfo>(_actionsNotAlwaysInOverflow);

            // No actions to work on
            if (Actions == null)
            {
                return actions;
            }

            // Remove all preceding separators
            List<VideoOSActionBase> actionList = new List<VideoOSActionBase>(Actions);
            foreach (VideoOSActionBase action in actionList)
            {
                if (action.IsVisible && !(action is VideoOSActionSeparator))
                {
                    break;
                }

                actions.Remove(action);
            }

            // Remove all following separators
            for (int i = actionList.Count - 1; i >= 0; i--)
            {
                VideoOSActionBase action = actionList[i];
                if (action.IsVisible && !(action is VideoOSActionSeparator))
                {
                    break;
                }

                actions.Remove(action);
            }

            return actions;
        }

        /// <summary>
        /// True when the last visible entry, ordered by Index in Actions, is a separator, which is
        /// returned through the out parameter; an empty or all-invisible set gives false.
        /// </summary>
        private static bool IsLastActionSeparatorAction(Dictionary<VideoOSActionBase, VideoOSActionInfo> actionsNotInOverflow, out VideoOSActionSeparator separator)
        {
            separator = null;

            if (actionsNotInOverflow.Any())
            {
                if (actionsNotInOverflow.Values.Where(info => info.Action.IsVisible).OrderBy(info => info.Index).LastOrDefault()?.Action is VideoOSActionSeparator temp)
                {
                    separator = temp;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects the visible actions that are always in the overflow or were moved there in this
        /// pass, in the order of Actions, and strips separators from both ends; separators between
        /// items stay. Returns null when Actions is null.
        /// </summary>
        private List<VideoOSActionBase> GetOverflowMenuActions(HashSet<VideoOSActionBase> actionsTemporaryInOverflow)
        {
            if (Actions == null)
            {
                return null;
            }

            // all actions that should be in the overflow
            List<VideoOSActionBase> actions = Actions.Where(x => (_actionsAlwaysInOverflow.Contains(x) || actionsTemporaryInOverflow.Contains(x)) && x.IsVisible).ToList();

            // separators aren't used in the Overflow-Menu
            HashSet<object> separatorActions = new HashSet<object>();
            foreach (VideoOSActionBase action in actions)
            {
                if (!(action is VideoOSActionSeparator))
                {
                    break;
                }

                separatorActions.Add(action);
            }

            for (int i = actions.Count - 1; i >= 0; i--)
            {
                VideoOSActionBase action = actions[i];
                if (!(action is VideoOSActionSeparator))
                {
                    break;
                }

                separatorActions.Add(action);
            }

            // Separators found from either end are removed in one pass by testing each action
            // against the collected set.
            actions.RemoveAll(separatorActions.Contains);

            return actions;
        }
    }
}
