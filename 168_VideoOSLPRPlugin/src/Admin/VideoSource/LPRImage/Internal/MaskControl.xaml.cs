/*
 * Draws a mask overlay over an image and lets the user edit it with the mouse. The current
 * MaskSettings is held in one property whose setter redraws the cursor, shaded mask and grid and
 * raises MaskChanged. The size-changed handler redraws the mask and grid because their geometry is
 * in pixels. A drag starts on button down, which snapshots the settings and captures the mouse.
 * Each mouse move then builds new settings from that snapshot and the drag rectangle, and button
 * up clears the drag state. Positions are stored in the settings as fractions of the control size
 * and converted to pixels only when drawing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage.Internal.ValueConverters;

#pragma warning disable 1591

namespace VideoOS.LPR.Plugin.Admin.VideoSource.LPRImage.Internal
{
	public partial class MaskControl : UserControl
	{
		/// <summary>
		/// The empty delegate lets the event be raised without a null check.
		/// </summary>
		public event EventHandler MaskChanged = delegate { };
		/// <summary>
		/// Semi-transparent fill for masked areas; the grid and drag-selection brushes below are
		/// also partly transparent, so the image stays visible beneath them.
		/// </summary>
		private Brush _maskBrush = new SolidColorBrush(Color.FromArgb(120, 255, 0, 0));
		private Brush _gridBrush = new SolidColorBrush(Color.FromArgb(150, 0, 0, 187));
		private Brush _selectionBrush = new SolidColorBrush(Color.FromArgb(96, 0, 0, 0));
		/// <summary>
		/// Sentinel meaning no drag is in progress; mouse move checks for it and button up restores
		/// it.
		/// </summary>
		private static readonly Point EmptyPoint = new Point(Double.MinValue, Double.MinValue);
		private Point _mouseDownPosition = EmptyPoint;
		/// <summary>
		/// Settings as they were when the drag started. Every move is applied to this copy, so the
		/// result reflects only the current drag rectangle instead of piling up earlier moves.
		/// </summary>
		private MaskSettings _beforeEditMaskSetting;

		public MaskControl()
		{
			InitializeComponent();
			// Sets the initial cursor; the control starts read-only, so there is no cross cursor
			// yet.
			UpdateCursor();
		}

		private bool __isReadOnly = true;

		public bool IsReadOnly
		{
			get { return __isReadOnly; }
			set
			{
				if (__isReadOnly != value)
				{
					__isReadOnly = value;
					UpdateCursor();
				}
			}
		}

		private bool __isGridVisible = true;

		public bool IsGridVisible
		{
			get { return __isGridVisible; }
			set
			{
				if (__isGridVisible != value)
				{
					__isGridVisible = value;
					UpdateGrid();
				}
			}
		}

		private MaskSettings __maskSettings = new NoMaskSettings();

		/// <summary>
		/// Assigning null stores a NoMaskSettings. Every subtype's Equals returns false for null,
		/// so assigning null always redraws and raises MaskChanged, even when no mask was set.
		/// </summary>
		public MaskSettings MaskSettings
		{
			get { return __maskSettings; }
			set
			{
				if (__maskSettings.Equals(value) == false)
				{
					if (value == null)
					{
						__maskSettings = new NoMaskSettings();
					}
					else
					{
						__maskSettings = value;
					}
					UpdateCursor();
					UpdateMask();
					UpdateGrid();
					MaskChanged(this, new EventArgs());
				}
			}
		}

		private void MaskControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateMask();
			UpdateGrid();
		}

		/// <summary>
		/// Starts a drag only when the control is editable and a mask type is set. A simple mask
		/// needs the left button, while a grid mask accepts left or right.
		/// </summary>
		private void _mouseCanvas_OnMouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (IsReadOnly)
			{
				return;
			}
			if (MaskSettings is NoMaskSettings)
			{
				return;
			}
			if ((MaskSettings is SimpleMaskSettings) && (e.LeftButton != MouseButtonState.Pressed))
			{
				return;
			}
			if ((MaskSettings is ComplexMaskSettings) && (e.LeftButton != MouseButtonState.Pressed) && (e.RightButton != MouseButtonState.Pressed))
			{
				return;
			}
			_mouseDownPosition = e.GetPosition(_mouseCanvas);
			_beforeEditMaskSetting = MaskSettings.Clone();
			// Capture keeps move and up events arriving when the pointer leaves the control;
			// positions outside it are clamped in mouse move.
			_mouseCanvas.CaptureMouse();
			// Applies the click at once, so a single click without moving changes the cells under
			// it.
			_mouseCanvas_OnMouseMove(sender, e);
		}

		private void _mouseCanvas_OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_mouseDownPosition != EmptyPoint)
			{
				Point mouseUpPosition = e.GetPosition(_mouseCanvas);
				// Both corners become fractions of the control size, clamped to 0..1, then sorted
				// so v1 ≤ v2 and h1 ≤ h2 whatever the drag direction.
				double v1 = Math.Max(0, Math.Min(1, Normalize(_mouseDownPosition.X, ActualWidth)));
				double h1 = Math.Max(0, Math.Min(1, Normalize(_mouseDownPosition.Y, ActualHeight)));
				double v2 = Math.Max(0, Math.Min(1, Normalize(mouseUpPosition.X, ActualWidth)));
				double h2 = Math.Max(0, Math.Min(1, Normalize(mouseUpPosition.Y, ActualHeight)));
				if (v1 > v2)
				{
					double temp = v1;
					v1 = v2;
					v2 = temp;
				}
				if (h1 > h2)
				{
					double temp = h1;
					h1 = h2;
					h2 = temp;
				}
				if (MaskSettings is SimpleMaskSettings)
				{
					// For a simple mask the dragged rectangle itself becomes the unshaded area.
					MaskSettings = new SimpleMaskSettings(v1, h1, v2 - v1, h2 - h1);
				}
				else if (MaskSettings is ComplexMaskSettings)
				{
					// A left drag sets cells true and a right drag sets them false; holding Ctrl,
					// Alt or Shift flips the value again.
					bool newValue = true;
					if (e.RightButton == MouseButtonState.Pressed)
					{
						newValue = !newValue;
					}
					if (((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
					    || ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
					    || ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
						)
					{
						newValue = !newValue;
					}
					ComplexMaskSettings beforeEditMaskSetting = (ComplexMaskSettings)_beforeEditMaskSetting;

					var tempMask = new System.Collections.Generic.List<bool>(beforeEditMaskSetting.Mask);
					// A row or column is touched if its span overlaps the drag range, edges
					// included. With 4 rows, h1 = h2 = 0.3 selects only row 1 (0.25 to 0.5), while
					// h1 = h2 = 0.25 touches rows 0 and 1.
					for (int row = 0; row < beforeEditMaskSetting.RowCount; row++)
					{
						if ((h1 <= ((1.0 / beforeEditMaskSetting.RowCount) * (row + 1)))
							&& (h2 >= ((1.0 / beforeEditMaskSetting.RowCount) * row)))
						{
							for (int column = 0; column < beforeEditMaskSetting.ColumnCount; column++)
							{
								if ((v1 <= ((1.0 / beforeEditMaskSetting.ColumnCount) * (column + 1)))
									&& (v2 >= ((1.0 / beforeEditMaskSetting.ColumnCount) * column)))
								{
									// Cells are stored row by row, so with 4 columns cell (row 2,
									// column 1) is index 9; the remove and insert replace that
									// single value.
									int index = (row * beforeEditMaskSetting.ColumnCount) + column;

									tempMask.RemoveAt(index);
									tempMask.Insert(index, newValue);
								}
							}
						}
					}
					MaskSettings = new ComplexMaskSettings(beforeEditMaskSetting.ColumnCount, beforeEditMaskSetting.RowCount, tempMask);
					{
						// Draws the drag highlight snapped outward to whole cells. With 4 columns
						// (0.25 each), v1 = 0.3 and v2 = 0.6 give 0.25 to 0.75, and the right and
						// bottom edges are capped at 1.
						_selectionCanvas.Children.Clear();
						double columnWidth = 1.0 / beforeEditMaskSetting.ColumnCount;
						double rowHeight = 1.0 / beforeEditMaskSetting.RowCount;
						double v1a = v1 - (v1 % columnWidth);
						double h1a = h1 - (h1 % rowHeight);
						double v2a = Math.Min(1, v2 - (v2 % columnWidth) + columnWidth);
						double h2a = Math.Min(1, h2 - (h2 % rowHeight) + rowHeight);
						Path path = new Path();
						path.Data = new RectangleGeometry(new Rect(
							DeNormalize(v1a, ActualWidth),
							DeNormalize(h1a, ActualHeight),
							DeNormalize(v2a - v1a, ActualWidth),
							DeNormalize(h2a - h1a, ActualHeight)));
						path.Fill = _selectionBrush;
						path.SnapsToDevicePixels = true;
						_selectionCanvas.Children.Add(path);
					}
				}
			}
		}

		/// <summary>
		/// Ends the drag and removes the highlight; the settings built during the last move stay in
		/// place.
		/// </summary>
		private void _mouseCanvas_OnMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			_mouseDownPosition = EmptyPoint;
			_beforeEditMaskSetting = null;
			_mouseCanvas.ReleaseMouseCapture();
			_selectionCanvas.Children.Clear();
		}

		private void UpdateCursor()
		{
			// Shows the cross cursor only when editing is possible; null lets the default cursor
			// apply.
			_mouseCanvas.Cursor = (IsReadOnly || (MaskSettings is NoMaskSettings)) ? null : Cursors.Cross;
		}

		/// <summary>
		/// Rebuilds the shaded overlay in pixels from the current size; with no mask the path gets
		/// no geometry and draws nothing.
		/// </summary>
		private void UpdateMask()
		{
			_maskCanvas.Children.Clear();
			Geometry geometry = null;
			if (MaskSettings is NoMaskSettings)
			{
			}
			else if (MaskSettings is SimpleMaskSettings)
			{
				SimpleMaskSettings maskSettings = (SimpleMaskSettings)MaskSettings;
				var rectangle1 = new RectangleGeometry(new Rect(0, 0, ActualWidth, ActualHeight));
				var rectangle2 = new RectangleGeometry(new Rect(
					DeNormalize(maskSettings.X, ActualWidth),
					DeNormalize(maskSettings.Y, ActualHeight),
					DeNormalize(maskSettings.Width, ActualWidth),
					DeNormalize(maskSettings.Height, ActualHeight)));
				// Excluding the rectangle from the full area shades everything outside the chosen
				// rectangle.
				geometry = new CombinedGeometry(GeometryCombineMode.Exclude, rectangle1, rectangle2);
			}
			else if (MaskSettings is ComplexMaskSettings)
			{
				var geometryGroup = new GeometryGroup();
				ComplexMaskSettings maskSettings = (ComplexMaskSettings)MaskSettings;
				double columnWidth = (ActualWidth / maskSettings.ColumnCount);
				double rowHeight = (ActualHeight / maskSettings.RowCount);
				for (int row = 0; row < maskSettings.RowCount; row++)
				{
					for (int column = 0; column < maskSettings.ColumnCount; column++)
					{
						// Cells set to false are shaded and true cells stay clear.
						if (maskSettings.Mask[(row * maskSettings.ColumnCount) + column] == false)
						{
							geometryGroup.Children.Add(new RectangleGeometry(new Rect(
								column * columnWidth,
								row * rowHeight,
								columnWidth,
								rowHeight)));
						}
					}
				}
				geometry = geometryGroup;
			}

			Path path = new Path();
			path.Data = geometry;
			path.Fill = _maskBrush;
			path.SnapsToDevicePixels = true;
			_maskCanvas.Children.Add(path);
		}

		/// <summary>
		/// Only a grid mask has a grid. Lines are one pixel wide at the interior cell borders,
		/// truncated to whole pixels, so a 400-pixel-wide control with 4 columns gets lines at x =
		/// 100, 200 and 300.
		/// </summary>
		private void UpdateGrid()
		{
			_gridCanvas.Children.Clear();
			if (IsGridVisible && (MaskSettings is ComplexMaskSettings))
			{
				var geometryGroup = new GeometryGroup();
				geometryGroup.FillRule = FillRule.Nonzero;
				ComplexMaskSettings complexMaskSettings = (ComplexMaskSettings)MaskSettings;
				double columnWidth = (ActualWidth / complexMaskSettings.ColumnCount);
				double rowHeight = (ActualHeight / complexMaskSettings.RowCount);
				for (int column = 1; column < complexMaskSettings.ColumnCount; column++)
				{
					var rectangle = new RectangleGeometry(new Rect(
						// ReSharper disable once PossibleLossOfFraction
						(int)(columnWidth * column), 0, 1, ((int)ActualHeight)));
					geometryGroup.Children.Add(rectangle);
				}
				for (int row = 1; row < complexMaskSettings.RowCount; row++)
				{
					var rectangle = new RectangleGeometry(new Rect(
						0,
						// ReSharper disable once PossibleLossOfFraction
						(int)((rowHeight * row)), ((int)ActualWidth), 1));
					geometryGroup.Children.Add(rectangle);
				}
				var path = new Path();
				path.Data = geometryGroup;
				path.Fill = _gridBrush;
				path.SnapsToDevicePixels = true;
				_gridCanvas.Children.Add(path);
			}
		}

		/// <summary>
		/// Converts a pixel position to a fraction of the given size, e.g. 150 of 600 gives 0.25;
		/// DeNormalize below does the reverse.
		/// </summary>
		private static double Normalize(double value, double valueMax)
		{
			return (value / valueMax);
		}

		private static double DeNormalize(double value, double valueMax)
		{
			return (valueMax * value);
		}
	}
}

#pragma warning restore 1591
