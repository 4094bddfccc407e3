/*
 * Lets the user pick one configured plugin item for a view item. Init fills the combo box from the
 * manager's ConfigItems and preselects the entry whose ObjectId equals the manager's SomeId.
 * Changing the selection writes the chosen ObjectId back to SomeId, which stores it in the view
 * item's properties. ComboBoxNode wraps each Item so the combo box shows its Name.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
	/// <summary>
	/// Interaction logic for IncidentManagerPluginPropertiesWpfUserControl.xaml
	/// </summary>
	public partial class IncidentManagerPluginPropertiesWpfUserControl : PropertiesWpfUserControl
	{
		/// <summary>
		/// The manager both supplies the item list and receives the chosen id.
		/// </summary>
		private readonly IncidentManagerPluginViewItemManager _viewItemManager;

		public IncidentManagerPluginPropertiesWpfUserControl(IncidentManagerPluginViewItemManager viewItemManager)
		{
			_viewItemManager = viewItemManager;
			InitializeComponent();
		}

		public override void Init()
		{
			// With no configuration list, the combo box is left unfilled and nothing is
			// preselected.
			if (_viewItemManager.ConfigItems != null)
			{
				FillContent(_viewItemManager.ConfigItems, _viewItemManager.SomeId);
			}
		}

		internal void FillContent(List<Item> config, Guid selectedId)
		{
			// Fill combo box
			comboBoxID.Items.Clear();

			ComboBoxNode selectedItem = null;
			foreach (Item item in config)
			{
				ComboBoxNode node = new ComboBoxNode(item);
				comboBoxID.Items.Add(node);

				// If several items share selectedId, the last one is selected; if none match (for
				// example Guid.Empty), no entry is selected.
				if (node.Item.FQID.ObjectId == selectedId)
				{
					selectedItem = node;
				}
			}

			if (selectedItem != null)
			{
				comboBoxID.SelectedItem = selectedItem;
			}
		}

		private void comboBoxID_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// Assigning SomeId also resolves SomeName and saves the view item properties.
			_viewItemManager.SomeId = ((ComboBoxNode)comboBoxID.SelectedItem).Item.FQID.ObjectId;
		}
	}

	internal class ComboBoxNode
	{
		internal Item Item { get; private set; }

		internal ComboBoxNode(Item item)
		{
			Item = item;
		}

		/// <summary>
		/// The combo box shows this text for each node.
		/// </summary>
		public override string ToString()
		{
			return Item.Name;
		}
	}
}
