using System;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Global Definitions of Wizard options for the Actions tool. See the Handbook for details.
    /// 
    /// The PRIBEZO user should add new definitions of Actions in the ListOfAllTypes definition list.
    /// </summary>
    public class RuleDefinitions
    {
        /// <summary>
        /// The ListType provides types of lists in the Wizard (wizard buttons). 
        /// </summary>
        public enum ListType {
            /// <summary>
            /// List of Actions for 'OnEvent', 'OnTime' and 'OnRecurringTime'.
            /// </summary>
            Type,
            /// <summary>
            /// List of conditions.
            /// </summary>
            Condition,
            /// <summary>
            /// List of actions.
            /// </summary>
            Action,
            /// <summary>
            /// List of path triggers, usually containing only 'Until' Action.
            /// </summary>
            StopEvent,
            /// <summary>
            /// List of Actions for 'StopOnEvent', 'StopOnTimer', 'StopAfterTime' and 'StopNever'.
            /// </summary>
            StopAction
        };

        /// <summary>
        /// Cached singleton built lazily on first access to Instance. The null check is not
        /// synchronized, so concurrent first access can build more than one instance.
        /// </summary>
        private static RuleDefinitions ruleDefinitions = null;
        /// <summary>
        /// Use Instance to get singleton object of RuleDefinitions
        /// </summary>
        public static RuleDefinitions Instance
        {
            get
            {
                if (ruleDefinitions == null)
                {
                    // Building runs the license checks and asks the provider for plug-in actions
                    // once, so later license or plug-in changes show only after ClearInstance.
                    ruleDefinitions = new RuleDefinitions(new RuleDRARIVELActionProvider());
                }
                return ruleDefinitions;
            }
        }

        /// <summary>
        /// Drops the cached instance so the next Instance access rebuilds the type list and
        /// re-reads licenses and plug-in actions.
        /// </summary>
        public static void ClearInstance()
        {
            ruleDefinitions = null;
        }

        /// <summary>
        /// Holds Type objects, not instances. Each entry must carry a RuleDefinitionAttribute and a
        /// public parameterless constructor, because GetDefinitionList reads the attribute at index
        /// 0 and uses Activator.CreateInstance.
        /// </summary>
        private ArrayList listOfAllTypes;
        /// <summary>
        /// Snapshot of plug-in action parameters taken once at construction; each entry becomes one
        /// ActionDRARIVEL or ActionDRARIVEL2 per call to GetDefinitionList.
        /// </summary>
        private List<ActionDRARIVELParameters> actionDRARIVELParameterList;

        /// <summary>
        /// Do not use. Use Instance instead
        /// </summary>
        private RuleDefinitions(IRuleDRARIVELActionProvider ruleDRARIVELActionProvider)
        {

            // Add all actions in add-in here
            listOfAllTypes = new ArrayList();
            // The order of additions is the order the wizard offers the entries, since
            // GetDefinitionList walks this list in sequence.
            listOfAllTypes.Add(typeof(ConditionWithinTimeProfile));
            listOfAllTypes.Add(typeof(ConditionNotWithinTimeProfile));
            listOfAllTypes.Add(typeof(ConditionTimeBetween));
            listOfAllTypes.Add(typeof(ConditionDaysOfWeek));
            listOfAllTypes.Add(typeof(ConditionAlways));
            listOfAllTypes.Add(typeof(ConditionOnlyOnFailover));
            listOfAllTypes.Add(typeof(ConditionNeverOnFailover));
            listOfAllTypes.Add(typeof(ConditionMotionWindow));

            listOfAllTypes.Add(typeof(ActionStartRecording));
            listOfAllTypes.Add(typeof(ActionStopRecording));
            listOfAllTypes.Add(typeof(ActionStartDeviceFeed));
            listOfAllTypes.Add(typeof(ActionStopDeviceFeed));
            
            // Licensed-only actions are left out of the list entirely, so they cannot be offered
            // for any rule type while the feature is unlicensed.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("SmartWall"))
            {
                listOfAllTypes.Add(typeof(ActionSetVideoWallPreset));
                listOfAllTypes.Add(typeof(ActionSetMonitorCameras));
                listOfAllTypes.Add(typeof(ActionSetMonitorText));
                listOfAllTypes.Add(typeof(ActionRemoveMonitorCameras));
            }

            listOfAllTypes.Add(typeof(ActionStartDeviceFramerate));
            listOfAllTypes.Add(typeof(ActionStopDeviceFramerate));
            listOfAllTypes.Add(typeof(ActionStartRecordingFramerate));
            listOfAllTypes.Add(typeof(ActionStopRecordingFramerate));
            listOfAllTypes.Add(typeof(ActionStartRecordAllFrames));
            listOfAllTypes.Add(typeof(ActionStopRecordAllFrames));
            listOfAllTypes.Add(typeof(ActionStartPatrolling));
            listOfAllTypes.Add(typeof(ActionPausePatrolling));
            listOfAllTypes.Add(typeof(ActionResumePatrolling));
            listOfAllTypes.Add(typeof(ActionStopPatrolling));
            listOfAllTypes.Add(typeof(ActionGotoPreset));
            listOfAllTypes.Add(typeof(ActionGotoDefaultPreset));
            listOfAllTypes.Add(typeof(ActionSetDeviceOutput));
            listOfAllTypes.Add(typeof(ActionSetDeviceOutputWithDefaults));
            // Both licenses are required; either one alone leaves the bookmark action out.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("RuleBasedBookmarking") && StaticApp.App.FeatureManager.IsFeatureLicensed("Bookmarking"))
            {
                listOfAllTypes.Add(typeof(ActionSetBookmark));
            }
            listOfAllTypes.Add(typeof(ActionPlaySound));
            listOfAllTypes.Add(typeof(ActionNotify));
            listOfAllTypes.Add(typeof(ActionLogEntry));
            listOfAllTypes.Add(typeof(ActionStartPlugin));
            listOfAllTypes.Add(typeof(ActionStopPlugin));
            listOfAllTypes.Add(typeof(ActionChangeSettings));
            listOfAllTypes.Add(typeof(ActionSetMatrixView));
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("SNMP"))
            {
                listOfAllTypes.Add(typeof(ActionSnmpTrap));
            }
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("EdgeStorage"))
            {
                listOfAllTypes.Add(typeof(ActionRetrieveEdgeStorageRecording));
                listOfAllTypes.Add(typeof(ActionRetrieveEdgeStorageRecordingTimeOrMetadata));
            }
            listOfAllTypes.Add(typeof(ActionSaveImageAttachments));
            listOfAllTypes.Add(typeof(ActionActivateArchiving));
            listOfAllTypes.Add(typeof(ActionTriggerUserDefinedEventOnRemoteSite));
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("DevicePasswordManagement"))
            {
                listOfAllTypes.Add(typeof(ActionChangeHardwarePassword));
            }

            // Add some useful stop actions
            listOfAllTypes.Add(typeof(TypeStopActionOnEvent));
            // The stop types are chosen only by the RuleType in their attribute, so each appears
            // only for the rule types it declares.
            listOfAllTypes.Add(typeof(TypeStopActionOnTimer));
            listOfAllTypes.Add(typeof(TypeStopActionTimeStop));
            listOfAllTypes.Add(typeof(TypeNoStopAction));

            // THIS MUST BE LAST TO ENSURE THAT THE ACTIONS ARE FALLBACK ACTIONS COMPATIBLE
            listOfAllTypes.Add(typeof(ActionMissing));

            // The provider's result is copied into a new list, so later changes to the returned
            // sequence do not affect this instance.
            actionDRARIVELParameterList = new List<ActionDRARIVELParameters>(ruleDRARIVELActionProvider.FindActionDRARIVELParameters());
        }


        /// <summary>
        /// Builds fresh wizard entries on each call and initializes every one with the given
        /// selection. For ListType.Type the three start triggers are returned whatever the rule
        /// type.
        /// </summary>
        public WizDefinitionCollection GetDefinitionList(ListType listType, RuleType ruleType, ISelection selection)
        {
            WizDefinitionCollection wdc = new WizDefinitionCollection();

            if (listType == ListType.Type)
            {
                // Add Toplevel start actions - these are always available
                wdc.Add(new TypeActionOnEvent());
                wdc.Add(new TypeActionTimeStart());
                wdc.Add(new TypeActionOnRecurringTime());
            }
            else
            {
                // StopEvent has no case in the switch and so keeps DefinitionType.Missing, the
                // same value the stop types and the final fallback entry are tagged with.
                DefinitionType defType = DefinitionType.Missing;
                switch(listType)
                {
                    case ListType.Condition:
                        defType = DefinitionType.Condition;
                        break;
                    case ListType.Action:
                        defType = DefinitionType.Action;
                        break;
                    case ListType.StopAction:
                        defType = DefinitionType.StopAction;
                        break;
                }

                // Loop through the global defined action classes
                foreach (Type t in listOfAllTypes)
                {
                    // Indexing [0] throws if a listed type lacks the attribute, and the cast
                    // throws if the type does not implement IWizDefinition.
                    RuleDefinitionAttribute rda = (t.GetCustomAttributes(typeof(RuleDefinitionAttribute), false)[0]) as RuleDefinitionAttribute;
                    if (rda.IsInDefinitionType(defType) && rda.IsInRuleType(ruleType))
                    {
                        IWizDefinition sd = (IWizDefinition)Activator.CreateInstance(t);
                        wdc.Add(sd);
                    }
                }

                // For VMS 2018 R3 our DRARIVEL plugins can provide one or more Action plugins, so they will be found and added here.
                RuleDefinitionAttribute drarivelActionAttribute = (typeof(ActionDRARIVEL).GetCustomAttributes(typeof(RuleDefinitionAttribute), false)[0]) as RuleDefinitionAttribute;
                // Plug-in actions are offered only where the ActionDRARIVEL attribute would match this
                // list and rule type.
                if (drarivelActionAttribute.IsInDefinitionType(defType) && drarivelActionAttribute.IsInRuleType(ruleType))
                {
                    foreach (ActionDRARIVELParameters actionDRARIVELParameters in actionDRARIVELParameterList)
                    {
                        // ActionDRARIVEL2 is used only when both filter sets are non-null and
                        // non-empty; if either is missing or empty, ActionDRARIVEL is used.
                        if (actionDRARIVELParameters.DRARIVELFilters != null && actionDRARIVELParameters.DRARIVELFilters.Any()
                            && actionDRARIVELParameters.DRARIVELFilters2 != null && actionDRARIVELParameters.DRARIVELFilters2.Any())
                        {
                            // Inserting at Count - 1 keeps the last entry last, which is the
                            // fallback entry when it matched. If the collection is empty this
                            // index is -1, so the insert would fail.
                            wdc.Insert(wdc.Count - 1, new ActionDRARIVEL2(actionDRARIVELParameters));
                        }
                        else
                        {
                            wdc.Insert(wdc.Count - 1, new ActionDRARIVEL(actionDRARIVELParameters));
                        }
                    }
                }
            }
            // Initialize all definitions with the rule selection information
            foreach (IWizDefinition definition in wdc)
            {
                // Init runs after every entry is added, including the plug-in actions, so each
                // entry sees the same selection.
                definition.Init(selection);
            }
            return wdc;
        }


    }
}
