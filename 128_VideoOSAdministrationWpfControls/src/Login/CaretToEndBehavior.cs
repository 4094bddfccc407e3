/*
 * Keeps a TextBox showing the end of its text. Read-only boxes scroll to the end whenever their
 * text changes. Editable boxes put the caret at the end whenever keyboard focus enters or leaves.
 * On Loaded, both kinds scroll to the end, and the box takes focus if IsFocused is set. Handlers
 * are attached in OnAttached, and OnDetaching removes all three.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.Administration.WpfControls.Login
{
    /// <summary>
    /// Sets text caret at the end of the text.
    /// </summary>
    public class CaretToEndBehavior : Behavior<TextBox>
    {
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public bool IsFocused { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();

            // IsReadOnly is read only here, so toggling it later doesn't change which handler is
            // attached.
            if (AssociatedObject.IsReadOnly)
            {
                AssociatedObject.TextChanged += AssociatedObject_TextChanged;
            }
            else
            {
                AssociatedObject.IsKeyboardFocusWithinChanged += AssociatedObject_IsKeyboardFocusWithinChanged;
                // Covers a box that already has focus when the behavior attaches, since no
                // focus-change event will follow.
                if (AssociatedObject.IsKeyboardFocusWithin)
                {
                    SetCursorAtEnd();
                }
            }

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.TextChanged -= AssociatedObject_TextChanged;
            AssociatedObject.IsKeyboardFocusWithinChanged -= AssociatedObject_IsKeyboardFocusWithinChanged;
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollToEnd();
            if (!AssociatedObject.IsReadOnly && AssociatedObject.IsKeyboardFocusWithin)
            {
                SetCursorAtEnd();
            }
            if (IsFocused)
            {
                AssociatedObject.Focus();
            }
        }

        private void AssociatedObject_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetCursorAtEnd();
        }

        private void AssociatedObject_TextChanged(object sender, TextChangedEventArgs e)
        {
            ScrollToEnd();
        }

        private void ScrollToEnd()
        {
            // The offset is extent minus viewport: for example, 300 minus 200 gives 100, the
            // furthest scroll position.
            AssociatedObject.ScrollToHorizontalOffset(AssociatedObject.ExtentWidth - AssociatedObject.ViewportWidth);
        }

        private void SetCursorAtEnd()
        {
            // int.MaxValue is larger than any text length, which puts the caret after the last
            // character.
            AssociatedObject.CaretIndex = int.MaxValue;
        }
    }
}
