/*
 * Lays out an action bar for search results: one button per action view model is placed on a
 * canvas to the right of a selection-count text and a clear-selection button, and the actions that
 * don't fit go into an overflow popup. A data context change rebuilds the list of button holders
 * and subscribes to the view models. Visibility, selection text, action enabled and size changes
 * all lead to RepositionActionButtons. That method asks
 * DetermineDisplayModeAndGetVisibleActionBarButtons for the Normal or MultiLine mode and for the
 * slot count, then clears and re-adds the buttons. The display mode sets the bar height animation,
 * the button variant, the spacing and which overflow button anchors the popup.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VideoOS.Platform.Client;
using VideoOS.Platform.UI;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.ActionBar;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /**
     * Resizing works as follows for the action buttons:
     *
     * - everything depends on the width of the action bar
     *        + if there is not enough horizontal space for the action buttons next to the selection text, the action
     *          bar switches to multi line mode, where smaller icons are displayed on a second row
     *        + if there is still not enough horizontal space, icons will start to be placed in the overflow menu
     *            ~ need more space to render overflow menu button
     * - the height of the whole action bar itself also changes based on the display mode
     *
     * Things to watch for:
     *
     * - the action buttons are repositioned before the control is loaded
     * - changing height of the canvas that contains the action buttons will not invalidate canvas.childen position
     *   (instead everything is repositioned when size changes)
     *
     */
    public partial class SearchResultsActionBarView : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Holds the last non-null data context; ShowActionBar and RepositionActionButtons read
        /// IsVisible from it.
        /// </summary>
        private ISearchResultsActionBarViewModel _viewModel;

        /// <summary>
        /// Applies the current theme to the icons of both overflow buttons, because those icons are
        /// set as button content rather than created per action.
        /// </summary>
        public SearchResultsActionBarView()
        {
            InitializeComponent();

            VideoOSIcon overflowIcon = _overflowButton.Content as VideoOSIcon;
            ThemeManager.Instance.ApplyThemeOnElement(overflowIcon);

            VideoOSIcon smallOverflowIcon = _smallOverflowButton.Content as VideoOSIcon;
            ThemeManager.Instance.ApplyThemeOnElement(smallOverflowIcon);
        }

        /// <summary>
        /// Changed only by DetermineDisplayModeAndGetVisibleActionBarButtons, which also restarts
        /// the show animation so the bar height follows the new mode.
        /// </summary>
        public DisplayModes DisplayMode { get; private set; }

        /// <summary>
        /// Kept in sorted order (see CompareTo), and the placement loop walks it in that order, so
        /// the sort decides the left-to-right order of buttons and which actions are cut into the
        /// overflow menu.
        /// </summary>
        private readonly List<ActionBarButtonHolder> _allActionButtonsHolders = new List<ActionBarButtonHolder>();

        private void SearchResultsActionBarView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Must run before Clear: the removal walks the current holders to find their canvas
            // buttons, so clearing first would leave the old buttons on the canvas.
            RemoveActionButtonsFromActionBarAndOverflowMenu();
            _allActionButtonsHolders.Clear();

            var oldViewModel = e.OldValue as ISearchResultsActionBarViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.PropertyChanged -= ViewModelOnPropertyChanged;

                foreach (ISearchResultsActionViewModel actionModel in oldViewModel.SearchResultActions)
                {
                    actionModel.PropertyChanged -= ActionBarActionViewModelOnPropertyChanged;
                }
            }

            var newViewModel = e.NewValue as ISearchResultsActionBarViewModel;
            if (newViewModel != null)
            {
                newViewModel.PropertyChanged += ViewModelOnPropertyChanged;

                // The index records the order in which the view model lists its actions, so the
                // sort can keep that order among holders that compare equal.
                int index = 0;
                foreach (ISearchResultsActionViewModel actionModel in newViewModel.SearchResultActions)
                {
                    actionModel.PropertyChanged += ActionBarActionViewModelOnPropertyChanged;

                    var actionButtonHolder = new ActionBarButtonHolder(index++, actionModel);
                    actionButtonHolder.Visible = actionModel.Enabled;
                    _allActionButtonsHolders.Add(actionButtonHolder);
                }
                // Sorted once after all holders exist, because the comparison needs every holder's
                // overflow mode, third-party flag and index.
                _allActionButtonsHolders.Sort();

                _viewModel = newViewModel;
            }
            RepositionActionButtons();
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var viewModel = (ISearchResultsActionBarViewModel)sender;
            if ("IsVisible".Equals(e.PropertyName))
            {
                if (viewModel.IsVisible)
                {
                    ShowActionBar();
                }
                else
                {
                    HideActionBar();
                }
            }
            else if ("SelectionCountDisplayText".Equals(e.PropertyName))
            {
                // Passes the new text explicitly, because the TextBlock's bound text may not have
                // changed yet when this event arrives, so measuring the control would give the old
                // width.
                RepositionActionButtons(viewModel.SelectionCountDisplayText);
            }
        }

        private void ActionBarActionViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var viewModel = (ISearchResultsActionViewModel)sender;
            if ("Enabled".Equals(e.PropertyName))
            {
                // Single throws unless exactly one holder wraps this view model; holders are
                // rebuilt on each data context change, so each subscribed action has one holder.
                ActionBarButtonHolder button = _allActionButtonsHolders.Single(h => h.ViewModel.Equals(sender));
                // Visible is taken from Enabled when the holder is created, and updated here when
                // an action reports a change to Enabled.
                button.Visible = viewModel.Enabled;

                RepositionActionButtons();
            }
        }

        internal void ActionBar_OnSizeChanged(object sender, System.EventArgs e)
        {
            RepositionActionButtons();
        }

        private void ShowActionBar()
        {
            if (_viewModel?.IsVisible ?? false)
            {
                // Animates from the current rendered height, so a show that interrupts a running
                // hide starts from where the bar is now. The target is 50 in Normal mode and 70 in
                // MultiLine mode.
                var heightAnimation = new DoubleAnimation(ActualHeight, (DisplayMode == DisplayModes.Normal ? ActionBarHeight : ActionBarHeightInMultiLineMode), AnimationDuration);
                var marginAnimation = new ThicknessAnimation(Margin, MarginWhenVisible, AnimationDuration);

                BeginAnimation(HeightProperty, heightAnimation);
                BeginAnimation(MarginProperty, marginAnimation);
            }
        }

        private void HideActionBar()
        {
            // Collapses the height to 0 and moves the top margin from 5 to 15, both over the same
            // 125 ms.
            var heightAnimation = new DoubleAnimation(ActualHeight, 0, AnimationDuration);
            var marginAnimation = new ThicknessAnimation(Margin, MarginWhenHidden, AnimationDuration);

            BeginAnimation(HeightProperty, heightAnimation);
            BeginAnimation(MarginProperty, marginAnimation);
        }

        private void RepositionActionButtons(string selectionCountText = null)
        {
            // With no view model yet the bar counts as visible, so the first layout still runs. A
            // hidden bar skips layout entirely, and the next show or size change lays it out
            // again.
            bool isActionBarVisible = _viewModel?.IsVisible ?? true;
            if (!isActionBarVisible)
            {
                return;
            }

            // Dispatcher processing stays suspended until the using block is disposed, so no
            // layout or render pass runs while the children are partly removed and re-added.
            using (Dispatcher.DisableProcessing())
            {
                DetermineDisplayModeAndGetVisibleActionBarButtons(out int actionButtonSpace, out int availableButtonSpaces, out List<ActionBarButtonHolder> buttonHoldersVisibleInActionBar, out bool showOverflowButton, out double yOffset, selectionCountText);

                RemoveActionButtonsFromActionBarAndOverflowMenu();


                var buttonHoldersToDisplayInActionBar = buttonHoldersVisibleInActionBar
                    .Take(availableButtonSpaces)
                    .ToList();

                // Frees one slot for the overflow button when some actions don't fit, or when
                // AlwaysInOverflow actions need the button and every slot is taken. Example: 5
                // slots and 6 candidates gives 5 taken, then 1 dropped, so 4 buttons plus the
                // overflow button fill the 5 slots. 6 slots and 5 candidates with overflow-only
                // actions drops nothing.
                if (availableButtonSpaces < buttonHoldersVisibleInActionBar.Count || (showOverflowButton && availableButtonSpaces <= buttonHoldersVisibleInActionBar.Count))
                {
                    ActionBarButtonHolder removedActionButtonHolder = buttonHoldersToDisplayInActionBar.LastOrDefault();
                    if (removedActionButtonHolder != null)
                    {
                        buttonHoldersToDisplayInActionBar.Remove(removedActionButtonHolder);
                    }
                }

                // Places the popup just above the row of buttons, offset by the same vertical
                // position as the buttons.
                _overflowPopup.VerticalOffset = -yOffset - 1;
                _overflowPopup.PlacementTarget = DisplayMode == DisplayModes.Normal
                    ? (UIElement)_overflowButton
                    : _smallOverflowButton;

                // Buttons are placed right to left by slot count, and the overflow button takes
                // the rightmost slot when it is shown, so counting starts one higher in that case.
                int xRemainingToDecrement = buttonHoldersToDisplayInActionBar.Count + (showOverflowButton ? 1 : 0);

                int spaceBetweenButtons = DisplayMode == DisplayModes.Normal
                    ? ActionBarSpaceBetweenButtons
                    : ActionBarSpaceBetweenSmallButtons;

                foreach (ActionBarButtonHolder visibleButtonHolder in _allActionButtonsHolders)
                {
                    if (buttonHoldersToDisplayInActionBar.Contains(visibleButtonHolder))
                    {
                        Lazy<Button> button = DisplayMode == DisplayModes.Normal
                            ? visibleButtonHolder.ActionBarButton
                            : visibleButtonHolder.SmallActionBarButton;

                        // In Normal mode a slot is 45 (button width 30 plus spacing 15). With 3
                        // buttons and the overflow button, the first button gets 45*4-15+10=175
                        // and sits at ActualWidth-175, and the next ones sit at ActualWidth-130
                        // and ActualWidth-85. Since buttons are 30 wide, the gap between them is
                        // 15.
                        int spaceLeft = actionButtonSpace * xRemainingToDecrement-- - spaceBetweenButtons + ActionBarPadding;

                        Canvas.SetTop(button.Value, yOffset);
                        Canvas.SetLeft(button.Value, ActualWidth - spaceLeft);

                        _actionBarCanvas.Children.Add(button.Value);
                    }
                    else if (visibleButtonHolder.Visible)
                    {
                        _overflowPanel.Children.Insert(0, visibleButtonHolder.OverflowMenuButton.Value);
                    }
                }

                // Both overflow buttons are hidden first, so a mode switch never leaves the other
                // mode's overflow button showing.
                _overflowButton.Visibility = Visibility.Hidden;
                _smallOverflowButton.Visibility = Visibility.Hidden;

                if (showOverflowButton)
                {
                    Button activeOverflowButton = DisplayMode == DisplayModes.Normal
                        ? _overflowButton
                        : _smallOverflowButton;

                    Canvas.SetTop(activeOverflowButton, yOffset);

                    // The overflow button takes the last slot: 45-15+10=40, so in Normal mode its
                    // left edge is at ActualWidth-40.
                    int spaceLeft = actionButtonSpace - spaceBetweenButtons + ActionBarPadding;

                    Canvas.SetLeft(activeOverflowButton, ActualWidth - spaceLeft);
                    activeOverflowButton.Visibility = Visibility.Visible;
                }

                // The selection text and the deselection button are laid out only after loading;
                // before that, the text position stays unset, and
                // DetermineDisplayModeAndGetVisibleActionBarButtons returns early on it.
                if (IsLoaded)
                {
                    RepositionSelectionTextAndDeselectionButton();
                }
            }
        }

        /// <summary>
        /// Checks IsValueCreated before removing, so removing never creates a button that was never
        /// shown. Overflow entries are removed by clearing the panel.
        /// </summary>
        private void RemoveActionButtonsFromActionBarAndOverflowMenu()
        {
            _overflowPanel.Children.Clear();

            foreach (ActionBarButtonHolder visibleButtonHolder in _allActionButtonsHolders)
            {
                Lazy<Button> actionBarButton = visibleButtonHolder.ActionBarButton;
                Lazy<Button> smallActionBarButton = visibleButtonHolder.SmallActionBarButton;
                if (smallActionBarButton.IsValueCreated)
                {
                    _actionBarCanvas.Children.Remove(smallActionBarButton.Value);
                }
                if (actionBarButton.IsValueCreated)
                {
                    _actionBarCanvas.Children.Remove(actionBarButton.Value);
                }
            }
        }

        /// <param name="selectionCountText">used to override the current selection count text to work around asynchronous operations</param>
        private void DetermineDisplayModeAndGetVisibleActionBarButtons(out int actionButtonSpace, out int availableButtonSpaces, out List<ActionBarButtonHolder> buttonHoldersVisibleInActionBar, out bool showOverflowButton, out double yOffset, string selectionCountText = null)
        {
            // These defaults are what the caller gets when the method returns early below: 0 slots
            // and no overflow button. In that case every visible action goes to the overflow panel
            // and no overflow button is shown.
            actionButtonSpace = (int)ActionBarButtonWidth + ActionBarSpaceBetweenButtons;
            availableButtonSpaces = 0;
            showOverflowButton = false;

            // Centres a Normal-mode button vertically in the 50-high bar.
            yOffset = (ActionBarHeight - _overflowButton.Height) / 2;

            // Only visible actions that may appear on the bar compete for slots; AlwaysInOverflow
            // actions never get a slot here.
            buttonHoldersVisibleInActionBar = _allActionButtonsHolders
                .Where(h => h.Visible && (h.ViewModel.OverflowMode != ToolbarPluginOverflowMode.AlwaysInOverflow))
                .ToList();

            double selectionTextSize = selectionCountText != null
                ? selectionCountText.MeasureString(_selectionCountText.FontFamily, _selectionCountText.FontStyle, _selectionCountText.FontWeight, _selectionCountText.FontStretch, _selectionCountText.FontSize).Width
                : _selectionCountText.MeasureString().Width;

            // Canvas.GetLeft returns NaN while the selection text has no Left value, and the NaN
            // carries through the sum into the check below.
            double leftStartOfActionButtons = Canvas.GetLeft(_selectionCountText) + selectionTextSize + ActionBarSpaceBetweenTextAndButtons;

            if (double.IsNaN(leftStartOfActionButtons)) // the selection text has not been positioned yet
            {
                return;
            }

            double actionBarSpaceAvailableBeforeDeselectionButton = ActualWidth - leftStartOfActionButtons;

            // Integer truncation counts whole slots only. Example: width 400 with the text ending
            // so that the buttons start at 150 gives 250/45 = 5 slots, which is at least 4, so the
            // bar stays in Normal mode.
            availableButtonSpaces = (int)(actionBarSpaceAvailableBeforeDeselectionButton / actionButtonSpace);

            DisplayModes displayMode = DisplayModes.Normal;

            const int minimumActionBarButtonsBeforeMultipleLines = 4;

            bool hasOverflowButtons = _allActionButtonsHolders.Any(h => h.Visible && h.ViewModel.OverflowMode == ToolbarPluginOverflowMode.AlwaysInOverflow);

            // MultiLine mode is chosen only when fewer than 4 slots fit beside the text and fewer
            // slots fit than the candidates need, counting one for the overflow button if any
            // overflow-only action is visible.
            if (availableButtonSpaces < minimumActionBarButtonsBeforeMultipleLines)
            {
                int requiredButtons = buttonHoldersVisibleInActionBar.Count +
                                 (hasOverflowButtons ? 1 : 0);
                bool multiLineMode = availableButtonSpaces < requiredButtons;
                if (multiLineMode)
                {
                    displayMode = DisplayModes.MultiLine;

                    actionButtonSpace = (int)SmallActionBarButtonWidth + ActionBarSpaceBetweenSmallButtons;

                    // In MultiLine mode the buttons get their own row across the full width less
                    // padding on both sides. Example: width 250 gives (250-20)/32 = 7 slots of
                    // small buttons (22 wide plus spacing 10).
                    availableButtonSpaces = (int)((ActualWidth - 2 * ActionBarPadding) / actionButtonSpace);
                    // Puts the small buttons on the lower row: 70 minus the 10 padding minus the
                    // small overflow button's height.
                    yOffset = ActionBarHeightInMultiLineMode - ActionBarPadding - _smallOverflowButton.Height;
                }
            }

            if (displayMode != DisplayMode)
            {
                DisplayMode = displayMode;
                ShowActionBar();
            }

            // The overflow button is needed when candidates outnumber slots or when any visible
            // action always lives in the overflow menu.
            showOverflowButton = (availableButtonSpaces < buttonHoldersVisibleInActionBar.Count) ||
                                 (hasOverflowButtons);
        }

        private void RepositionSelectionTextAndDeselectionButton()
        {
            double deselectionButtonTop = (ActionBarHeight - _clearSelectionButton.Height) / 2;
            // Centres the text and the deselection button in the 50-high bar; MultiLine mode
            // instead puts them at the top padding and centres the text on the button.
            double selectionTextTop = (ActionBarHeight - _selectionCountText.ActualHeight) / 2 - 0.5;
            // Reads the deselection button's Left before it is set below, so on the first call
            // this is NaN and the method returns early. The next call sees the Left set at
            // ActionBarPadding.
            double leftStartOfActionButtons = Canvas.GetLeft(_clearSelectionButton) + _clearSelectionButton.Width + ActionBarPadding;

            if (DisplayMode == DisplayModes.MultiLine)
            {
                deselectionButtonTop = ActionBarPadding;
                selectionTextTop = ActionBarPadding + (_clearSelectionButton.Height - _selectionCountText.ActualHeight) / 2 - 0.5;
            }

            Canvas.SetTop(_clearSelectionButton, deselectionButtonTop);
            Canvas.SetLeft(_clearSelectionButton, ActionBarPadding);

            Canvas.SetTop(_selectionCountText, selectionTextTop);

            if (double.IsNaN(leftStartOfActionButtons)) // the deselection button has not been positioned yet
            {
                return;
            }

            // The text fills the rest of the bar to the right padding, clamped at 0 so a narrow
            // bar never gets a negative width.
            _selectionCountText.Width = Math.Max(ActualWidth - leftStartOfActionButtons - ActionBarPadding, 0);
            Canvas.SetLeft(_selectionCountText, leftStartOfActionButtons);
        }

        /// <summary>
        /// The popup is anchored to whichever overflow button RepositionActionButtons set as
        /// PlacementTarget for the current mode.
        /// </summary>
        private void OverflowButton_OnClick(object sender, RoutedEventArgs e)
        {
            _overflowPopup.IsOpen = true;
        }

        public enum DisplayModes
        {
            Normal,
            MultiLine,
        }

        /// <summary>
        /// Bar heights for the two display modes; ShowActionBar animates between them.
        /// </summary>
        public static readonly double ActionBarHeight = 50;
        public static readonly double ActionBarHeightInMultiLineMode = 70;

        /// <summary>
        /// Button widths plus the spacing values give the slot widths: 45 for Normal buttons and 32
        /// for small buttons.
        /// </summary>
        public static readonly double ActionBarButtonWidth = 30;
        public static readonly double SmallActionBarButtonWidth = 22;
        public static readonly int ActionBarPadding = 10;
        public static readonly int ActionBarSpaceBetweenTextAndButtons = 10;
        public static readonly int ActionBarSpaceBetweenButtons = 15;
        public static readonly int ActionBarSpaceBetweenSmallButtons = 10;

        /// <summary>
        /// Only the top margin differs between the two states, so hiding also moves the bar down by
        /// 10 while its height shrinks.
        /// </summary>
        public static readonly Thickness MarginWhenHidden = new Thickness(0, 15, 3, 0);
        public static readonly Thickness MarginWhenVisible = new Thickness(0, 5, 3, 0);

        public static readonly Duration AnimationDuration = new Duration(TimeSpan.FromMilliseconds(125));

        /// <summary>
        /// Wraps one action with three lazily built views: a normal button, a small button and an
        /// overflow menu entry. All three bind to the same view model, and none is created until a
        /// layout first needs it.
        /// </summary>
        private class ActionBarButtonHolder : IComparable<ActionBarButtonHolder>
        {
            /// <summary>
            /// Tie-breaker so that List.Sort, which is not stable, still gives a fixed order that
            /// follows the view model's action order.
            /// </summary>
            private readonly int _originalSortIndex;

            public ActionBarButtonHolder(int index, ISearchResultsActionViewModel viewModel)
            {
                if (viewModel == null)
                {
                    throw new ArgumentNullException(nameof(viewModel));
                }

                _originalSortIndex = index;
                ViewModel = viewModel;

                ActionBarButton = new Lazy<Button>(() => new ActionBarButton { DataContext = ViewModel });
                SmallActionBarButton = new Lazy<Button>(() => new SmallActionBarButton { DataContext = ViewModel });
                OverflowMenuButton = new Lazy<Button>(() => new ActionBarOverflowMenuButton { DataContext = ViewModel });
            }

            public bool Visible { get; set; }
            public ISearchResultsActionViewModel ViewModel { get; }
            public Lazy<Button> ActionBarButton { get; }
            public Lazy<Button> SmallActionBarButton { get; }
            public Lazy<Button> OverflowMenuButton { get; }

            /// <summary>
            /// Orders holders by overflow mode (AsNeeded, then NeverInOverflow, then the rest),
            /// then non-third-party before third-party within a mode, then by original index. A
            /// null other sorts after this holder.
            /// </summary>
            public int CompareTo(ActionBarButtonHolder other)
            {
                if (other == null)
                {
                    return -1;
                }

                // sort by overflow mode, keep overflow menu at the end
                int overflowModeComparison = OverflowModeToInt(ViewModel.OverflowMode).CompareTo(OverflowModeToInt(other.ViewModel.OverflowMode));

                // sort third party actions last
                if (overflowModeComparison == 0 && ViewModel.IsThirdPartyAction != other.ViewModel.IsThirdPartyAction)
                {
                    return !ViewModel.IsThirdPartyAction ? -1 : 1;
                }

                return overflowModeComparison == 0 ? _originalSortIndex.CompareTo(other._originalSortIndex) : overflowModeComparison;
            }

            /// <summary>
            /// Any mode other than the two listed, including AlwaysInOverflow, maps to 2 and so
            /// sorts last.
            /// </summary>
            private static int OverflowModeToInt(ToolbarPluginOverflowMode mode)
            {
                switch (mode)
                {
                    case ToolbarPluginOverflowMode.AsNeeded:
                        return 0;

                    case ToolbarPluginOverflowMode.NeverInOverflow:
                        return 1;
                }
                return 2;
            }
        }
    }
}
