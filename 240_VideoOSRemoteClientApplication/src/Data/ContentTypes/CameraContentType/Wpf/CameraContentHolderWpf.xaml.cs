/*
 * Hosts a camera view item in WPF by placing the image viewer panel and an on-demand "camera not
 * available" control together in one grid, ContentPanel. Mouse presses on the holder become click,
 * double-click, middle-click and right-click events. While the not-available control is shown,
 * every other child of the grid is collapsed and its earlier visibility is kept in a dictionary.
 * Hiding the control restores those values. SetImageViewerControl must run before the image viewer
 * is shown, and Close undoes the mouse subscription, closes the child control and detaches the
 * viewer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.UI.Common.WPF.Utils.Converters;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.Wpf
{
    public class CameraContentHolderWpf : ImageViewerOverlayContentHolderWpf, ICameraContentHolderControl, IDragImageContentHolder
    {
        public Grid ContentPanel { get; set; } = new Grid();
        private CameraNotAvailable _cameraNoAvailableControl;
        /// <summary>
        /// Holds the visibility each other child had before the not-available control covered it.
        /// An entry lives only from a show until the matching hide.
        /// </summary>
        private Dictionary<UIElement, Visibility> _visibilityStates = new Dictionary<UIElement, Visibility>();


        public CameraContentHolderWpf()
        {
            MouseDown += new MouseButtonEventHandler(this.CameraContentHolderWpf_MouseDown);
            
        }
        public event EventHandler ClickEvent;

        protected virtual void FireClickEvent(EventArgs e)
        {
            if (ClickEvent != null)
                ClickEvent(this, e);
        }


        public event EventHandler DoubleClickEvent;

        protected virtual void FireDoubleClickEvent(EventArgs e)
        {
            if (DoubleClickEvent != null)
                DoubleClickEvent(this, e);
        }

        public event EventHandler RightClickEvent;

        protected virtual void FireRightClickEvent(EventArgs e)
        {
            if (RightClickEvent != null)
                RightClickEvent(this, e);
        }
              
        public event EventHandler MiddleClickEvent;
        protected virtual void FireMiddleClickEvent(EventArgs e)
        {
            if (MiddleClickEvent != null)
                MiddleClickEvent(this, e);
        }

        /// <summary>
        /// Left presses split on click count: exactly 1 fires a click and any higher count fires a
        /// double-click. A triple press fires the double-click event once more.
        /// </summary>
        private void CameraContentHolderWpf_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                if (e.ClickCount == 1)
                    FireClickEvent(e);
                else if (e.ClickCount > 1)
                    FireDoubleClickEvent(e);
            }
            else if (e.ChangedButton == MouseButton.Middle)
            {
                FireMiddleClickEvent(e);
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                FireRightClickEvent(e);
            }
        }

        /// <summary>
        /// The viewer panel must be in ContentPanel before ContentPanel becomes the holder's
        /// content, and the viewer is attached last.
        /// </summary>
        public void SetImageViewerControl(IImageViewerControlWithOverlay imageViewer)
        {
            AddToContentPanel(imageViewer.WpfPanel);
            SetContent(ContentPanel, "CameraViewItem");
            AttachImageViewer(imageViewer);
        }

        /// <summary>
        /// The control is created and added to the grid only on the first call; later calls reuse
        /// it and just change the message.
        /// </summary>
        public void ShowCameraNotAvailable(string message)
        {
            if (_cameraNoAvailableControl == null)
            {
                _cameraNoAvailableControl = new CameraNotAvailable();
                AddToContentPanel(_cameraNoAvailableControl);
            }
            _cameraNoAvailableControl.Text = message;
            // Because existing entries are never overwritten, calling this twice in a row keeps
            // each child's original visibility, not the Collapsed value set by the first call.
            CollapseOtherChildren(_cameraNoAvailableControl);
        }

        public void HideCameraNotAvailable()
        {
            // Nothing happens if the not-available control was never shown.
            if (_cameraNoAvailableControl != null)
            {
                _cameraNoAvailableControl.Text = string.Empty;
                ShowOtherChildren(_cameraNoAvailableControl);
            }
        }

        public override void Close()
        {
            // A new delegate with the same target and method equals the one added in the
            // constructor, so this removes that subscription.
            MouseDown -= new MouseButtonEventHandler(CameraContentHolderWpf_MouseDown);
            if (_cameraNoAvailableControl != null)
                _cameraNoAvailableControl.Close();
            base.Close();
            DetachImageViewer();
        }

        public BitmapSource GetDragOverlayImage()
        {
            return (ImageViewer?.GetCurrentDisplayedImageAsBitmap(false)).
                ConvertImageToBitmapSource();
        }

        private void AddToContentPanel(UIElement element)
        {
            // Every added element goes into row 1 of the grid, so the viewer panel and the
            // not-available control take the same cell and cover each other.
            Grid.SetRow(element, 1);
            ContentPanel.Children.Add(element);
        }

        private void CollapseOtherChildren(UIElement element)
        {
            element.Visibility = Visibility.Visible;
            foreach (UIElement existingElement in ContentPanel.Children)
            {
                if (!ReferenceEquals(existingElement, element))
                {
                    // The saved value is kept until the overlay is hidden.
                    if (!_visibilityStates.ContainsKey(existingElement))
                        _visibilityStates[existingElement] = existingElement.Visibility;
                    existingElement.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Example: a child that was Hidden before a show returns to Hidden here. A child added to
        /// the grid while the overlay was up has no saved entry and becomes Visible.
        /// </summary>
        private void ShowOtherChildren(FrameworkElement element)
        {
            element.Visibility = Visibility.Collapsed;
            foreach (UIElement existingElement in ContentPanel.Children)
            {
                if (!ReferenceEquals(existingElement, element))
                {
                    // restore to last value
                    if (_visibilityStates.ContainsKey(existingElement))
                    {
                        existingElement.Visibility = _visibilityStates[existingElement];
                        _visibilityStates.Remove(existingElement);
                    }
                    // no former value set, set visible
                    else
                    {
                        existingElement.Visibility = Visibility.Visible;
                    }
                }
            }
        }
    }
}
