/*
 * Abstract behavior for a MultipleSelectComboBox that subscribes to CustomItemSelected and
 * Unloaded on attach and unsubscribes on detach. Each custom-item selection is handed to the
 * derived OnCustomItemSelected. Unloading detaches the behavior, so a control that loads again no
 * longer has it.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;
using VideoOS.UI.Common.WPF.MultipleSelectComboBoxControl;

namespace VideoOS.RemoteClient.AccessControl.UI
{
	/// <summary>
	/// Base class for custom item dialog controllers.
	/// </summary>
	public abstract class DialogControllerBase : Behavior<MultipleSelectComboBox>
	{
		/// <summary>
		/// Two-way by default, so values written with SetCurrentValue flow back to the bound
		/// source.
		/// </summary>
		public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
			"Binding", typeof(object), typeof(DialogControllerBase),
			new FrameworkPropertyMetadata(null,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public object Binding
		{
			get { return this.GetValue(BindingProperty); }
			set { this.SetValue(BindingProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			AssociatedObject.CustomItemSelected += this.AssociatedObject_CustomItemSelected;
			AssociatedObject.Unloaded += this.AssociatedObject_Unloaded;
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.CustomItemSelected -= this.AssociatedObject_CustomItemSelected;
			AssociatedObject.Unloaded -= this.AssociatedObject_Unloaded;
		}

        private void AssociatedObject_CustomItemSelected(object sender, CustomItemEventArgs e)
		{
			OnCustomItemSelected(e);
		}

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
		{
			// Detaching runs OnDetaching, which removes both handlers.
			Detach();
		}

		/// <summary>
		/// Implemented by each concrete controller.
		/// </summary>
		protected abstract void OnCustomItemSelected(CustomItemEventArgs e);
	}
}
