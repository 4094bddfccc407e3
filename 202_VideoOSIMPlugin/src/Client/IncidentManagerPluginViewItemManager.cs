/*
 * Keeps the id of one configured plugin item for each view item and persists it as the
 * "SelectedGUID" property. PropertiesLoaded loads the plugin's item configurations and restores
 * the saved id. Setting SomeId stores and saves the id and looks up SomeName from the list. The
 * properties control reads ConfigItems and writes SomeId.
 */
using System;
using System.Collections.Generic;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.IM.Plugin.Client
{
	public class IncidentManagerPluginViewItemManager : ViewItemManager
	{
		private Guid _someid;
		private string _someName;
		private List<Item> _configItems;
		
		public IncidentManagerPluginViewItemManager() : base("IncidentManagerPluginViewItemManager") { }

        public override void PropertiesLoaded()
        {
			// Null when no id has been saved for this view item.
			string storedId = GetProperty("SelectedGUID");
			_configItems = VideoOS.Platform.Configuration.Instance.GetItemConfigurations(Constants.IncidentManagerPluginId, null, IncidentManagerPluginDefinition.IncidentManagerPluginKind);
			// Without both a saved id and a list, SomeId stays Guid.Empty.
			if (storedId != null && _configItems != null)
            {
				// new Guid throws if the stored text is not a GUID; going through the setter also
				// refreshes SomeName and saves again.
				SomeId = new Guid(storedId);
            }
        }

        public override PropertiesWpfUserControl GeneratePropertiesWpfUserControl()
		{
			return new IncidentManagerPluginPropertiesWpfUserControl(this);
		}

		public List<Item> ConfigItems => _configItems;

		public Guid SomeId
		{
			get { return _someid; }
			set
			{
				_someid = value;
				SetProperty("SelectedGUID", _someid.ToString());
				if (_configItems != null)
				{
					// There is no early exit, so the last matching item's name wins; with no
					// match, SomeName keeps its previous value.
					foreach (Item item in _configItems)
					{
						if (item.FQID.ObjectId == _someid)
						{
							SomeName = item.Name;
						}
					}
				}
				// Persists the SelectedGUID value set above.
				SaveProperties();
			}
		}

		public string SomeName
		{
			get { return _someName; }
			set { _someName = value; }
		}
	}
}
