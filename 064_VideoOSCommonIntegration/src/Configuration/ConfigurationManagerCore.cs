using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// The configuration object model over one <see cref="ConfigurationDataSet"/>: the recorders,
	/// hardware, devices, groups, rules, profiles and settings as objects whose edits change the rows
	/// of the dataset. A dynamic <see cref="IConfigurationDataSetLoader"/> fills the dataset on demand.
	/// </summary>
	public class ConfigurationManager
	{
		protected ConfigurationDataSet _configurationDataSet;
		private readonly IConfigurationDataSetLoader _configurationDataSetLoader;

		public ConfigurationManager(ConfigurationDataSet configurationDataSet)
			: this(configurationDataSet, new NoDynamicLoadDatasetLoader())
		{
		}

		public ConfigurationManager(ConfigurationDataSet configurationDataSet, IConfigurationDataSetLoader configurationDataSetLoader)
		{
			_configurationDataSet = configurationDataSet;
			_configurationDataSetLoader = configurationDataSetLoader;
		}

		public ConfigurationDataSet Dataset
		{
			get { return _configurationDataSet; }
		}
	}
}
