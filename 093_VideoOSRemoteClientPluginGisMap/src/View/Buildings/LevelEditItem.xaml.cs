using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.Buildings
{
    using DragDrop = System.Windows.DragDrop;
    /// <summary>
    /// Level list item with information about a level, and contextual actions
    /// </summary>
    public partial class LevelEditItem
    {
        /// <summary>
        /// Set once the name text has first been formatted; cleared again by CenterAlignText so the
        /// next SizeChanged formats it anew.
        /// </summary>
        private bool _textFormattingInitialized;
        /// <summary>
        /// Remembers the text that left alignment was last applied for, so the same text is not
        /// laid out again.
        /// </summary>
        private string _leftAlignmentActivatedForText;
        /// <summary>
        /// Set only by a left press on the Grabber and cleared on release or when a drag starts, so
        /// dragging can only begin from the grabber.
        /// </summary>
        private bool _canStartDragging;

        public LevelEditItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Getter for the MapLevel that is used as DataContext
        /// </summary>
        public MapLevel MapLevel => (MapLevel)DataContext;

        /// <summary>
        /// Reset to fit a new container after a new render
        /// </summary>
        internal void Reset()
        {
            // Clears both formatting flags, so the next SizeChanged with a non-zero width runs the
            // alignment again for the new container.
            CenterAlignText();
        }

        #region Selection And Editing

        /// <summary>
        /// Select level on left mouse down
        /// </summary>
        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MapLevel.Select();
        }

        /// <summary>
        /// Start level drag operation on mouse moves while dragging
        /// </summary>
        private void Item_MouseMove(object sender, MouseEventArgs e)
        {
            // Check with the flag that the left mouse button has been pressed in the grabber first
            // The event is not sent if we move the mouse without first going into the grabber element
            if (_canStartDragging)
            {
                // Cleared before queuing, so further mouse moves during the same press do not
                // queue a second drag.
                _canStartDragging = false;
                // let the requested opacity change happen first before starting the synchronous DoDragDrop
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                {
                    Opacity = 0.5;

                    // The item must sit inside a LevelNavigator in the visual tree for the drop
                    // line and drop target to be shown.
                    var navigator = FindLevelNavigator();
                    navigator.OnUserDraggingStarted();

                    // blocking call during the drag operation
                    DragDrop.DoDragDrop(this, DataContext, DragDropEffects.Move);

                    // Runs when DoDragDrop returns, whether the level was dropped, cancelled or
                    // dropped outside the target.
                    Opacity = 1;

                    navigator.OnUserDraggingEnded();
                }));
            }
        }

        /// <summary>
        /// Tries to find the parent LevelNavigator for this list item
        /// </summary>
        private LevelNavigator FindLevelNavigator()
        {
            var levelNavigator = VisualTreeHelper.GetParent(this);

            // Matches the exact type only, so a class derived from LevelNavigator would not be
            // found.
            while (levelNavigator != null && levelNavigator.GetType() != typeof(LevelNavigator))
            {
                levelNavigator = VisualTreeHelper.GetParent(levelNavigator);
            }

            return (LevelNavigator)levelNavigator;
        }

        /// <summary>
        /// Focus level name text box when in edit mode to enable typing
        /// </summary>
        private void LevelNameTextBox_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the box becomes visible, i.e. when name editing starts, not when it
            // is hidden again.
            if ((bool)e.NewValue)
            {
                ((TextBox)sender).Focus();
                ((TextBox)sender).SelectAll();
            }
        }

        /// <summary>
        /// Key board events for name text box - Enter to commit and finalise and Esc to cancel
        /// </summary>
        private void LevelNameTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    MapLevel.EndEditCommand.Execute(sender);
                    break;
                case Key.Escape:
                    MapLevel.CancelEditCommand.Execute(sender);
                    break;
            }
        }

        /// <summary>
        /// Focus lost for Level name text box - used to commit result of the edit
        /// </summary>
        private void LevelNameTextBox_OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Check whether the focus is currently in a submit- or cancel button - if so, don't end editing.
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Null when focus moves to anything that is not a Button; the check below then treats
            // the move as leaving the editor.
            var newFocus = e.NewFocus as Button;

            // NameEditor holds both the confirm and cancel buttons, so any button inside it counts
            // as staying in the editor.
            var container = GetParentFor(textBox, nameof(NameEditor));

            // Focus moving to the confirm or cancel button leaves the edit to that button's
            // command, so it does not end twice. The DataContext type check comes first because
            // the MapLevel property casts it.
            var shouldCloseEditor = (DataContext is MapLevel
                                     && MapLevel.IsEditingName
                                     && container.GetChildren<Button>().All(i => i != newFocus));

            if (shouldCloseEditor)
            {
                MapLevel.EndEditCommand.Execute(sender);
            }
        }

        /// <summary>
        /// Walks logical parents, not visual ones, until it reaches the element with the given
        /// name. Returns null if there is no such ancestor or it is not a Grid.
        /// </summary>
        private Grid GetParentFor(Control ctl, string name)
        {
            var parent = ctl.Parent as FrameworkElement;

            while (parent != null && parent.Name != name)
            {
                parent = parent.Parent as FrameworkElement;
            }

            return parent as Grid;
        }

        #endregion

        #region Context Menu Button

        /// <summary>
        /// More button was clicked, so the context menu can appear
        /// </summary>
        private void MoreButton_Click(object sender, RoutedEventArgs e)
        {
            // The toggle button is kept in Tag so the Closed handler can uncheck it once the popup
            // goes away.
            var menu = new LevelItemMenu { Tag = (ToggleButton)sender };
            menu.Closed += LevelItemMenu_Closed;
            menu.Show(sender as FrameworkElement, MapLevel);
        }

        /// <summary>
        /// Detaches first, so the closed menu holds no reference back to this item.
        /// </summary>
        private void LevelItemMenu_Closed(object sender, EventArgs e)
        {
            ((LevelItemMenu)sender).Closed -= LevelItemMenu_Closed;
            ((ToggleButton)((LevelItemMenu)sender).Tag).IsChecked = false;
        }

        #endregion

        #region Text Formatting Methods

        /// <summary>
        /// Will align text either left or center depending on if it would overlap the "..." Button
        /// and set Margin so that it still aligns with navigator list
        /// </summary>
        private void UpdateTextAlignmentAndMargin(bool useExistingMargin)
        {
            // With no "..." button there is nothing to overlap, so the text is simply centered.
            if (MoreButton.Visibility == Visibility.Collapsed)
            {
                CenterAlignText();
                return;
            }

            double newMargin;

            if (useExistingMargin)
            {
                // Measure the text as is, and set the new text margin right where it already is, minimum 5 (pixles)
                NameTextBlock.Measure(NameGrid.RenderSize);
                // Keeps the text where it currently starts, for example X = 12 gives margin 12,
                // but never less than 5.
                newMargin = Math.Max(NameTextBlock.TranslatePoint(new Point(0, 0), NameGrid).X, 5);
            }
            else
            {
                // Measure the full text suggestion
                // Remove some extra space from the measurement, so that we don't end up to close to the button
                var measureAreaSize = MainGrid.RenderSize.Width - (Grabber.ActualWidth + 2);
                var measureArea = new Size(Math.Max(measureAreaSize, 0), MainGrid.RenderSize.Height);

                // Save original values for NameTextBlock
                var originalMargin = NameTextBlock.Margin;

                // Measure NameTextBlock with no Margin and store desired size
                NameTextBlock.Margin = new Thickness(0);
                NameTextBlock.Measure(measureArea);

                // Set back original Margin
                NameTextBlock.Margin = originalMargin;

                // Centered margin = Half of grid width - half of text width (minimum a margin of 5 pixels)
                newMargin = Math.Max(measureArea.Width / 2 - NameTextBlock.DesiredSize.Width / 2, 5);
            }

            SetMarginAndAlignment(newMargin);
        }

        /// <summary>
        /// Changes what alignment the text should have as well as how wide it should be on which column
        /// </summary>
        private void SetMarginAndAlignment(double leftMargin)
        {
            // Width allowed for the "..." button when deciding whether centered text would reach
            // it.
            var buttonWidth = 27;

            // Center of NameTextBlock
            var centerOfTextX = NameTextBlock.DesiredSize.Width / 2 - 1;

            // Center of NameGrid
            var centerOfMainGridX = NameGrid.ActualWidth/2 - buttonWidth;

            // If text center point is to far away for which way the text was align previously
            // then we need a change of how the text and margin is set up
            if (centerOfMainGridX < centerOfTextX)
            {
                // If this is a repeated message exit out, to not do any more view updates
                if (_leftAlignmentActivatedForText == NameTextBlock.Text)
                {
                    return;
                }

                // Recorded before the layout changes, so later calls with unchanged text return
                // early.
                _leftAlignmentActivatedForText = NameTextBlock.Text;

                // Set the NameTextBlockWrapper column span to 1, so it will not overlap the more button
                Grid.SetColumnSpan(NameTextBlockWrapper, 1);

                NameTextBlock.HorizontalAlignment = HorizontalAlignment.Left;
                NameTextBlock.Margin = new Thickness(leftMargin, 0, 1, 0);
            }
            else
            {
                CenterAlignText();
            }
        }

        /// <summary>
        /// Resets the states of the object
        /// </summary>
        private void CenterAlignText()
        {
            _textFormattingInitialized = false;
            // Clears the remembered text, so the next text that is too wide is left aligned again.
            _leftAlignmentActivatedForText = "";

            // Set the NameTextBlockWrapper column span to 2, so it will have space for most lenghts
            Grid.SetColumnSpan(NameTextBlockWrapper, 2);

            NameTextBlock.Margin = new Thickness(5, 0, 5, 0);
            NameTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Will set after the binding has been updated (sending the TargetUpdate event),
        /// so that we get the correct new text and does formatting dependent on that
        /// </summary>
        private void NameTextBlock_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Runs only while editing, since the TextBox pushes Name on every keystroke and the
            // layout must follow the typed text.
            if (MapLevel != null && MapLevel.IsEditingName)
            {
                UpdateTextAlignmentAndMargin(false);
            }
        }

        /// <summary>
        /// Set text formatning after this control and NameTextBlock has been rendered, only do this one time per instance
        /// </summary>
        private void NameTextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // After the control has been rendered for the first time, the ActualWidth is updated from the value 0
            if (!_textFormattingInitialized && NameTextBlock.ActualWidth > 0)
            {
                _textFormattingInitialized = true;
                // The flag is set before the call, so size changes caused by the new margin do not
                // run it again.
                UpdateTextAlignmentAndMargin(false);
            }
        }

        /// <summary>
        /// If visiblility is changed for the more button, then update the text formatting
        /// </summary>
        private void MoreButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // While the pointer is over the item, the current text position is kept so the text
            // does not jump when the button appears.
            UpdateTextAlignmentAndMargin(IsMouseOver);
        }

        #endregion
        #region Handle drag and drop start

        private void Grabber_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // No drag while the name is being edited, so mouse moves in the editor cannot start a
            // reorder.
            if (!MapLevel.IsEditingName)
            {
                _canStartDragging = true;
            }
        }

        private void Grabber_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _canStartDragging = false;
        }

        #endregion
    }
}
