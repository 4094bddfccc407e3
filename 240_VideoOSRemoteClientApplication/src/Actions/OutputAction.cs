/*
 * Builds one dynamic "activate output" action for every output in the server configuration, and
 * rebuilds the whole set each time system information changes. The change handler removes all
 * existing output actions and clears a shared static lookup, then walks the output group tree
 * recursively. For each output it builds a dotted display path, a sanitized name-id path, legacy
 * name formats for outputs on the master server, and lookup keys by device id and name.
 * AttachEvents must be called before any of this happens, and DetachEvents stops it. Invoking an
 * action triggers its output asynchronously through the server command controller.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VideoOS.Platform.UI.Controls;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Activate output
    /// </summary>
#pragma warning disable CS0618

    public class OutputAction : ActionBase, IOverlayButtonCapability, IDynamicAction, INotStartupScriptSupportedAction, IButtonAction
#pragma warning restore CS0618
    {
        #region Private fields

        /// <summary>
        /// One icon instance is shared by every output action and is created on first use.
        /// </summary>
        private static VideoOSIconSourceBase _actionIcon = null;
        private Guid _id;
        private Shared.ServerAPI.Output _output;
        private string _nameId;
        private string _displayName;
        /// <summary>
        /// The legacy full names are filled only for outputs on the master server; for all other
        /// outputs the list is empty.
        /// </summary>
        private List<string> _preSC55FullNames;
        //Used to match actions with matching outputs.
        internal static Dictionary<string, Output> _activateOutputActionLookupDictionary = new Dictionary<string, Output>();

        #endregion //Private fields

        /// <summary>
        /// Subscribes the rebuild handler. Attach and Detach should be called in pairs, because a
        /// second Attach would make each change rebuild twice.
        /// </summary>
        internal static void AttachEvents()
        {
            Application.ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }

        internal static void DetachEvents()
        {
            Application.ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
        }
        /// <summary>
        /// Creates a OutputAction
        /// </summary>
        public OutputAction(Shared.ServerAPI.Output output, string name, string nameId, List<string> preSC55FullNames)
        {
            // A new Guid is generated for each construction, so the ids of output actions change
            // whenever the set is rebuilt.
            _id = System.Guid.NewGuid();
            _output = output;
            try
            {
                // The localized template receives the dotted full name. If the resource string is
                // missing or is not a valid format, the raw name is used as the display name
                // instead.
                _displayName = string.Format(CultureInfo.CurrentCulture, StringResourceManager.GetString("Outputs.OutputAction.ActivateOutput", System.Threading.Thread.CurrentThread.CurrentUICulture), name);
            }
            catch (ArgumentNullException) { _displayName = name; }
            catch (FormatException) { _displayName = name; }

            _nameId = nameId;
            _preSC55FullNames = preSC55FullNames;
        }

        /// <summary>
        /// The old actions and lookup entries are cleared before the null check, so a null system
        /// information leaves no output actions at all.
        /// </summary>
        private static void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            ActionsManager.RemoveAllDynamicActionsOfType(typeof(OutputAction));
            _activateOutputActionLookupDictionary.Clear();

            if (Application.ControllerManager.ApplicationController.SystemInformation == null)
                return;

            var actions = new List<IDynamicAction>();



            var outputGroups = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.OutputGroups;
            foreach (var outputGroup in outputGroups)
            {
                // Each top-level group starts both paths: its plain name for display and its
                // sanitized name for the name id.
                AddOutputActions(outputGroup, outputGroup.Name, GetNameIdFromName(outputGroup.Name), actions);
            }

            ActionsManager.AddDynamicActions(actions);
        }

        /// <summary>
        /// Descends into child groups first, then adds this group's own outputs, extending both
        /// paths with a dot at each level. For example, child group "Lobby" under "All Outputs",
        /// holding output "Door 1", gives the full name "All Outputs.Lobby.Door 1" and the name id
        /// "All_Outputs.Lobby.Door_1".
        /// </summary>
        private static void AddOutputActions(Shared.ServerAPI.OutputGroup outputGroup, string namePath, string nameIdPath, List<IDynamicAction> outputActions)
        {
            if (outputGroup.OutputGroups != null)
            {
                foreach (var childOutputGroup in outputGroup.OutputGroups)
                {
                    AddOutputActions(childOutputGroup, string.Format(CultureInfo.InvariantCulture, "{0}.{1}", namePath, childOutputGroup.Name), string.Format(CultureInfo.InvariantCulture, "{0}.{1}",
                                     nameIdPath, GetNameIdFromName(childOutputGroup.Name)), outputActions);
                }
            }

            foreach (var output in outputGroup.Outputs)
            {
                var fullName    = string.Format(CultureInfo.InvariantCulture, "{0}.{1}"  , namePath   , output.Name);
                var fullNameId  = string.Format(CultureInfo.InvariantCulture, "{0}.{1}"  , nameIdPath, GetNameIdFromName(output.Name));
                var preSC55FullNames = new List<string>();
                // Legacy name formats are produced only for outputs whose server is the master
                // server.
                if (output.ServerId == Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)
                {
                    // Format SC53-SC64: "Outputs.All_Outputs.All_Outputs.Output_20"
                    preSC55FullNames.Add("Outputs.All_Outputs.All_Outputs." + GetNameIdFromName(output.Name));

                    // Format SC50-SC52: "Outputs.Location.Location.Output_20"
                    string subfix = fullNameId.Substring(fullNameId.IndexOf('.') + 1);
                    // The name id without its first segment is prefixed with "Outputs." and its
                    // own first segment again. For example, "All_Outputs.Lobby.Door_1" becomes
                    // "Lobby.Door_1", and then "Outputs.Lobby.Lobby.Door_1".
                    subfix = "Outputs." + subfix.Substring(0, subfix.IndexOf('.')) + "." + subfix;
                    preSC55FullNames.Add(subfix);

                    // Format SC53: "Outputs.All.Location.All_Outputs.Output_20"
                    string subfix2 = "Outputs.All." + GetNameIdFromName(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerName) + ".All_Outputs." + GetNameIdFromName(output.Name);
                    preSC55FullNames.Add(subfix2);
                }                

                // The action is given the dotted full name, which becomes part of its display
                // name, and the sanitized name id, which becomes its Name.
                outputActions.Add(new OutputAction(output, fullName, fullNameId, preSC55FullNames));
                // The indexer overwrites existing entries, so when two outputs share a key, the
                // one added later wins the device-id and full-name keys.
                _activateOutputActionLookupDictionary[output.DeviceId.ToString()] = output;
                
                _activateOutputActionLookupDictionary[fullName] = output; // <servername>.Outputs.<groupname>.<outputname> or Outputs.<groupname>.<outputname>

                // For load-balancing servers, master-server outputs also get shortened alias keys.
                // Each alias is added only if the key is still free, so it never displaces an
                // existing mapping.
                if (Application.ControllerManager.ApplicationController.SystemInformation.LoginSettings.ServerType == ServerTypes.LoadBalancing )
                {
                    if (output.ServerId == Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerId)
                    {
                        string shortenName = "All Outputs." + output.Name; // All Outputs.<outputname>
                        if (!_activateOutputActionLookupDictionary.ContainsKey(shortenName))
                            _activateOutputActionLookupDictionary[shortenName] = output;

                        // The master server name and the dot after it are cut from the front of
                        // the full name. With server name "Srv" (3 characters), "Srv.Lobby.Door 1"
                        // becomes "Lobby.Door 1".
                        shortenName = fullName.Substring(Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerName.Length + 1);
                        if (!_activateOutputActionLookupDictionary.ContainsKey(shortenName))
                            _activateOutputActionLookupDictionary[shortenName] = output;

                        //Format SC53: "ServerName.All Outputs.Output_20"
                        shortenName = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.MasterServerName + ".All Outputs." + output.Name;
                        if (!_activateOutputActionLookupDictionary.ContainsKey(shortenName))
                            _activateOutputActionLookupDictionary[shortenName] = output;
                    }
                }
            }
        }

        /// <summary>
        /// Overrides ActionBase to get the API method info
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // Every output action exposes the same ActivateOutput method. What differs between
                // actions is the output held by each instance.
                return this.GetType().GetMethod("ActivateOutput");
            }
        }

        /// <summary>
        /// Exposed in API.
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        public override IActionGroup Group
        {
            // All output actions report the group registered under the "Outputs.All" key.
            get { return ActionGroupManager.AddGroup("Outputs.All"); }
        }

        public override VideoOSIconSourceBase IconSource
        {
            get
            {
                if (null == _actionIcon)
                {
                    _actionIcon = new VideoOSIconUriSource()
                    {
                        Uri = new System.Uri(@"pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/icn16x16_single_Output.png")
                    };
                }
                return _actionIcon;
            }
        }

        /// <summary>
        /// Replaces each character that is not a letter or digit with an underscore, and prefixes
        /// an underscore when the result is empty or starts with a digit. For example, "2nd Floor"
        /// becomes "_2nd_Floor", and "" becomes "_".
        /// </summary>
        private static string GetNameIdFromName(string name)
        {
            string nameId = "";
            foreach (char c in name.ToCharArray())
            {
                nameId += Char.IsLetterOrDigit(c) ? c.ToString() : "_";
            }
            if (nameId.Length == 0 || Char.IsDigit(nameId[0]))
                nameId = "_" + nameId;
            return nameId;
        }
        #region Overrides
        /// <summary>
        /// The unique id for this action
        /// </summary>
        public override System.Guid Id
        {
            // Returns the per-instance Guid created in the constructor, which changes each time
            // the actions are rebuilt.
            get { return _id; }
        }

        /// <summary>
        /// The unique id substring for this action
        /// </summary>
        public override string Name
        {
            // Returns the sanitized dotted name-id path built during the tree walk, not the
            // display name.
            get { return _nameId; }
        }

        /// <summary>
        /// Full name for a specific output. 
        /// </summary>
        public override string DisplayName
        {
            get { return _displayName; }
        }

        /// <summary>
        /// Output this action is associated with
        /// </summary>
        public Shared.ServerAPI.Output Output
        {
            get { return _output; }
        }

        /// <summary>
        /// Full path names for output. 
        /// </summary>
        public List<string> PreSC55FullNames
        {
            get { return _preSC55FullNames; }
        }

        /// <summary>
        /// Activate output of which this action corresponds to
        /// </summary>
        public void ActivateOutput()
        {
            // An action without an output does nothing. Otherwise the trigger is sent
            // asynchronously by device id, with null and true as the remaining arguments.
            if (_output != null)
            {
                Application.ControllerManager.ServerCommandController.AsyncOutputTrigger(_output.DeviceId, null, true);
            }
        }
        #endregion
    }
}
