/*
 * Adds an enabled state that follows application options to the toolbar plugin. The constructor
 * subscribes to OptionChanged, and that subscription lasts until Close. Each generated instance
 * gets its Enabled value from the supplied function at creation, and every later option change
 * re-runs the function for the most recent instance. Close must be called to detach the handler.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Toolbar
{
    internal class SCSearchToolbarPluginWithEnableOption : SCSearchToolbarPlugin
    {
        private readonly Func<bool> _enabledFunction;
        private readonly IOptionManager _optionManager;

        /// <summary>
        /// Only the last generated instance is kept, so instances made earlier stop receiving
        /// enabled updates.
        /// </summary>
        private SearchToolbarPluginInstance _scSearchToolbarPluginInstance;

        public SCSearchToolbarPluginWithEnableOption(string title, string toolTip, VideoOSIconSourceBase iconSource,
            ToolbarPluginOverflowMode overflowMode, Func<IEnumerable<SearchResultData>, ActivateResult> action,
            IEnumerable<Guid> supportedSearchProviderIds, Func<bool> enabledFunction, IOptionManager optionManager) :
            base(title, toolTip, iconSource, overflowMode, action, supportedSearchProviderIds)
        {
            _enabledFunction = enabledFunction;
            _optionManager = optionManager;

            _optionManager.OptionChanged += OptionManager_OptionChanged;
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Option changes that arrive before any instance exists are ignored; the first
            // instance gets its state when it is generated instead.
            if (_scSearchToolbarPluginInstance != null)
            {
                _scSearchToolbarPluginInstance.Enabled = _enabledFunction();
            }
        }

        public override SearchToolbarPluginInstance GenerateSearchToolbarPluginInstance()
        {
            _scSearchToolbarPluginInstance = base.GenerateSearchToolbarPluginInstance();
            _scSearchToolbarPluginInstance.Enabled = _enabledFunction();

            return _scSearchToolbarPluginInstance;
        }

        public override void Close()
        {
            // Without this call the option manager keeps a reference to this plugin through the
            // handler and keeps calling it.
            _optionManager.OptionChanged -= OptionManager_OptionChanged;
        }
    }
}
