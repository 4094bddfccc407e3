/*
 * Provides the shared WPF dialog for creating or changing one match-list item. The item is either
 * a typed license plate or an alias picked from a combo box, plus values for the list's custom
 * fields. The constructor checks its arguments and makes the window its own DataContext. It then
 * wires bindings in a set order so that every control reads and writes the one MatchListItem view
 * model in place. Choosing a different item type toggles which value control is visible.
 * Subclasses supply the OK handler, can use the empty-value check, and can keep the window open
 * through CancelClosing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
	/// <summary>
	/// Interaction logic for ChangeLicensePlateListContentsWindow.xaml
	/// </summary>
	internal abstract partial class ChangeLicensePlateListContentsWindow : Window, INotifyPropertyChanged
	{
		private bool _isMatchListAliasComboBoxVisible;
		private bool _isMatchListItemValueTextBoxVisible;
		private string _okButtonText;
		private bool _isMatchItemPropertiesItemControlVisible;
		protected readonly Guid ListId;
		protected readonly ILicensePlateListManager LicensePlateListManager;
		protected readonly MatchListItemViewModel MatchListItem;
		protected readonly ILicensePlateStyleAliasProvider LicensePlateStyleAliasProvider;
		/// <summary>
		/// Subclasses set this to keep the window open; Window_Closing copies it into the closing
		/// event's Cancel flag.
		/// </summary>
		protected bool CancelClosing;

		protected ChangeLicensePlateListContentsWindow(
			string windowTitle,
			string validateButtonText,
			Guid listId,
			IList<LicensePlatePropertyDefinition> customFieldDefinitions,
			ILicensePlateListManager licensePlateListManager,
			MatchListItemViewModel initialMatchListItem,
			ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider)
		{
			windowTitle.NullCheck();
			validateButtonText.NullCheck();
			licensePlateListManager.NullCheck();
			customFieldDefinitions.NullCheck();
			initialMatchListItem.NullCheck();

			// InitializeComponent must run first, because the named controls used by the Bind
			// methods are created by it.
			InitializeComponent();

			DataContext = this;

			ClientControl.Instance.RegisterUIControlForAutoTheming(this);

			ListId = listId;
			CustomFieldDefinitions = new ObservableCollection<LicensePlatePropertyDefinition>(customFieldDefinitions);
			LicensePlateListManager = licensePlateListManager;
			MatchListItem = initialMatchListItem;
			LicensePlateStyleAliasProvider = licensePlateStyleAliasProvider;

			Title = windowTitle;
			OkButtonText = validateButtonText;

			// BindMatchListItemType must come before SwitchValueControls, which casts the type
			// combo's SelectedValue and so needs it to be set. SwitchValueControls clears the text
			// box before BindValue attaches it, so the item's initial Value is not overwritten.
			// BindCountryModulesWithLicensePlateAliases is not called here; subclasses call it
			// once their own state is ready.
			BindMatchListItemType();
			SwitchValueControls();
			BindValue();
			BindCustomValues();
		}

		public bool IsMatchListAliasComboBoxVisible
		{
			get { return _isMatchListAliasComboBoxVisible; }
			set
			{
				_isMatchListAliasComboBoxVisible = value;
				NotifyPropertyChanged();
			}
		}

		public bool IsMatchListItemValueTextBoxVisible
		{
			get { return _isMatchListItemValueTextBoxVisible; }
			set
			{
				_isMatchListItemValueTextBoxVisible = value;
				NotifyPropertyChanged();
			}
		}

		public string OkButtonText
		{
			get { return _okButtonText; }
			set
			{
				_okButtonText = value;
				NotifyPropertyChanged();
			}
		}

		public bool IsMatchItemPropertiesItemControlVisible
		{
			get { return _isMatchItemPropertiesItemControlVisible; }
			set
			{
				_isMatchItemPropertiesItemControlVisible = value;
				NotifyPropertyChanged();
			}
		}

		public ObservableCollection<LicensePlatePropertyDefinition> CustomFieldDefinitions { get; }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Returns true, after showing an error box and marking the routed event handled, when the
		/// item's Value is null or empty. Callers should stop processing on true.
		/// </summary>
		protected bool CheckForEmptyRegistrationNumbers(RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(MatchListItem.Value))
			{
				MessageBox.Show(this, ClientStrings.ChangeLicensePlateListContentsWindow_ErrorPopupMessage,
					ClientStrings.ChangeLicensePlateListContentsWindow_ErrorPopupTitle, MessageBoxButton.OK,
					MessageBoxImage.Hand,
					MessageBoxResult.OK);
				e.Handled = true;

				return true;
			}

			return false;
		}

		protected LicensePlateInfo CreateLicensePlateInfo()
		{
			var viewModelConverter = new LicensePlateInfoToMatchListItemViewModelConverter(LicensePlateStyleAliasProvider);
			return LicensePlateInfoToMatchListItemViewModelConverter.ConvertBack(MatchListItem);
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			e.Cancel = CancelClosing;
		}

		/// <summary>
		/// A null selection is ignored. Otherwise the new type is written to the item and the value
		/// controls are switched.
		/// </summary>
		private void MatchListItemTypeOnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (MatchListItemTypeComboBox.SelectedValue != null)
			{
				MatchListItem.MatchListItemType = (MatchListItemType)MatchListItemTypeComboBox.SelectedValue;
				SwitchValueControls();
			}
		}

		/// <summary>
		/// Once BindValue has run, clearing the text box pushes an empty string into
		/// MatchListItem.Value through the two-way binding. Changing the type therefore discards
		/// the previous value.
		/// </summary>
		private void SwitchValueControls()
		{
			MatchListItemValueTextBox.Clear();
			IsMatchListAliasComboBoxVisible = (MatchListItemType)MatchListItemTypeComboBox.SelectedValue == MatchListItemType.Alias;
			IsMatchListItemValueTextBoxVisible = (MatchListItemType)MatchListItemTypeComboBox.SelectedValue == MatchListItemType.LicensePlate;
		}

		private void BindMatchListItemType()
		{
			MatchListItemTypeComboBox.SelectedValue = (int)MatchListItem.MatchListItemType;
		}

		private void BindValue()
		{
			Binding textBinding = new Binding(nameof(MatchListItemViewModel.Value))
			{
				Source = MatchListItem, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			};

			MatchListItemValueTextBox.SetBinding(TextBox.TextProperty, textBinding);
		}

		/// <summary>
		/// The properties list is shown only when the item has at least one property. This requires
		/// Properties to be non-null.
		/// </summary>
		private void BindCustomValues()
		{
			IsMatchItemPropertiesItemControlVisible = MatchListItem.Properties.Length > 0;
			Binding binding = new Binding
			{
				Source = MatchListItem.Properties,
				ConverterParameter = CustomFieldDefinitions
			};

			MatchItemProperties.SetBinding(ItemsControl.ItemsSourceProperty, binding);
		}

		/// <summary>
		/// Binds the alias combo's selected value to the item's Value through a string-to-integer
		/// converter, so a chosen alias is stored as a string Value. This base version asks the
		/// provider with null.
		/// </summary>
		protected virtual void BindCountryModulesWithLicensePlateAliases()
		{
			Binding selectedValueBinding = new Binding(nameof(MatchListItemViewModel.Value))
			{
				Source = MatchListItem,
				Mode = BindingMode.TwoWay,
				Converter = new Converters.StringToIntegerConverter()
			};

			MatchListAliasComboBox.ItemsSource = LicensePlateStyleAliasProvider.Get(null);
			MatchListAliasComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, selectedValueBinding);
		}

		/// <summary>
		/// CallerMemberName fills in the calling property's name, so each setter raises the change
		/// notification for itself.
		/// </summary>
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected abstract void OkButton_Click(object sender, RoutedEventArgs e);
	}
}
