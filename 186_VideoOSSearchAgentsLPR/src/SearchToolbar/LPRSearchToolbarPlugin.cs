using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.Platform.Search;

namespace VideoOS.SearchAgents.LPR.SearchToolbar
{
	/// <summary>
	/// Implementation of a plugin that generates SearchToolbarPluginInstances showing up as buttons in the Search Results Toolbar.
	/// </summary>
	public class LPRAgentSearchToolbarPlugin : SearchToolbarPlugin
	{
		// Setting a unique Id for this plugin. 
		public override Guid Id { get; protected set; } = new Guid("60F5F979-F764-441B-AAD9-2A2946DAA6DB");

		/// <summary>
		/// The toolbar button only shows a message box; Init and Close have nothing to set up.
		/// </summary>
		public override string Name { get; protected set; } = "LPRAgent Search Toolbar Action";

		public override void Init()
		{
			return;
		}

		public override void Close()
		{
			return;
		}

		public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
		{
			return new LPRAgentSearchToolbarPluginInstance();
		}
	}

	/// <summary>
	/// A concrete implementation of a SearchToolbarPluginInstance.
	/// </summary>
	public class LPRAgentSearchToolbarPluginInstance : SearchToolbarPluginInstance
	{
		public override void Init()
		{
			return;
		}

		public override void Close()
		{
			return;
		}

		/// <summary>
		/// The selected results are not read.
		/// </summary>
		public override ActivateResult Activate(IEnumerable<SearchResultData> searchResults)
		{

			MessageBox.Show("Action clicked", "Action", MessageBoxButton.OK);
			return ActivateResult.Default;
		}
	}
}
