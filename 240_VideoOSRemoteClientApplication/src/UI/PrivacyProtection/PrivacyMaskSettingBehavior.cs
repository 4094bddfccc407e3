/*
 * Turns left-button drags on a canvas into edits of the tile grid held by the canvas's
 * PrivacyMaskControlViewModel DataContext. A press snapshots the mask and captures the mouse. Each
 * move redraws one transparent rectangle, maps it to whole tiles, and rewrites the mask as the
 * snapshot with those tiles set to IsMasking. Release or lost capture ends the drag, raises the
 * view model's mask-changed event only if a tile differs, and fires EditCompleted.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Xaml.Behaviors;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    public class PrivacyMaskSettingBehavior : Behavior<Canvas>
    {
        /// <summary>
        /// Sentinel meaning no press is in progress; double.MinValue lies outside any canvas
        /// position.
        /// </summary>
        private static readonly Point EmptyPoint = new Point(double.MinValue, double.MinValue);
        private bool _isMouseDown;
        private Point _mouseDownPosition;
        private RectangleGeometry _selectionRectangle;
        /// <summary>
        /// Mask as it was at press time. Every move starts again from it, so shrinking the
        /// rectangle restores tiles it no longer covers.
        /// </summary>
        private ObservableCollection<bool> _originalMask;
        /// <summary>
        /// True when the latest rectangle gives at least one tile a value different from the
        /// snapshot.
        /// </summary>
        private bool _maskChanged;
        /// <summary>
        /// Tile bounds of the last applied rectangle, with ends exclusive. A value of -1 means none
        /// yet, so the first move always applies.
        /// </summary>
        private int _previousLeftX;
        private int _previousRightX;
        private int _previousTopY;
        private int _previousBottomY;

        /// <summary>
        /// Called when the mouse-draw action of creating a region is finished.
        /// </summary>
        public event EventHandler EditCompleted;

        /// <inheritdoc />
        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
            AssociatedObject.MouseMove += OnMouseMove;
            AssociatedObject.MouseLeftButtonUp += OnMouseLeftButtonUp;
            AssociatedObject.LostMouseCapture += OnLostMouseCapture;
        }

        /// <inheritdoc />
        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.MouseMove -= OnMouseMove;
            AssociatedObject.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            AssociatedObject.LostMouseCapture -= OnLostMouseCapture;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount > 1)
            {
                // Ignore double-clicks
                return;
            }

            var canvas = (Canvas)sender;
            Keyboard.Focus(canvas);
            _mouseDownPosition = e.GetPosition(canvas);
            _isMouseDown = true;
            // The copy keeps later writes to Mask from altering the snapshot; a DataContext of
            // another type makes this cast throw.
            _originalMask = new ObservableCollection<bool>(((PrivacyMaskControlViewModel)canvas.DataContext).Mask);
            _previousLeftX = -1;
            _previousRightX = -1;
            _previousTopY = -1;
            _previousBottomY = -1;
            _maskChanged = false;
            canvas.CaptureMouse();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_isMouseDown)
            {
                var canvas = (Canvas)sender;
                var mousePosition = e.GetPosition(canvas);
                // Removes the previous drag rectangle, so the canvas holds at most one.
                canvas.Children.Clear();
                UpdateDragSelectionRect(canvas, _mouseDownPosition, mousePosition);
            }
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FinishMouseMoving((Canvas)sender);
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (_isMouseDown)
            {
                FinishMouseMoving((Canvas)sender);
            }
        }

        private void FinishMouseMoving(Canvas canvas)
        {
            if (_maskChanged)
            {
                ((PrivacyMaskControlViewModel)canvas.DataContext).InvokeMaskChangedEvent();
            }
            _mouseDownPosition = EmptyPoint;
            // The flag is cleared before ReleaseMouseCapture because the release raises
            // LostMouseCapture, and OnLostMouseCapture would otherwise finish the drag a second
            // time.
            _isMouseDown = false;
            _originalMask = null;
            canvas.ReleaseMouseCapture();
            canvas.Children.Clear();
            EditCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateDragSelectionRect(Canvas canvas, Point pt1, Point pt2)
        {
            // Clamps both corners to the canvas, since captured moves can report positions outside
            // it.
            pt1.X = (pt1.X < 0) ? 0 : pt1.X;
            pt1.X = (pt1.X > canvas.ActualWidth) ? canvas.ActualWidth : pt1.X;
            pt1.Y = (pt1.Y < 0) ? 0 : pt1.Y;
            pt1.Y = (pt1.Y > canvas.ActualHeight) ? canvas.ActualHeight : pt1.Y;
            pt2.X = (pt2.X < 0) ? 0 : pt2.X;
            pt2.X = (pt2.X > canvas.ActualWidth) ? canvas.ActualWidth : pt2.X;
            pt2.Y = (pt2.Y < 0) ? 0 : pt2.Y;
            pt2.Y = (pt2.Y > canvas.ActualHeight) ? canvas.ActualHeight : pt2.Y;

            double left, top, width, height;
            if (pt2.X < pt1.X)
            {
                left = pt2.X;
                width = pt1.X - pt2.X;
            }
            else
            {
                left = pt1.X;
                width = pt2.X - pt1.X;
            }

            if (pt2.Y < pt1.Y)
            {
                top = pt2.Y;
                height = pt1.Y - pt2.Y;
            }
            else
            {
                top = pt1.Y;
                height = pt2.Y - pt1.Y;
            }

            var dragRect = new Rectangle
            {
                Fill = Brushes.Transparent,
                Width = width,
                Height = height
            };

            Canvas.SetLeft(dragRect, left);
            Canvas.SetTop(dragRect, top);
            _selectionRectangle = new RectangleGeometry(new Rect(left, top, width, height));
            canvas.Children.Add(dragRect);
            ApplyDragSelectionRect(canvas);
        }

        private void ApplyDragSelectionRect(Canvas canvas)
        {
            if (_selectionRectangle != null)
            {
                var viewModel = (PrivacyMaskControlViewModel)canvas.DataContext;
                var width = (double)canvas.ActualWidth / viewModel.ColumnCount;
                var height = (double)canvas.ActualHeight / viewModel.RowCount;
                // Floor for the start and Ceiling for the end select every tile the rectangle
                // overlaps. Example: on a 640x320 canvas with 32x32 tiles, each tile is 20x10, so
                // a rectangle from (25,5) to (61,18) covers columns 1-3 and rows 0-1.
                var startRow = Convert.ToInt32(Math.Floor(_selectionRectangle.Rect.Top / height));
                var endRow = Convert.ToInt32(Math.Ceiling(_selectionRectangle.Rect.Bottom / height));
                var startColumn = Convert.ToInt32(Math.Floor(_selectionRectangle.Rect.Left / width));
                var endColumn = Convert.ToInt32(Math.Ceiling(_selectionRectangle.Rect.Right / width));
                // Moves that stay within the same tiles return early, skipping the full mask
                // rewrite.
                if (startRow == _previousTopY &&
                    endRow == _previousBottomY &&
                    startColumn == _previousLeftX &&
                    endColumn == _previousRightX)
                {
                    return;
                }

                _previousTopY = startRow;
                _previousBottomY = endRow;
                _previousLeftX = startColumn;
                _previousRightX = endColumn;

                // Writes in place rather than assigning a new collection, so the Mask instance is
                // kept.
                for (var i = 0; i < viewModel.RowCount * viewModel.ColumnCount; i++)
                {
                    viewModel.Mask[i] = _originalMask[i];
                }

                // Reset on each apply so the flag reflects only the current rectangle. Tiles that
                // already held IsMasking in the snapshot do not count as a change.
                _maskChanged = false;
                // The extra bounds keep indices inside the grid should an end bound exceed the
                // tile count.
                for (var row = startRow; row < endRow && row < viewModel.RowCount; row++)
                {
                    for (var column = startColumn; column < endColumn && column < viewModel.ColumnCount; column++)
                    {
                        var index = row * viewModel.ColumnCount + column;
                        if (!_maskChanged && viewModel.Mask[index] != viewModel.IsMasking)
                        {
                            _maskChanged = true;
                        }
                        viewModel.Mask[index] = viewModel.IsMasking ? true : false;
                    }
                }

                _selectionRectangle = null;
            }
        }
    }
}
