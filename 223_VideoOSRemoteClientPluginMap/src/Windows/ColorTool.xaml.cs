/*
 * A WPF user control that wraps an inner color picker, _cPicker, and exposes its colors, color
 * type and gradient switch through pass-through properties, several of them write-only. It relays
 * the picker's advanced-visibility and color-changed notifications as its own events, with itself
 * as sender, and raises a help event on F1. The constructor calls InitializeComponent before
 * touching _cPicker, then seeds default colors and subscribes to the picker.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Markup;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
	/// <summary>
	/// Interaction logic for ColorTool.xaml
	/// </summary>
	public partial class ColorTool : UserControl
	{
		public delegate void HelpEventHandler(object sender, EventArgs e);

		public event HelpEventHandler OnHelp;

		public enum ColorType
		{
			ForegroundOnly,
			BackgroundOnly,
			ForegroundAndBackground
		}

		public ColorTool()
		{
			InitializeComponent();

			// Initializes placeholder colors options
			_cPicker.SelectedForegroundColor = Colors.Black;
			// The default background is a vertical white-to-transparent gradient. It is set on the
			// picker's internal brush property rather than the public SelectedBackgroundBrush.
			_cPicker.SelectedBackgroundBrushInternal = new LinearGradientBrush(
				Colors.White, Colors.Transparent, new Point(0, 0), new Point(0, 10));

			_cPicker.OnAdvancedVisibilityChanged += _cPicker_OnAdvancedVisibilityChanged;
			_cPicker.SelectedColorChanged += _cPicker_SelectedColorChanged;
		}

		public Color SelectedForegroundColor
		{
			get { return _cPicker.SelectedForegroundColor; }
			set { _cPicker.SelectedForegroundColor = value; }
		}

		public Brush SelectedBackgroundBrush
		{
			get { return _cPicker.SelectedBackgroundBrush; }
			set { _cPicker.SelectedBackgroundBrush = value; }
		}

		/// <summary>
		/// These setters have no getters, so callers can push values into the picker but never read
		/// them back through this control.
		/// </summary>
		public Color SelectedPickcolor { set { _cPicker.SelectedPickcolor = value; } }
		public Color SelectedPickcolorBackground { set { _cPicker.SelectedPickcolorBackground = value; } }
		public Color SelectedPickcolorForeground { set { _cPicker.SelectedPickcolorForeground = value; } }

		public ColorType SelectedColorType { get => _cPicker.ColorType;
			set => _cPicker.ColorType = value;
		}

		public bool EnableGradient
		{
			set => _cPicker.EnableGradient = value;
		}

		private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Only F1 with at least one subscriber raises OnHelp; any other key is ignored here.
			if (e.Key == Key.F1 && OnHelp != null)
			{
				OnHelp(this, new EventArgs());
			}
		}

		internal bool IsPickingBackgroundColor
		{
			get { return _cPicker.IsPickingBackgroundColor; }
		}

		public delegate void AdvancedVisibilityChangedEventHandler(object sender, bool advancedVisible);

		public event AdvancedVisibilityChangedEventHandler OnAdvancedVisibilityChanged;

		private void _cPicker_OnAdvancedVisibilityChanged(object sender, bool advancedVisible)
		{
			// The event is re-raised with this control as sender, so listeners see the wrapper
			// rather than the inner picker.
			OnAdvancedVisibilityChanged?.Invoke(this, advancedVisible);
		}

		public delegate void SelectedColorChangedEventHanlder(object sender, EventArgs e);

		public event SelectedColorChangedEventHanlder OnSelectedColorChanged;

		private void _cPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
		{
			OnSelectedColorChanged?.Invoke(this, new EventArgs());

			// Marking the routed event handled stops it from bubbling further. Ancestors then
			// learn of the change only through OnSelectedColorChanged, which carries no color
			// value.
			e.Handled = true;
		}
	}
}
