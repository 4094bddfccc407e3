using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using System.Windows.Controls;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
	// Partial code in xaml
	public partial class ShortcutTextBox
	{
		#region DependencyProperty
		internal bool IsKeySelected
		{
			get { return (bool)GetValue(IsKeySelectedProperty); }
			private set { SetValue(IsKeySelectedProperty, value); }
		}

		internal static readonly DependencyProperty IsKeySelectedProperty = DependencyProperty.Register("IsKeySelected", typeof(bool), typeof(ShortcutTextBox));

		internal Keys SelectedKey
		{
			get { return (Keys)GetValue(SelectedKeyProperty); }
			set { SetValue(SelectedKeyProperty, value); }
		}

		internal static readonly DependencyProperty SelectedKeyProperty = DependencyProperty.Register("SelectedKey", typeof(Keys), typeof(ShortcutTextBox),
			new FrameworkPropertyMetadata(OnSelectedKeyPropertyChanged));

		/// <summary>
		/// Called when <see cref="SelectedKeyProperty">SelectedKeyProperty</see> changes.
		/// </summary>
		/// <param name="d"></param>
		/// <param name="e"></param>
		private static void OnSelectedKeyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var parent = (ShortcutTextBox)d;
			var selectedKey = (Keys)e.NewValue;

			// Check if key > 0(Keys.None), implicit bool conversion.
			parent.SetValue(IsKeySelectedProperty, (int)selectedKey != 0);
		}
		#endregion

		public ShortcutTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Check if new key is accepted.
		/// </summary>
		private void ShortcutTextBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// If one or more modifier is held down.
			if (e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) ||
				e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control) ||
				e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Shift))
			{
				// Ignore pressed key if modifier is the only thing pressed
				if (e.Key != Key.LeftShift && e.Key != Key.RightShift &&
					e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl &&
					e.Key != Key.LeftAlt && e.Key != Key.RightAlt &&
					!(e.Key == Key.System &&
					(e.SystemKey == Key.LeftAlt ||
					e.SystemKey == Key.RightAlt ||
					e.SystemKey == Key.LeftShift ||
					e.SystemKey == Key.RightShift ||
					e.SystemKey == Key.LeftCtrl ||
					e.SystemKey == Key.RightCtrl)) &&
					// Ignore Shift+Number, Shift+Numpad, Shift+Letter and Alt+Numpad
					!(e.KeyboardDevice.Modifiers == ModifierKeys.Shift && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || (e.Key >= Key.A && e.Key <= Key.Z))) &&
					!(e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Alt) && (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)) &&
					!(e.Key == Key.System && (e.SystemKey >= Key.NumPad0 && e.SystemKey <= Key.NumPad9)))
				{
					SetKey(e);
				}
			}
			// Holding single key i.e. F8 without modifier.
			else if ((int)e.KeyboardDevice.Modifiers == 0)
			{
				// Only specific keys are allowed without modifier.
				// Function keys F2 to F24
				if (e.Key >= Key.F2 && e.Key <= Key.F24)
				{
					SetKey(e);	
				}
				else if (e.Key == Key.Back)
				{
					SelectedKey =  Keys.None;	// Unassigned key
				}
			}

			// Every key is marked handled, so the TextBox never receives typed text. It only shows
			// the captured key.
			e.Handled = true;
		}

		/// <summary>
		/// Converts a WPF <see cref="KeyEventArgs">KeyEventArgs</see> and sets 
		/// <see cref="SelectedKeyProperty">SelectedKeyProperty</see> to it.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs">KeyEventArgs</see>.</param>
		private void SetKey(KeyEventArgs e)
		{
			// The WPF key event is converted to a Windows Forms KeyData value, key plus modifier
			// flags, to match the Keys type used by the settings.
			SelectedKey = FormWPFKeyboardHandling.ConvertKeys(e).KeyData;
		}
	}
}
