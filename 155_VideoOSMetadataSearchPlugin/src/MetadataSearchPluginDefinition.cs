/*
 * Registers the metadata search plugin with the platform. The user-controls plugin is created in
 * the constructor. The login plugin is created on the first read of LoginPlugins. Search agents
 * are created only in Init, and only when the configuration manager reports both licensed and
 * initialized. Licensed without initialized configuration posts a closable low-priority Smart
 * Client message instead. Close empties all three lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using VideoOS.MetadataSearch.Plugin.LoginPlugin;
using VideoOS.MetadataSearch.Plugin.SearchAgent;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI;

namespace VideoOS.MetadataSearch.Plugin
{
    [ExcludeFromCodeCoverage]
    public class MetadataSearchPluginDefinition : PluginDefinition
    {
        public override Guid Id => new Guid("0A55275C-0A8D-435E-9831-DF3A4ACD1DF8");
        public override string Name => "MetadataSearchPlugin";
        /// <summary>
        /// Reads the company name from the file version info of the executing assembly's file.
        /// </summary>
        public override string Manufacturer => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).CompanyName;
        public override bool ExcludeFromAboutBox => true;
        public override Image Icon => Util.ImageList.Images[Util.SDK_VSIx];

        private List<VideoOS.Platform.Client.LoginPlugin> _loginPlugins = new List<VideoOS.Platform.Client.LoginPlugin>();
        private List<SearchAgentPlugin> _searchAgentPlugins = new List<SearchAgentPlugin>();
        private List<SearchUserControlsPlugin> _searchUserControlsPlugins = new List<SearchUserControlsPlugin>();

        public override List<VideoOS.Platform.Client.LoginPlugin> LoginPlugins
        {
            get
            {
	            // Creating the login plugin only when the list is empty means reads after Close
	            // build a new one.
	            if (!_loginPlugins.Any())
	            {
		            _loginPlugins.Add(new MetadataSearchLoginPlugin(_configurationManager));
	            }
                return _loginPlugins;
            }
        }
        public override IEnumerable<SearchAgentPlugin> SearchAgentPlugins => _searchAgentPlugins;
        public override IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins => _searchUserControlsPlugins;

        private ConfigurationManager _configurationManager;

        public MetadataSearchPluginDefinition()
        {
            _configurationManager = new ConfigurationManager();
            _searchUserControlsPlugins.Add(new MetadataSearchUserControlsPlugin());
        }

        // Initialize the plugin
        public override void Init()
        {
	        // When not licensed, Init does nothing: no agents and no message.
	        if (_configurationManager.IsLicensed)
	        {
		        if (_configurationManager.IsInitialized)
		        {
			        // Replaces the agent list outright rather than adding to it.
			        _searchAgentPlugins = SearchAgentFactory.CreateAgents(_configurationManager.Configuration);
		        }
		        else
		        {
			        // A fresh Guid gives each failure notice its own message id.
			        var data = new SmartClientMessageData
			        {
				        MessageId = Guid.NewGuid(),
				        MessageType = SmartClientMessageDataType.Inconclusive,
				        Priority = SmartClientMessageDataPriority.Low,
				        IsClosable = true,
				        Message = Resources.Strings.FailedToLoadConfigurationError
			        };
			        EnvironmentManager.Instance.PostMessage(new Message("SmartClient.SmartClientMessageCommand", data));
		        }
	        }
        }

        // Close the plugin
        public override void Close()
        {
            // After Close, SearchAgentPlugins and SearchUserControlsPlugins stay empty, because
            // only Init and the constructor fill them.
            _loginPlugins.Clear();
            _searchAgentPlugins.Clear();
            _searchUserControlsPlugins.Clear();
        }
    }
}
