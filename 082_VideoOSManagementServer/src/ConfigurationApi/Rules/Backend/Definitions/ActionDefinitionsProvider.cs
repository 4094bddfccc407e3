/*
 * Describes the built-in and plug-in rule actions and lists which of them a rule may offer.
 * Built-in actions are created once in the constructor and kept in _definitions. Plug-in actions
 * (DRARIVELAction and DRARIVELAction2), recorder plug-in start/stop and remote-site event actions
 * are instead built on each Get call, from data fetched through the proxies with the current
 * request context. Get is the hub: GetActionsForDisplay, IsActionValidForRuleType,
 * GetActionRequiredFeatures and AreRequiredFeaturesLicensed all go through it. So a key Get cannot
 * resolve counts as invalid for every rule type, yet as needing no licensed features.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Management.Server.ConfigurationApi.Common;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    /// <summary>
    /// No call order is needed after construction: _definitions is filled in the constructor and
    /// only read afterwards, and every proxy call gets the caller's request context.
    /// </summary>
    internal class ActionDefinitionsProvider
    {
        /// <summary>
        /// GetItemTypes maps this kind to access-control item types without asking the kind proxy,
        /// and its presence marks a plug-in action as an access-control action.
        /// </summary>
        private static readonly Guid AccessControlPanelKind = new Guid("6d3bdb33-d913-470f-8784-3dd4ee94db8c");

        private readonly IMIPActionProxy _drarivelActionProxy;
        private readonly IMIPKindProxy _drarivelKindProxy;
        private readonly IRecorderPluginProxy _recorderPluginProxy;
        private readonly ISiteProxy _siteProxy;
        private readonly IGeminiApplicationCoreProxy _geminiApplicationCoreProxy;
        /// <summary>
        /// Holds one shared instance per built-in action; Get returns these instances as they are,
        /// so every caller gets the same object for a given action type.
        /// </summary>
        private readonly IDictionary<ActionType, IActionDefinition> _definitions = new Dictionary<ActionType, IActionDefinition>();

        public ActionDefinitionsProvider(
            IMIPActionProxy drarivelActionProxy,
            IMIPKindProxy drarivelKindProxy,
            IRecorderPluginProxy recorderPluginProxy,
            ISiteProxy siteProxy,
            IGeminiApplicationCoreProxy geminiApplicationCoreProxy)
        {
            _drarivelActionProxy = drarivelActionProxy;
            _drarivelKindProxy = drarivelKindProxy;
            _recorderPluginProxy = recorderPluginProxy;
            _siteProxy = siteProxy;
            _geminiApplicationCoreProxy = geminiApplicationCoreProxy;
            AddDefinitions();
        }

        /// <summary>
        /// Registers only the fixed built-in actions. Action types not registered here are either
        /// built by an explicit branch in Get or make Get return null.
        /// </summary>
        private void AddDefinitions()
        {
            _definitions[ActionType.StartRecording] = new StartRecordingActionDefinition();
            _definitions[ActionType.StopRecording] = new StopRecordingActionDefinition();
            _definitions[ActionType.PtzMoveToDefault] = new GotoDefaultPresetActionDefinition();
            _definitions[ActionType.PtzMoveToPreset] = new GotoPresetActionDefinition();
            _definitions[ActionType.SetDeviceOutputState] = new SetDeviceOutputStateActionDefinition();
            _definitions[ActionType.StartSetFramerate] = new StartSetFramerateActionDefinition();
            _definitions[ActionType.StopSetFramerate] = new StopSetFramerateActionDefinition();
            _definitions[ActionType.StartSetRecordingFramerate] = new StartSetRecordingFramerateActionDefinition();
            _definitions[ActionType.StopSetRecordingFramerate] = new StopSetRecordingFramerateActionDefinition();
            _definitions[ActionType.StartFeed] = new StartFeedActionDefinition();
            _definitions[ActionType.StopFeed] = new StopFeedActionDefinition();
            _definitions[ActionType.RetrieveEdgeStorage] = new RetrieveEdgeStorageActionDefinition();
            _definitions[ActionType.RetrieveEdgeStorageTimeOrMetadata] = new RetrieveEdgeStorageTimeOrMetadataActionDefinition();
            _definitions[ActionType.StartRecordAllFrames] = new StartRecordAllFramesActionDefinition();
            _definitions[ActionType.StopRecordAllFrames] = new StopRecordAllFramesActionDefinition();
            _definitions[ActionType.SetBookmark] = new SetBookmarkActionDefinition();
            _definitions[ActionType.CreateLogEntry] = new CreateLogEntryActionDefinition();
            _definitions[ActionType.VideoWallSetToCameras] = new SetVideoWallCamerasActionDefinition();
            _definitions[ActionType.VideoWallSetToText] = new SetVideoWallTextActionDefinition();
            _definitions[ActionType.SendSNMPTrap] = new SendSNMPTrapActionDefinition();
            _definitions[ActionType.VideoWallSetToPreset] = new SetVideoWallPresetActionDefinition();
            _definitions[ActionType.ActivateArchiving] = new ActivateArchivingActionDefinition();
            _definitions[ActionType.VideoWallRemoveCameras] = new RemoveMonitorCamerasActionDefinition();
            _definitions[ActionType.DeviceChangeSettings] = new DeviceChangeSettingsActionDefinition();
            _definitions[ActionType.StartPatrolling] = new StartPatrollingActionDefinition();
            _definitions[ActionType.StopPatrolling] = new StopPatrollingActionDefinition();
            _definitions[ActionType.PausePatrolling] = new PausePatrollingActionDefinition();
            _definitions[ActionType.ResumePatrolling] = new ResumePatrollingActionDefinition();
            _definitions[ActionType.SetMatrixView] = new SetMatrixViewActionDefinition();
        }

        /// <summary>
        /// Returns a map from action key to display text. Built-in actions come first, filtered by
        /// start/stop position, licensing and rule type. Plug-in actions and the three dynamically
        /// built actions are then added only when Get can build their definition and it lists
        /// ruleType. Dictionary.Add throws if a key is already present, so keys must be unique
        /// across these sources.
        /// </summary>
        public IDictionary<string, string> GetActionsForDisplay(IGeminiRequestContext requestContext, bool isStart, TriggerType ruleType)
        {
            var actionKeys = GetActionsForRuleType(requestContext, ruleType, isStart);
            foreach (var drarivelAction in _drarivelActionProxy.QueryDRARIVELActions(requestContext))
            {
                // Each plug-in action is keyed as "DRARIVELAction:<id>" or "DRARIVELAction2:<id>", the form
                // Get parses back.
                var id = FormatDRARIVELActionTypeString(drarivelAction);
                if (IsActionValidForRuleType(requestContext, id, ruleType))
                    actionKeys.Add(id, drarivelAction.SelectionText);
            }

            // These three are not in _definitions, so they are checked through Get, which builds
            // them on demand; no position or licensing filter is applied to them here.
            if (IsActionValidForRuleType(requestContext, ActionType.StartPluginOnDevices.ToString(), ruleType))
                actionKeys.Add(ActionType.StartPluginOnDevices.ToString(), ConfigurationApiResources.RuleActionStartPlugin);
            if (IsActionValidForRuleType(requestContext, ActionType.StopPluginOnDevices.ToString(), ruleType))
                actionKeys.Add(ActionType.StopPluginOnDevices.ToString(), ConfigurationApiResources.RuleActionStopPlugin);
            if (IsActionValidForRuleType(requestContext, ActionType.TriggerEventOnRemoteSite.ToString(), ruleType))
                actionKeys.Add(ActionType.TriggerEventOnRemoteSite.ToString(), ConfigurationApiResources.RuleActionTriggerUserDefinedEventOnRemoteSite);

            return actionKeys;
        }

        /// <summary>
        /// Maps recorder plug-in id, as a string, to its name for the start/stop plug-in
        /// definitions; a repeated id makes ToDictionary throw.
        /// </summary>
        private IDictionary<string, string> GetRecorderPlugins(IGeminiRequestContext requestContext)
        {
            return _recorderPluginProxy.QueryPlugins(requestContext).ToDictionary(x => x.RecorderPluginId.ToString(), x => x.Name);
        }

        /// <summary>
        /// Chooses DRARIVELAction2 when the second kind list has any child elements, otherwise
        /// DRARIVELAction. An empty root element, for example, gives "DRARIVELAction:&lt;id&gt;".
        /// </summary>
        private static string FormatDRARIVELActionTypeString(DRARIVELAction drarivelAction)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(drarivelAction.DRARIVELKinds2);
            var actionType = xmlDoc.FirstChild.HasChildNodes ? ActionType.DRARIVELAction2 : ActionType.DRARIVELAction;
            return string.Format(CultureInfo.InvariantCulture, actionType + ":" + drarivelAction.Id);
        }

        /// <summary>
        /// Plug-in and per-request actions get a new definition on each call, built from proxy
        /// queries. Any other type is looked up in _definitions, and an unregistered type gives
        /// null rather than an exception.
        /// </summary>
        public IActionDefinition Get(IGeminiRequestContext requestContext, string key)
        {
            var actionType = ActionTypeHelper.GetActionType(key, out var drarivelActionId);

            if (actionType == ActionType.DRARIVELAction || actionType == ActionType.DRARIVELAction2)
            {
                return GetDRARIVELActionDefinition(requestContext, actionType, drarivelActionId);
            }

            if (actionType == ActionType.StartPluginOnDevices)
            {
                return new StartPluginOnDevicesActionDefinition(GetRecorderPlugins(requestContext));
            }

            if (actionType == ActionType.StopPluginOnDevices)
            {
                return new StopPluginOnDevicesActionDefinition(GetRecorderPlugins(requestContext));
            }

            if (actionType == ActionType.TriggerEventOnRemoteSite)
            {
                // The home site id is queried on each call, so the definition carries the current
                // home site.
                return new TriggerEventOnRemoteSiteActionDefinition(GetHomeSiteId(requestContext));
            }

            _definitions.TryGetValue(actionType, out var definition);
            return definition;
        }

        /// <summary>
        /// Returns null when the proxy has no action with this id. It also returns null when a kind
        /// is not built in, not the access-control kind and not known to the kind proxy.
        /// </summary>
        private IActionDefinition GetDRARIVELActionDefinition(IGeminiRequestContext requestContext, ActionType actionType, Guid drarivelActionId)
        {
            var drarivelAction = _drarivelActionProxy.QueryDRARIVELAction(requestContext, drarivelActionId.ToString());
            if (drarivelAction == null)
                return null;
            IActionDefinition actionDef;
            try
            {
                // Both passes read the same XML; the second overwrites drarivelKinds, which holds the
                // same kinds as the first.
                var deviceKinds = GetItemTypes(requestContext, drarivelAction.DRARIVELKinds, false, out var drarivelKinds);
                var groupKinds = GetItemTypes(requestContext, drarivelAction.DRARIVELKinds, true, out drarivelKinds);
                // Example: a kinds XML listing a camera and the access-control kind gives
                // drarivelKinds [AccessControlPanelKind], because the camera is built in. isAcs is
                // then true, so DRARIVELAction gets an empty kind array with the access-control
                // flag set.
                var isAcs = drarivelKinds.Contains(AccessControlPanelKind);

                if (actionType == ActionType.DRARIVELAction)
                    actionDef = new DRARIVELActionDefinition(
                        drarivelAction.Id,
                        drarivelAction.Name,
                        drarivelAction.SelectionText,
                        deviceKinds,
                        groupKinds,
                        isAcs ? Array.Empty<Guid>() : drarivelKinds,
                        isAcs);
                else
                {
                    // Only DRARIVELAction2 has a second kind list describing the items the action
                    // applies to.
                    var itemKinds = GetItemTypes(requestContext, drarivelAction.DRARIVELKinds2, false, out var itemDrarivelKinds);
                    var itemGroupKinds = GetItemTypes(requestContext, drarivelAction.DRARIVELKinds2, true, out itemDrarivelKinds);
                    // DRARIVELAction2 receives drarivelKinds unfiltered, even when isAcs is true.
                    actionDef = new DRARIVELAction2Definition(drarivelAction.Id, drarivelAction.Name, drarivelAction.SelectionText, deviceKinds,
                        groupKinds, drarivelKinds,
                        itemKinds, itemGroupKinds, itemDrarivelKinds);
                }
            }
            catch (UnknownDeviceException)
            {
                // Only unknown-kind failures become null; XML parse errors and malformed Kind
                // values still propagate to the caller.
                actionDef = null;
            }

            return actionDef;
        }

        /// <summary>
        /// Maps each kind in the XML to item types, device or group form per isGroup. Returns
        /// distinct types; drarivelKinds keeps non built-in kinds in XML order, repeats included.
        /// </summary>
        private string[] GetItemTypes(IGeminiRequestContext requestContext, string kindXmlString, bool isGroup, out Guid[] drarivelKinds)
        {
            var itemTypes = new HashSet<string>();
            var kindList = new List<Guid>();

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(kindXmlString);
            foreach (XmlNode kindNode in xmlDoc.FirstChild.ChildNodes)
            {
                // Each child of the root must contain a Kind element holding a GUID; any other
                // text makes the Guid constructor throw FormatException.
                var kind = new Guid(kindNode.SelectSingleNode("Kind").InnerText);
                // Built-in kinds are checked first, so they never reach the kind proxy or the
                // returned kind list.
                var itemType = ItemTypeFromBuildInKind(kind, isGroup);
                if (itemType != null)
                {
                    itemTypes.Add(itemType);
                }
                else if (kind == AccessControlPanelKind)
                {
                    kindList.Add(kind);
                    // Example: isGroup false adds both AccessControlSystem and AccessControlUnit,
                    // while isGroup true adds only AccessControlRuleGroup.
                    if (isGroup)
                        itemTypes.Add(ConfigurationItemType.AccessControlRuleGroup);
                    else
                    {
                        itemTypes.Add(ConfigurationItemType.AccessControlSystem);
                        itemTypes.Add(ConfigurationItemType.AccessControlUnit);
                    }
                }
                else
                {
                    // A kind the proxy cannot find aborts the whole mapping, and
                    // GetDRARIVELActionDefinition turns this into a null definition.
                    if (_drarivelKindProxy.GetKind(requestContext, kind) == null)
                        throw new UnknownDeviceException();
                    kindList.Add(kind);
                    // All other plug-in kinds collapse to one item type, so two different kinds
                    // still give a single DRARIVELItem entry.
                    itemTypes.Add(isGroup ? ConfigurationItemType.DRARIVELKind : ConfigurationItemType.DRARIVELItem);
                }
            }

            drarivelKinds = kindList.ToArray();
            return itemTypes.ToArray();
        }

        /// <summary>
        /// Maps the six built-in kinds (camera, microphone, speaker, metadata, input event, output)
        /// to their item or group type. Any other kind returns null, which GetItemTypes reads as
        /// "not built in".
        /// </summary>
        private static string ItemTypeFromBuildInKind(Guid kind, bool isGroup)
        {
            if (Platform.Kind.Camera == kind)
                return !isGroup ? ConfigurationItemType.Camera : ConfigurationItemType.CameraGroup;
            if (Platform.Kind.Microphone == kind)
                return !isGroup ? ConfigurationItemType.Microphone : ConfigurationItemType.MicrophoneGroup;
            if (Platform.Kind.Speaker == kind)
                return !isGroup ? ConfigurationItemType.Speaker : ConfigurationItemType.SpeakerGroup;
            if (Platform.Kind.Metadata == kind)
                return !isGroup ? ConfigurationItemType.Metadata : ConfigurationItemType.MetadataGroup;
            if (Platform.Kind.InputEvent == kind)
                return !isGroup ? ConfigurationItemType.InputEvent : ConfigurationItemType.InputEventGroup;
            return Platform.Kind.Output == kind ? !isGroup ? ConfigurationItemType.Output : ConfigurationItemType.OutputGroup : null;
        }

        private string GetHomeSiteId(IGeminiRequestContext requestContext)
        {
            return _siteProxy.QueryHomeSite(requestContext).Id;
        }

        /// <summary>
        /// Scans only the registered built-in definitions, keeping those whose position matches
        /// isStart, whose features are licensed and whose trigger types include ruleType. Each is
        /// keyed by its ActionType string.
        /// </summary>
        private Dictionary<string, string> GetActionsForRuleType(IGeminiRequestContext requestContext, TriggerType ruleType, bool isStart)
        {
            return _definitions
                .Where(m => ConfigurationItemActionHelper.IsCorrectPosition(isStart, m.Value.Position)
                    && AreRequiredFeaturesLicensed(requestContext, m.Value.ActionType)
                    && m.Value.ValidForTriggerTypes.Contains(ruleType))
                .ToDictionary(m => m.Value.ActionType.ToString(), m => m.Value.DisplayName);
        }

        /// <summary>
        /// Returns true when no features are required, which includes a key for which Get returns
        /// null. Otherwise every feature must be licensed; All stops at the first unlicensed one.
        /// </summary>
        public bool AreRequiredFeaturesLicensed(IGeminiRequestContext requestContext, string key)
        {
            var requiredFeatures = GetActionRequiredFeatures(requestContext, key).ToArray();
            if (!requiredFeatures.Any())
                return true;
            return requiredFeatures.All(feature => _geminiApplicationCoreProxy.IsFeatureLicensed(requestContext, feature));
        }

        public IEnumerable<string> GetActionRequiredFeatures(IGeminiRequestContext requestContext, string key)
        {
            // An unknown key gives an empty list rather than null.
            return Get(requestContext, key)?.RequiredFeatures ?? new string[0];
        }

        /// <summary>
        /// A null definition counts as invalid, so a plug-in action with an unknown kind is left
        /// out of display lists.
        /// </summary>
        public bool IsActionValidForRuleType(IGeminiRequestContext requestContext, string key, TriggerType ruleType)
        {
            var actionDef = Get(requestContext, key);
            return actionDef != null && actionDef.ValidForTriggerTypes.Contains(ruleType);
        }
    }
}
