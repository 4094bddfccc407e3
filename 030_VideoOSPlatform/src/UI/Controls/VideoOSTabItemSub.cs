/*
 * Adds a bool IsPressed dependency property to TabItem that the mouse overrides keep up to date.
 * It turns true on any mouse button down and false on mouse up or when the pointer leaves.
 * Pressing, leaving and re-entering while the button is still held therefore leaves it false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// VideoOSTabItemSub
    /// </summary>
    public class VideoOSTabItemSub : TabItem
    {
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty = DependencyProperty.Register("IsPressed", typeof(bool), typeof(VideoOSTabItemSub), new PropertyMetadata(false));

        /// <summary>
        /// 
        /// </summary>
        public bool IsPressed
        {
            get => (bool)GetValue(IsPressedProperty);
            set => SetValue(IsPressedProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Set after the base handler, so TabItem's own handling runs first. Because
            // OnMouseDown fires for every mouse button, this is set for right and middle clicks
            // too.
            IsPressed = true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears the flag even while a button is still held, so dragging off the tab drops the
            // pressed state.
            IsPressed = false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            // Clears the flag for a release inside the tab.
            IsPressed = false;
        }
    }
}
