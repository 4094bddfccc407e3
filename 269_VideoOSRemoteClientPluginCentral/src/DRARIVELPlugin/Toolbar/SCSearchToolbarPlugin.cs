/*
 * Describes a search toolbar button by its title, tooltip, icon, overflow mode, supported search
 * agent ids and an action delegate. GenerateSearchToolbarPluginInstance builds a new instance on
 * each call, passing the same settings and delegate. Activate on an instance hands the selected
 * results straight to that shared delegate and returns whatever it returns.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Toolbar
{
    internal class SCSearchToolbarPlugin : SearchToolbarPlugin
    {
        private readonly string _title;
        private readonly string _toolTip;
        private readonly VideoOSIconSourceBase _iconSource;
        private readonly Func<IEnumerable<SearchResultData>, ActivateResult> _action;

        /// <summary>
        /// Id and Name stay at these empty defaults; the shown text comes from the title passed to
        /// each instance.
        /// </summary>
        public override Guid Id { get; protected set; } = Guid.Empty;
        public override string Name { get; protected set; } = String.Empty;

        public SCSearchToolbarPlugin(string title, string toolTip, VideoOSIconSourceBase iconSource, ToolbarPluginOverflowMode overflowMode, Func<IEnumerable<SearchResultData>, ActivateResult> action, IEnumerable<Guid> supportedSearchAgentIds)
        {
            _title = title;
            _toolTip = toolTip;
            _iconSource = iconSource;
            _action = action;
            SupportedSearchAgentPluginIds = supportedSearchAgentIds;
            ToolbarPluginOverflowMode = overflowMode;
        }

        public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
        {
            // A fresh instance per call, so every instance shares the same delegate.
            return new SCSearchToolbarPluginInstance(_title, _toolTip, _iconSource, _action);
        }
    }

    internal sealed class SCSearchToolbarPluginInstance : SearchToolbarPluginInstance
    {
        private readonly Func<IEnumerable<SearchResultData>, ActivateResult> _action;

        public SCSearchToolbarPluginInstance(string title, string toolTip, VideoOSIconSourceBase iconSource, Func<IEnumerable<SearchResultData>, ActivateResult> action)
        {
            Title = title;
            Tooltip = toolTip;
            IconSource = iconSource;
            _action = action;
        }

        public override ActivateResult Activate(IEnumerable<SearchResultData> searchResults)
        {
            // The delegate's result is returned unchanged, and the results are passed on without
            // filtering.
            return _action(searchResults);
        }
    }
}
