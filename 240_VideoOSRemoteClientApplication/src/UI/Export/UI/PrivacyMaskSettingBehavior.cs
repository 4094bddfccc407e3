using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Interactivity;
using VideoOS.RemoteClient.Application.UI.Export.GeneralSection;

namespace VideoOS.RemoteClient.Application.UI.Export.UI
{
	/// <summary>
	/// Attaches to a Canvas whose DataContext must be a PrivacyMaskControlViewModel. Mask is a
	/// row-major grid of RowCount * ColumnCount cells.
	/// </summary>
	public class PrivacyMaskSettingBehavior : Behavior<Canvas>
	{
		#region PrivateFields
		private bool _isMouseDown;
		private bool _isKeyDown;
		private Point _mouseDownPosition;
		private RectangleGeometry _selectionRectangle;
		private ObservableCollection<bool> _originalMask;
		private bool _maskChanged;
		/// <summary>
		/// These are the cell bounds last applied. Mask work is skipped while a drag stays within
		/// the same cells.
		/// </summary>
		private int _previousLeftX = 0, _previousRightX = 0, _previousTopY = 0, _previousBottomY = 0;
		/// <summary>
		/// Marks that no drag is in progress.
		/// </summary>
		private static readonly Point EmptyPoint = new Point(Double.MinValue, Double.MinValue);
		#endregion

		#region ProtectedFields

		protected override void OnAttached()
		{
			AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
			AssociatedObject.MouseMove += OnMouseMove;
			AssociatedObject.MouseLeftButtonUp += OnMouseLeftButtonUp;
			AssociatedObject.KeyDown += OnKeyDown;
			AssociatedObject.KeyUp += OnKeyUp;
		}
		#endregion

		#region Private Methods

		#region Event Handling
		#region OnMouseLeftButtonDown
		/// <summary>
		/// Handles the mouse button down.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
		private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A double click does not start a new drag.
			if (e.ClickCount > 1)
				return;

			var canvas = (Canvas)sender;
			// The canvas takes focus so the Ctrl key events reach the handlers below.
			Keyboard.Focus(canvas);
			_mouseDownPosition = e.GetPosition(canvas);
			_isMouseDown = true;
			_previousLeftX = _previousRightX = _previousTopY = _previousBottomY = -1;

			// save original mask in case user move mouse out of canvas
			_originalMask = new ObservableCollection<bool>(((PrivacyMaskControlViewModel)canvas.DataContext).Mask);
			// Capture keeps move and up events coming when the pointer leaves the canvas. The
			// points are clamped in UpdateDragSelectionRect.
			canvas.CaptureMouse();	
		}
		#endregion

		#region OnMouseMove
		/// <summary>
		/// Handles the mouse move.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_isMouseDown)
			{
				var canvas = (Canvas)sender;
				var pt = e.GetPosition(canvas);
				// Keeps only the current selection rectangle on the canvas.
				canvas.Children.Clear();

				UpdateDragSelectionRect(canvas, _mouseDownPosition, pt);
			}
		}
		#endregion

		#region OnMouseLeftButtonUp
		/// <summary>
		/// Handles the mouse button up.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs"/> instance containing the event data.</param>
		private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			var canvas = (Canvas)sender;
			// The change event fires at most once per drag, and only if some cell ended up
			// different from the snapshot.
			if (_maskChanged)
				((PrivacyMaskControlViewModel)canvas.DataContext).InvokeMaskChangedEvent();

			_mouseDownPosition = EmptyPoint;
			_isMouseDown = false;
			_originalMask = null;

			canvas.ReleaseMouseCapture();
			canvas.Children.Clear();
		}
		#endregion

		#region OnKeyDown
		/// <summary>
		/// Handles the KeyDown event of canvas.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// _isKeyDown stops keyboard auto-repeat from toggling the mode again. KeyUp toggles it
			// back, so masking is inverted only while Ctrl is held.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && !_isKeyDown)
			{
				var dataContext = (PrivacyMaskControlViewModel)((Canvas)sender).DataContext;
				dataContext.IsMasking = !dataContext.IsMasking;
				_isKeyDown = true;
			}
		}
		#endregion

		#region OnKeyUp
		/// <summary>
		/// Handles the KeyUp event of canvas.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
			{
				var dataContext = (PrivacyMaskControlViewModel)((Canvas)sender).DataContext;
				dataContext.IsMasking = !dataContext.IsMasking;
				_isKeyDown = false;
			}
		}
		#endregion
		#endregion

		#region DragRect
		#region UpdateDragSelectionRect
		private void UpdateDragSelectionRect(Canvas canvas, Point pt1, Point pt2)
		{
			// Both corners are clamped to the canvas so the cell indexes stay within the grid.
			pt1.X = pt1.X < 0 ? 0 : pt1.X;
			pt1.X = pt1.X > canvas.ActualWidth ? canvas.ActualWidth : pt1.X;
			pt1.Y = pt1.Y < 0 ? 0 : pt1.Y;
			pt1.Y = pt1.Y > canvas.ActualHeight ? canvas.ActualHeight : pt1.Y;
			pt2.X = pt2.X < 0 ? 0 : pt2.X;
			pt2.X = pt2.X > canvas.ActualWidth ? canvas.ActualWidth : pt2.X;
			pt2.Y = pt2.Y < 0 ? 0 : pt2.Y;
			pt2.Y = pt2.Y > canvas.ActualHeight ? canvas.ActualHeight : pt2.Y;

			// make sure pt1 is top-left and pt2 is bottom-right
			double x, y, w, h;

			if (pt2.X < pt1.X)
			{
				x = pt2.X;
				w = pt1.X - pt2.X;
			}
			else
			{
				x = pt1.X;
				w = pt2.X - pt1.X;
			}

			if (pt2.Y < pt1.Y)
			{
				y = pt2.Y;
				h = pt1.Y - pt2.Y;
			}
			else
			{
				y = pt1.Y;
				h = pt2.Y - pt1.Y;
			}

			// The transparent rectangle only marks the drag area. The cells are changed in
			// ApplyDragSelectionRect.
			var rect = new Rectangle { Fill = Brushes.Transparent, Width = w, Height = h};
			Canvas.SetLeft(rect, x);
			Canvas.SetTop(rect, y);

			_selectionRectangle = new RectangleGeometry(new Rect(x, y, w, h));
			
			// Add the rectangle to the canvas.
			canvas.Children.Add(rect);
			ApplyDragSelectionRect(canvas);
		}
		#endregion

		#region ApplyDragSelectionRect
		private void ApplyDragSelectionRect(Canvas canvas)
		{
			// Ignore the click if there is no rectangle.
			if (_selectionRectangle == null)
				return;
			
			var dataContext = (PrivacyMaskControlViewModel)canvas.DataContext;

			// Example: a width of 320 with 16 columns gives 20 px cells. Left 30 floors to column
			// 1 and Right 65 ceils to 4, so columns 1 to 3 are covered.
			double gridWidth = canvas.ActualWidth / dataContext.ColumnCount;
			double gridHeight = canvas.ActualHeight / dataContext.RowCount;

			var top = Convert.ToInt32(Math.Floor(_selectionRectangle.Rect.Top / gridHeight));
			var bottom = Convert.ToInt32(Math.Ceiling(_selectionRectangle.Rect.Bottom / gridHeight));
			var left = Convert.ToInt32(Math.Floor(_selectionRectangle.Rect.Left / gridWidth));
			var right = Convert.ToInt32(Math.Ceiling(_selectionRectangle.Rect.Right / gridWidth));

			// only refresh when block number changed
			if (top != _previousTopY || bottom != _previousBottomY || left != _previousLeftX || right != _previousRightX )
			{
				_previousTopY = top;
				_previousBottomY = bottom;
				_previousLeftX = left;
				_previousRightX = right;
			}
			else
				return;

			// Every cell is reset to the snapshot first, so shrinking the rectangle unmasks cells
			// it no longer covers.
			var count = dataContext.RowCount * dataContext.ColumnCount;
			for (int i = 0; i < count; i++)
			{
				dataContext.Mask[i] = _originalMask[i]; // restore
			}

			_maskChanged = false;
			// The extra count limits keep index inside Mask even when the ceiling reaches the grid
			// edge.
			for (int j = top; j < bottom && j < dataContext.RowCount; j++)
			{
				for (int i = left; i < right && i < dataContext.ColumnCount; i++)
				{
					int index = j * dataContext.ColumnCount + i;
					// Compared against the restored snapshot, so _maskChanged is true only if this
					// rectangle alters some cell.
					if (!_maskChanged && dataContext.Mask[index] != dataContext.IsMasking)
						_maskChanged = true;
					dataContext.Mask[index] = dataContext.IsMasking;
				}
			}
			// Cleared so a call without a new rectangle does nothing.
			_selectionRectangle = null;
		}
		#endregion
		#endregion
		#endregion
	}
}
