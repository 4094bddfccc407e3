/*
 * Opens the window for adding a new license plate or alias entry to a match list. The constructor
 * hands the shared base window an empty item of plate type, with one blank property per custom
 * field. It then binds the alias picker itself, once the aliases already in use are stored. On OK
 * it records telemetry and lets the base handler do the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.MatchLists.Converters;
using VideoOS.LPR.Plugin.LicensePlateStyles.Aliases;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
	internal sealed class AddLicensePlatesWindow : PutLicensePlatesWindow
	{
		private readonly IEnumerable<LicensePlateStyleAlias> _alreadyExistingAliases;

		/// <summary>
		/// The starting item's Properties are sorted by DisplayOrder and carry only ColumnIndex.
		/// For example, fields (DisplayOrder 2, column 5) and (DisplayOrder 1, column 3) give
		/// Properties for column 3, then column 5.
		/// </summary>
		internal AddLicensePlatesWindow(
			Guid listId,
			IList<LicensePlatePropertyDefinition> customFieldDefinitions,
			ILicensePlateListManager licensePlateListManager,
			ILicensePlateStyleAliasProvider licensePlateStyleAliasProvider,
			IEnumerable<LicensePlateStyleAlias> alreadyExistingAliases) : base(
			ClientStrings.AddLicensePlateItemsWindow_WindowTitle,
			ClientStrings.ChangeLicensePlateListContentsWindow_AddButton,
			listId,
			customFieldDefinitions,
			licensePlateListManager,
			new MatchListItemViewModel
			{
				MatchListItemType = MatchListItemType.LicensePlate,
				Properties = customFieldDefinitions
					.OrderBy(x => x.DisplayOrder)
					.Select(column => new LicensePlateProperty { ColumnIndex = column.ColumnIndex })
					.ToArray()
			},
			licensePlateStyleAliasProvider)
		{
			// The field must be set before the alias binding runs, because the override reads it.
			// That is why the binding is called here rather than from the base constructor.
			_alreadyExistingAliases = alreadyExistingAliases;

			BindCountryModulesWithLicensePlateAliases();
		}

		protected override void BindCountryModulesWithLicensePlateAliases()
		{
			Binding selectedValueBinding = new Binding(nameof(MatchListItemViewModel.Value))
			{
				Source = MatchListItem,
				Mode = BindingMode.TwoWay,
				Converter = new StringToIntegerConverter()
			};

			// Unlike the base version, which passes null, this passes the aliases that already
			// exist to the provider.
			MatchListAliasComboBox.ItemsSource = LicensePlateStyleAliasProvider.Get(_alreadyExistingAliases);
			MatchListAliasComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, selectedValueBinding);
		}

		protected override void OkButton_Click(object sender, RoutedEventArgs e)
		{
			// The telemetry event uses the item type as it stands when OK is clicked, before the
			// base handler runs.
			LicensePlateListManager.GetMatchListTelemetryClient().TrackLPRTabMatchListItemAdded(MatchListItem.MatchListItemType);

			base.OkButton_Click(sender, e);
		}
	}
}
