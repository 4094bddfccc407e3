/*
 * Wraps a caller-supplied callback as a search toolbar plugin. The plugin keeps a title, tooltip,
 * callback and the provider ids it supports. Each instance it generates gets the same title,
 * tooltip and callback, and forwards the selected search results to that callback when activated.
 * Init and Close do nothing at either level, and Id and Name are fixed empty values.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Search;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
	internal class SCSearchToolbarPlugin : SearchToolbarPlugin
	{
		private readonly string _title;
		private readonly string _toolTip;
		private readonly Action<IEnumerable<SearchResultData>> _action;

		public override Guid Id { get; } = Guid.Empty;
		public override string Name { get; } = string.Empty;

		public override IEnumerable<Guid> SupportedSearchProviderPluginIds { get; }

		public SCSearchToolbarPlugin(string title, string toolTip, Action<IEnumerable<SearchResultData>> action, IEnumerable<Guid> supportedSearchProviderIds)
		{
			_title = title;
			_toolTip = toolTip;
			_action = action;
			SupportedSearchProviderPluginIds = supportedSearchProviderIds;
		}

		public override void Init() { }

		public override void Close() { }

		public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
		{
			// A new instance is created on every call, but all of them share the one callback.
			return new SCSearchToolbarPluginInstance(_title, _toolTip, _action);
		}

		private class SCSearchToolbarPluginInstance : SearchToolbarPluginInstance
		{
			private readonly Action<IEnumerable<SearchResultData>> _action;

			public SCSearchToolbarPluginInstance(string title, string toolTip, Action<IEnumerable<SearchResultData>> action)
			{
				Title = title;
				Tooltip = toolTip;
				_action = action;
			}

			public override void Init() { }

			public override void Close() { }

			public override void Activate(IEnumerable<SearchResultData> searchResults)
			{
				// The results go to the callback exactly as given, without filtering or copying.
				_action(searchResults);
			}
		}
	}
}
