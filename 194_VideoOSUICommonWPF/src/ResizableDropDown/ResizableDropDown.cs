/*
 * A control whose template is built in code. A ToggleButton shows SelectedItem, and a Popup below
 * it holds the control's content. The toggle and the popup both bind two-way to IsDropDownOpen, so
 * clicking the toggle opens the popup and closing the popup unchecks the toggle. Inside the popup,
 * a grid holds a ContentPresenter and a small Thumb at its lower right corner. Dragging the Thumb
 * resizes the grid, never below the control's width or a height of 100.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.ResizableDropDown
{
    /// <summary>
    /// A drop-down whose closed box shows the text of <see cref="SelectedItem"/> and whose drop-down holds the
    /// control's content (a filter tree, for one), which the user can resize by its lower right corner.
    /// </summary>
    public class ResizableDropDown : ContentControl
    {
        /// <summary>
        /// Two-way by default, so a bound view model sees the popup close when the user clicks
        /// elsewhere.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(ResizableDropDown),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            nameof(SelectedItem), typeof(object), typeof(ResizableDropDown));

        public ResizableDropDown()
        {
            // A template set here replaces any template a style would supply, so the parts are
            // always the ones built below.
            Template = CreateTemplate();
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>What the closed box shows.</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        private static ControlTemplate CreateTemplate()
        {
            // One binding description serves both the toggle and the popup, and each use gets its
            // own expression. The templated parent is this control.
            var isOpen = new Binding(nameof(IsDropDownOpen)) { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay };

            var toggle = new FrameworkElementFactory(typeof(ToggleButton), "PART_Toggle");
            // A template binding is one-way, so the toggle only displays SelectedItem and never
            // changes it.
            toggle.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(SelectedItemProperty));
            toggle.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            toggle.SetBinding(ToggleButton.IsCheckedProperty, isOpen);

            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            var grip = new FrameworkElementFactory(typeof(Thumb));
            grip.SetValue(FrameworkElement.WidthProperty, 10.0);
            grip.SetValue(FrameworkElement.HeightProperty, 10.0);
            grip.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            grip.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            grip.SetValue(FrameworkElement.CursorProperty, System.Windows.Input.Cursors.SizeNWSE);
            // The handler is static because template elements have no fields here; it finds the
            // grid it resizes as the thumb's visual parent.
            grip.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(OnGripDragged));
            var dropDown = new FrameworkElementFactory(typeof(Grid));
            // Tying MinWidth to the control's ActualWidth keeps the drop-down at least as wide as
            // the closed box.
            dropDown.SetValue(FrameworkElement.MinWidthProperty, new TemplateBindingExtension(ActualWidthProperty));
            dropDown.SetValue(FrameworkElement.MinHeightProperty, 100.0);
            dropDown.SetValue(Panel.BackgroundProperty, SystemColors.WindowBrush);
            dropDown.AppendChild(content);
            dropDown.AppendChild(grip);

            var popup = new FrameworkElementFactory(typeof(Popup));
            // With StaysOpen false, a click outside closes the popup, and the two-way binding then
            // sets IsDropDownOpen to false.
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetBinding(Popup.IsOpenProperty, isOpen);
            popup.AppendChild(dropDown);

            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(toggle);
            root.AppendChild(popup);
            return new ControlTemplate(typeof(ResizableDropDown)) { VisualTree = root };
        }

        private static void OnGripDragged(object sender, DragDeltaEventArgs e)
        {
            // If the thumb has no FrameworkElement parent, the drag is ignored.
            var dropDown = VisualTreeHelper.GetParent((DependencyObject)sender) as FrameworkElement;
            if (dropDown == null)
                return;
            // Example: a 200-wide grid dragged by -50 with MinWidth 180 becomes max(180, 150) =
            // 180 wide. After the first drag, Width is fixed, and a wider control only raises the
            // minimum.
            dropDown.Width = Math.Max(dropDown.MinWidth, dropDown.ActualWidth + e.HorizontalChange);
            dropDown.Height = Math.Max(dropDown.MinHeight, dropDown.ActualHeight + e.VerticalChange);
        }
    }
}
