/*
 * Stores, reads, updates and deletes performance state rules (a threshold pair, time window, type
 * and disabled flag per counter rule) through PerformanceStateRuleConfigComponent, and records
 * counter state changes reported against those rules. Every write follows the same order:
 * validate, check write permission on the root object, write under a new session id, log that
 * session with the caller's account and address, then re-read the rule and tell
 * SystemMonitorManager what changed. Every read clamps both thresholds to the rule's Unit before
 * returning. PerformanceStateRuleConfigGeneric maps these operations onto the generic object
 * interface, converting between rule objects and named property arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;
using VideoOS.Management.VmoClient;
using VideoOS.WebService.Common.DataCollectorService;
using CounterStateChangeData = VideoOS.WebService.Common.DataCollectorService.CounterStateChangeData;
using PerformanceCounterInstance = VideoOS.WebService.Common.DataCollectorService.PerformanceCounterInstance;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Carries one rule's settings between the storage component, the generic object layer and the
    /// system monitor, and holds the static operations on rules. Unit and Direction are only filled
    /// from stored data or generic properties; the create and update methods never set them, and
    /// the read paths use Unit to clamp both thresholds.
    /// </summary>
    public sealed class PerformanceStateRuleConfig
    {
        /// <summary>
        /// The counter rule identifier.
        /// </summary>
        internal string CounterRuleId { get; set; }
        /// <summary>
        /// The critical threshold value
        /// </summary>
        internal double CriticalThreshold { get; set; }
        /// <summary>
        /// The warning threshold value
        /// </summary>
        internal double WarningThreshold { get; set; }
        /// <summary>
        /// The rule unique name
        /// </summary>
        internal string RuleName { get; set; }
        /// <summary>
        /// The time window in seconds
        /// </summary>
        internal int TimeWindow { get; set; }
        /// <summary>
        /// The type of the rule
        /// </summary>
        internal int RuleType { get; set; }
        /// <summary>
        /// Indicator if rule is disabled.
        /// </summary>
        internal bool Disabled { get; set; }
        /// <summary>
        /// The counter unit, used as upper bound for the thresholds
        ///</summary>
        internal long Unit { get; set; }
        /// <summary>
        /// Indicator if greater values are better or not
        /// </summary>
        internal bool Direction { get; set; }
        /// <summary>
        /// The category path name
        /// </summary>
        internal string CategoryName { get; set; }
        /// <summary>
        /// The counter path name
        /// </summary>
        internal string CounterName { get; set; }

        /// <summary>
        /// Reads several rules and drops, without raising an error, any rule the caller may not
        /// read. Each remaining rule has its thresholds clamped to its Unit; the clamp changes the
        /// object the component returned. The dataCollector value goes straight to the component,
        /// and the generic layer passes -1.
        /// </summary>
        internal static PerformanceStateRuleConfig[] QueryPerformanceStateRuleConfigByIds(IGeminiRequestContext requestContext, int dataCollector, string[] ids)
        {
            PerformanceStateRuleConfig[] PerformanceStateRuleConfigs = null;
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                // The component is disposed before the permission filter runs, so permission
                // checks do not hold it open.
                PerformanceStateRuleConfigs = component.QueryCountersStateRulesDataByIds(dataCollector, ids);
            }

            CheckSecurityPermissions(requestContext, "GENERIC_READ", ref PerformanceStateRuleConfigs);

            List<PerformanceStateRuleConfig> result = new List<PerformanceStateRuleConfig>();
            foreach (var config in PerformanceStateRuleConfigs)
            {
                var tmp = config;
                ValidateThresholds(ref tmp);
                result.Add(tmp);
            }
            return result.ToArray();
        }

        internal static PerformanceStateRuleConfig[] QueryDatacollectorPerformanceStateRuleConfigByIds(IGeminiRequestContext requestContext, int dataCollector, string[] ids)
        {
            // Keeps the rules whose RuleType is not in TriggeredByManagementServer.
            // QueryServerPerformanceStateRuleConfigByIds below keeps exactly the opposite set, so
            // between them the two methods split every readable rule.
            return QueryPerformanceStateRuleConfigByIds(requestContext, dataCollector, ids).Where((c) => { return !PerformanceStateRuleConfigType.TriggeredByManagementServer.Contains(c.RuleType); }).ToArray();
        }

        internal static PerformanceStateRuleConfig[] QueryServerPerformanceStateRuleConfigByIds(IGeminiRequestContext requestContext, int dataCollector, string[] ids)
        {
            return QueryPerformanceStateRuleConfigByIds(requestContext, dataCollector, ids).Where((c) => { return PerformanceStateRuleConfigType.TriggeredByManagementServer.Contains(c.RuleType); }).ToArray();
        }

        /// <summary>
        /// Used only when a disabled rule is turned back on with both thresholds at -1; the
        /// component supplies the stored default critical and warning values through the out
        /// parameters.
        /// </summary>
        private static void UpdateInitValues(IGeminiRequestContext requestContext, string id, out double criticalValue, out double warningValue)
        {
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            { 
                component.GetPerformanceCounterDefaultValues(id, out criticalValue, out warningValue);
            }
        }

        /// <summary>
        /// Checks permission on each rule's own CounterRuleId, not on the root, and replaces the
        /// caller's array with a new one. Unauthorized rules are collected first and removed
        /// afterwards, so the array being looped over is never changed mid-loop. A rule that fails
        /// the check disappears from the result instead of causing an exception.
        /// </summary>
        private static void CheckSecurityPermissions(IGeminiRequestContext requestContext, string securityAction, ref PerformanceStateRuleConfig[] configs)
        {
            List<PerformanceStateRuleConfig> validConfigs = configs.ToList();
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            List<PerformanceStateRuleConfig> unauthorized = new List<PerformanceStateRuleConfig>();

            foreach (PerformanceStateRuleConfig config in configs)
            {
                if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, securityAction, config.CounterRuleId))
                {
                    unauthorized.Add(config);
                }
            }

            foreach (PerformanceStateRuleConfig config in unauthorized)
            {
                // List.Remove removes only the first matching entry, and matching uses Equals,
                // which this class does not override in the code here, so it compares object
                // references.
                validConfigs.Remove(config);
            }

            configs = validConfigs.ToArray();
        }

        internal static void CheckSecurityPermission(IGeminiRequestContext requestContext, string securityAction)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            // The permission is checked on the root object "\\" of the SystemMonitor namespace, so
            // a caller either has it for all rules or for none; a refusal throws instead of
            // filtering.
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.SystemMonitor, securityAction, "\\"))
            {
                throw new UnauthorizedAccessException(Properties.VmoResources.VMO61008);
            }
        }
        /// <summary>
        /// Creates the performance state rule configuration.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="counterRuleId">The counter rule identifier.</param>
        /// <param name="criticalThreshold">The critical threshold.</param>
        /// <param name="warningThreshold">The warning threshold.</param>
        /// <param name="timeWindow">The time window.</param>
        /// <param name="name">The name.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <returns></returns>
        internal static PerformanceStateRuleConfig CreatPerformanceStateRuleConfig(IGeminiRequestContext requestContext, string counterRuleId, double criticalThreshold, double warningThreshold, int timeWindow, string name, int ruleType)
        {
            // Validation runs before the permission check, so malformed input gets an argument
            // error even from a caller who lacks write rights.
            ValidateParameters(counterRuleId, name, timeWindow);
            CheckSecurityPermission(requestContext, "GENERIC_WRITE");

            // Disabled is not set, so a new rule always starts enabled, and the thresholds are
            // stored as given without the direction check that updates apply.
            PerformanceStateRuleConfig toBeCreatedPerformanceStateRuleConfig = new PerformanceStateRuleConfig
            {
                CounterRuleId = counterRuleId,
                CriticalThreshold = criticalThreshold,
                WarningThreshold = warningThreshold,
                TimeWindow = timeWindow,
                RuleType = ruleType,
                RuleName = name
            };

            // The same session id is passed to the write and then to LogSession, which ties the
            // stored change to the user name and remote IP written in the log.
            Guid sessionId = Guid.NewGuid();

            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            { 
                component.CreateCountersStateRulesData(toBeCreatedPerformanceStateRuleConfig, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The rule is read back instead of returning the object built above, so the caller and
            // RegisterCreatedItems see the stored fields, such as Unit and Direction, with
            // thresholds clamped to Unit.
            PerformanceStateRuleConfig result = QueryPerformanceStateRuleConfigById(requestContext, counterRuleId);
            SystemMonitorManager.RegisterCreatedItems(requestContext, result);

            return result;
        }

        /// <summary>
        /// CheckObjectId is called with false, and the name goes through CheckName. A time window
        /// of zero is accepted; only negative values are rejected.
        /// </summary>
        private static void ValidateParameters(string counterRuleId, string name, int window)
        {
            Validation.CheckObjectId(counterRuleId, "CounterRuleId", false);
            Validation.CheckName(name, "PerformanceStateRuleName");
            if (window < 0)
            {
                throw new InvalidArgumentException("Time window can not be negative");
            }
        }

        /// <summary>
        /// Updates the performance state rule configuration.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="counterRuleId">The counter rule identifier.</param>
        /// <param name="criticalThreshold">The critical threshold.</param>
        /// <param name="warningThreshold">The warning threshold.</param>
        /// <param name="timeWindow">The time window.</param>
        /// <param name="name">The name.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <param name="disabled">if set to <c>true</c> [disabled].</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Specified performance state rule does not exist</exception>
        /// <exception cref="VideoOS.Management.VmoClient.InvalidArgumentException">Critical threshold should be higher than warning threshold</exception>
        internal static PerformanceStateRuleConfig UpdatePerformanceStateRuleConfig(IGeminiRequestContext requestContext, string counterRuleId, double criticalThreshold, double warningThreshold, int timeWindow, string name, int ruleType, bool disabled)
        {
            ValidateParameters(counterRuleId, name, timeWindow);
            CheckSecurityPermission(requestContext, "GENERIC_WRITE");

            // Validate
            PerformanceStateRuleConfig existingRule = ValidateExistingCounterRuleConfig(requestContext, counterRuleId, criticalThreshold, warningThreshold);

            // Check for special case - if false, update default value
            PerformanceStateRuleConfig toBePerformanceStateRuleConfig = new PerformanceStateRuleConfig
            {
                CounterRuleId = counterRuleId,
                CriticalThreshold = criticalThreshold,
                WarningThreshold = warningThreshold,
                TimeWindow = timeWindow,
                RuleName = name,
                RuleType = ruleType,
                Disabled = disabled
            };

            // Defaults replace the thresholds only when a disabled rule is being enabled and both
            // thresholds are exactly -1. For example, stored Disabled=true and a request with
            // Disabled=false, critical -1 and warning -1 stores the component's default pair. A
            // request with critical -1 and warning 50, or one that leaves the rule enabled, keeps
            // the values as sent. Equal values such as -1 and -1 pass the direction check in
            // either direction, so this case does reach this point.
            if ((existingRule.Disabled != toBePerformanceStateRuleConfig.Disabled) && (toBePerformanceStateRuleConfig.Disabled == false))
            {
                if (toBePerformanceStateRuleConfig.CriticalThreshold.Equals(-1.0))
                {
                    if (toBePerformanceStateRuleConfig.WarningThreshold.Equals(-1.0))
                    {
                        double CriticalValue_new, WarningValue_new;
                        UpdateInitValues(requestContext, toBePerformanceStateRuleConfig.CounterRuleId, out CriticalValue_new, out WarningValue_new);

                        toBePerformanceStateRuleConfig.CriticalThreshold = CriticalValue_new;
                        toBePerformanceStateRuleConfig.WarningThreshold = WarningValue_new;
                    }
                }
            }

            Guid sessionId = Guid.NewGuid();
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                component.UpdateCountersStateRulesData(toBePerformanceStateRuleConfig, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // Uses the pre-update rule and the re-read result together, so RegisterUpdatedItems
            // gets both the old state and the new one.
            PerformanceStateRuleConfig result = QueryPerformanceStateRuleConfigById(requestContext, counterRuleId);
            SystemMonitorManager.RegisterUpdatedItems(requestContext, existingRule, result);

            // Runs only on an enabled-to-disabled change as stored after the write.
            // SetStatesByRule with 0 returns the state changes this produces. Each one is given
            // its event type and sources and recorded through AddState, the same recording step
            // RegisterStateChange uses, so active states of a disabled rule are replaced.
            if(!existingRule.Disabled && result.Disabled)
            {
                //Cleanup if disabling
                List<CounterStateChangeData> cscd = SystemMonitorManager.SetStatesByRule(requestContext, existingRule.CounterRuleId, 0).ToList();
                foreach(CounterStateChangeData stateChange in cscd)
                {
                    var type = SystemMonitorManager.GetRuleEventType(stateChange);
                    var sources = SystemMonitorManager.LookupSources(requestContext, stateChange, type);
                    SystemMonitorStateHandler.AddState(requestContext, stateChange, sources, type);
                }
                
                
            }

            return result;
        }

        /// <summary>
        /// Direction true means the critical threshold must be at least the warning threshold;
        /// false means it must be at most the warning threshold. Equal values pass both ways.
        /// Example: with Direction true, critical 90 and warning 80 pass, while critical 70 and
        /// warning 80 throw. With Direction false, the same 70/80 pair passes.
        /// </summary>
        internal static PerformanceStateRuleConfig ValidateExistingCounterRuleConfig(IGeminiRequestContext requestContext, string counterRuleId, double criticalThreshold, double warningThreshold)
        {
            // This read also clamps the stored thresholds to Unit, but the check below uses the
            // new thresholds from the caller, not the stored ones.
            PerformanceStateRuleConfig existingRule = QueryPerformanceStateRuleConfigById(requestContext, counterRuleId);
            if (existingRule == null)
            {
                throw new ArgumentException("Specified performance state rule does not exist");
            }

            if (existingRule.Direction)
            { 
                if (criticalThreshold < warningThreshold)
                {
                    throw new InvalidArgumentException("Critical threshold should be higher than warning threshold");
                }
            }
            else if (criticalThreshold > warningThreshold)
            {
                throw new InvalidArgumentException("Critical threshold should be lower than warning threshold");
            }
            return existingRule;
        }

        /// <summary>
        /// Deletes the performance state rule configuration.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="counterRuleId">The counter rule identifier.</param>
        internal static void DeletePerformanceStateRuleConfig(IGeminiRequestContext requestContext, string counterRuleId)
        {
            Validation.CheckObjectId(counterRuleId, "CounterRuleId", false);
            CheckSecurityPermission(requestContext, "GENERIC_WRITE");
            
            // The rule is read before it is deleted so RegisterDeletedItems still gets its full
            // settings after the stored record is gone. The read also needs read permission on top
            // of the write permission checked above.
            PerformanceStateRuleConfig deletePerformanceStateRule = QueryPerformanceStateRuleConfigById(requestContext, counterRuleId);

            Guid sessionId = Guid.NewGuid();
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            { 
                component.DeleteCountersStateRulesData(counterRuleId, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            SystemMonitorManager.RegisterDeletedItems(requestContext, deletePerformanceStateRule);
        }

        /// <summary>
        /// Queries the performance state rule configuration by counter rule identifier.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="counterRuleId">The counter rule identifier.</param>
        /// <returns></returns>
        internal static PerformanceStateRuleConfig QueryPerformanceStateRuleConfigById(IGeminiRequestContext requestContext, string counterRuleId)
        {
            // Unlike the by-ids query, a single read checks read permission on the root and throws
            // when it is refused, instead of filtering per rule.
            Validation.CheckObjectId(counterRuleId, "CounterRuleId", false);
            CheckSecurityPermission(requestContext, "GENERIC_READ");


            PerformanceStateRuleConfig result;
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            { 
                result = component.QueryCountersStateRulesDataById(counterRuleId);
            }

            ValidateThresholds(ref result);
            return result;
        }

        /// <summary>
        /// Caps each threshold at Unit and leaves lower values as they are. Example: Unit 100,
        /// critical 150 and warning 80 become critical 100 and warning 80. Both are compared to
        /// Unit separately, so clamping can make them equal.
        /// </summary>
        private static void ValidateThresholds(ref PerformanceStateRuleConfig config)
        {
            if (config.CriticalThreshold > config.Unit)
            {
                config.CriticalThreshold = config.Unit;
            }

            if (config.WarningThreshold > config.Unit)
            {
                config.WarningThreshold = config.Unit;
            }
        }
        /// <summary>
        /// Records one counter state change from a data collector. Two early exits skip changes
        /// that belong to the old multi-rule handling or to a camera handled on another device. The
        /// component then reports whether the primary state changed, and an event is raised and the
        /// state recorded only when it did.
        /// </summary>
        internal static void RegisterStateChange(IGeminiRequestContext requestContext, CounterStateChangeData data)
        {
            if (SystemMonitorManager.IsOldMultiRuleState(data.CounterRuleId, data.CounterPath))
            {
                return;
            }

            //Shortcut attempt - state change is not relevant to this ms because it is triggered by another system
            if (SystemMonitorManager.CameraStateChangeOnOtherDevice(requestContext, data.CounterPath, data.CounterRuleId))
            {
                return;
            }

            List<SystemMonitorManager.EventSource> EventSources = null;
            bool primaryStateChanged = false;
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                // When the counter path's instance name carries a Guid, the path is rewritten
                // before it is stored, so the component and later lookups get the id form rather
                // than the item name.
                if(PerformanceCounterInstance.InstanceNameContainsId(data.CounterPath, out Guid id))
                {
                    //replace item name with device name only
                    data.CounterPath = RemoveItemNameFromCounterPath(data.CounterPath, id);
                }
                bool lookupSources = SystemMonitorManager.LookupSourcesRequired(data.CounterRuleId);
                // The result collection holds a boolean result set, whose first item tells whether
                // the primary state changed, and, when sources were requested, a second set with
                // the event sources.
                ResultCollection rc = component.RegisterStateChange(data, lookupSources);
                ListResult<bool> Result_primaryStateChanged = rc.GetCurrent<bool>();
                primaryStateChanged = Result_primaryStateChanged.Items[0];

                // NextResult must be called before the second GetCurrent to move to the sources
                // set. If sources were not requested, EventSources stays null and is passed to
                // FilterSources as null.
                if (primaryStateChanged && lookupSources)
                {
                    rc.NextResult();
                    ListResult<SystemMonitorManager.EventSource> Result_OtherFields = rc.GetCurrent<SystemMonitorManager.EventSource>();
                    EventSources = Result_OtherFields.Items;
                }
            }
            if (primaryStateChanged)
            {
                var type = SystemMonitorManager.GetRuleEventType(data);
                // A change whose rule gives no event type is logged as an exception and dropped:
                // no event is raised, no state is recorded, and the caller gets no error.
                if (type == null)
                {
                    ServerExceptionUtilities.LogException(new InvalidArgumentException("Error while register state change. Type of the event is invalid."));
                    return;
                }
                EventSources = SystemMonitorManager.FilterSources(data, EventSources, type);
                // A change to Clear (Undefined, the state a rule's cleanup sets) raises no event, but it is still recorded so the active state
                // is removed.
                if (data.State != (int)VideoOS.WebService.Common.DataCollectorService.CounterState.Undefined)
                {
                    SystemMonitorManager.TriggerEvent(requestContext, EventSources, type);
                }
                SystemMonitorStateHandler.AddState(requestContext, data, EventSources, type);
            }
        }

        /// <summary>
        /// Replaces the text between the last '(' and the last ')' with the Guid in square
        /// brackets, keeping both parentheses. Example: "\X(Cam A)\Y" with id g becomes
        /// "\X([g])\Y", because Substring(stop) starts at the ')'. If either parenthesis is
        /// missing, the path is returned unchanged.
        /// </summary>
        private static string RemoveItemNameFromCounterPath(string counterPath, Guid id)
        {
            int start = counterPath.LastIndexOf('(');
            int stop = counterPath.LastIndexOf(')');

            return (start != -1 && stop != -1) ? counterPath.Substring(0, start) + "([" + id.ToString() + "]" + counterPath.Substring(stop, counterPath.Length - stop) : counterPath;
        }
        /// <summary>
        /// Only the old multi-rule check applies here; unlike RegisterStateChange, no
        /// camera-on-other-device check is made before the component deletes the state.
        /// </summary>
        internal static void DeleteState(IGeminiRequestContext requestContext, CounterStateChangeData data)
        {
            //Shortcut attempt - state change is not relevant to this ms because it is triggered by another system using the old multi rule algo
            if (SystemMonitorManager.IsOldMultiRuleState(data.CounterRuleId, data.CounterPath))
            {
                return; 
            }
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                component.DeleteState(data);
            }
        }
        
        /// <summary>
        /// The storage counter path is always appended to the caller's active paths before they go
        /// to the component, so the component receives it even when activePaths is empty.
        /// activePaths itself must not be null. This method creates its component through
        /// CreatePerformanceStateRuleConfigComponent, not the generic CreateComponent used
        /// elsewhere.
        /// </summary>
        internal static void DeleteStateDataFromDatacollector(IGeminiRequestContext requestContext, int datacollectorId, string[] activePaths)
        {
            using (IPerformanceStateRuleConfigComponent component = requestContext.CreatePerformanceStateRuleConfigComponent())
            {
                component.DeleteStatesFromDatacollector(datacollectorId, activePaths.ToList().Append("\\VideoOS Recording Server Storage").ToArray());
            }
        }
    }

    /// <summary>
    /// An exception indicating that a performance state rule configuration was not found
    /// </summary>
    [Serializable]
    public class PerformanceStateRuleConfigNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Sql error code indicating a sql record is not found
        /// </summary>
        public const int SqlErrorCode = 65003;

        /// <summary>
        /// Default error code integer value that identifies the type of error
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports the code 65003 shown in SqlErrorCode, unless the base class uses another
            // value.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Default constructor. Uses the resource message for the error code.
        /// </summary>
        public PerformanceStateRuleConfigNotFoundException() : this(Properties.VmoResources.VMO65003) { }

        /// <summary>
        /// Exception with specific message
        /// </summary>
        public PerformanceStateRuleConfigNotFoundException(string message) : base(message) { }

        /// <summary>
        /// Exception with specific message and innerException
        /// </summary>
        public PerformanceStateRuleConfigNotFoundException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serializable
        /// </summary>
        protected PerformanceStateRuleConfigNotFoundException
        (
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Exposes the rules as the generic entity "PerformanceStateRuleConfiguration". Each object's
    /// id is the CounterRuleId, and the property names used below are the contract between the
    /// generic objects and PerformanceStateRuleConfig.
    /// </summary>
    [EntityName("PerformanceStateRuleConfiguration")]
    class PerformanceStateRuleConfigGeneric : IGenericObjectSupport2
    {

        #region Private methods

        /// <summary>
        /// Converts in order, one result per input. A null entry in the input becomes a null entry
        /// in the output rather than being skipped.
        /// </summary>
        private static GenericObject2[] ConvertToPerformanceStateRuleConfigGenericObject2s(PerformanceStateRuleConfig[] PerformanceStateRuleConfig)
        {
            List<GenericObject2> result = new List<GenericObject2>();
            foreach (PerformanceStateRuleConfig configPerformanceStateRule in PerformanceStateRuleConfig)
            {
                result.Add(ConvertToPerformanceStateRuleConfigGenericObject2(configPerformanceStateRule));
            }

            return result.ToArray();
        }

        private static GenericObject2 ConvertToPerformanceStateRuleConfigGenericObject2(PerformanceStateRuleConfig performanceStateRuleConfig)
        {
            if (performanceStateRuleConfig == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", performanceStateRuleConfig.CounterRuleId));
            properties.Add(new ObjectProperty2("Name", performanceStateRuleConfig.RuleName));
            properties.Add(new ObjectProperty2("CriticalThreshold", performanceStateRuleConfig.CriticalThreshold));
            properties.Add(new ObjectProperty2("WarningThreshold", performanceStateRuleConfig.WarningThreshold));
            properties.Add(new ObjectProperty2("TimeWindow", performanceStateRuleConfig.TimeWindow));
            properties.Add(new ObjectProperty2("RuleType", performanceStateRuleConfig.RuleType));
            properties.Add(new ObjectProperty2("Disabled", performanceStateRuleConfig.Disabled));
            // Unit is stored as a long but is written as a double property.
            properties.Add(new ObjectProperty2("Unit", (double)performanceStateRuleConfig.Unit));
            properties.Add(new ObjectProperty2("Direction", performanceStateRuleConfig.Direction));


            return new GenericObject2(performanceStateRuleConfig.CounterRuleId, "PerformanceStateRuleConfiguration", properties.ToArray(), null);
        }



        /// <summary>
        /// Sets only the fields whose properties are present, so missing ones keep the defaults
        /// null, 0 or false. For example, an update without "Disabled" sends false and turns the
        /// rule on. Both thresholds are read as float and widened to double.
        /// </summary>
        private static PerformanceStateRuleConfig ConvertToPerformanceStateRuleConfig(ObjectProperty2[] properties)
        {
            PerformanceStateRuleConfig performanceStateRuleConfig = new PerformanceStateRuleConfig();
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                performanceStateRuleConfig.CounterRuleId = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                performanceStateRuleConfig.RuleName = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }
            if (GenericObjectHelper2.Contains(properties, "CriticalThreshold"))
            {
                performanceStateRuleConfig.CriticalThreshold = GenericObjectHelper2.GetProperty<float>(properties, "CriticalThreshold");
            }
            if (GenericObjectHelper2.Contains(properties, "WarningThreshold"))
            {
                performanceStateRuleConfig.WarningThreshold = GenericObjectHelper2.GetProperty<float>(properties, "WarningThreshold");
            }
            if (GenericObjectHelper2.Contains(properties, "TimeWindow"))
            {
                performanceStateRuleConfig.TimeWindow = GenericObjectHelper2.GetProperty<int>(properties, "TimeWindow");
            }
            if (GenericObjectHelper2.Contains(properties, "RuleType"))
            {
                performanceStateRuleConfig.RuleType = GenericObjectHelper2.GetProperty<int>(properties, "RuleType");
            }
            if (GenericObjectHelper2.Contains(properties, "Disabled"))
            {
                performanceStateRuleConfig.Disabled = GenericObjectHelper2.GetProperty<bool>(properties, "Disabled");
            }
            if (GenericObjectHelper2.Contains(properties, "Direction"))
            {
                performanceStateRuleConfig.Direction = GenericObjectHelper2.GetProperty<bool>(properties, "Direction");
            }
            if (GenericObjectHelper2.Contains(properties, "Unit"))
            {
                performanceStateRuleConfig.Unit = GenericObjectHelper2.GetProperty<long>(properties, "Unit");
            }

            return performanceStateRuleConfig;
        }


        #endregion


        #region IGenericObjectSupport2 Members


        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToPerformanceStateRuleConfigGenericObject2(PerformanceStateRuleConfig.QueryPerformanceStateRuleConfigById(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Passes -1 as the data collector value; rules the caller may not read are left out,
            // so the result can be shorter than ids.
            return ConvertToPerformanceStateRuleConfigGenericObject2s(PerformanceStateRuleConfig.QueryPerformanceStateRuleConfigByIds(requestContext, -1, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Answers only for rules under "ManagementServer"; any other parent or entity returns
            // null, not an empty array.
            if (parentEntityName == "ManagementServer" && entityName == "PerformanceStateRuleConfiguration")
            {
                return QueryPerformanceStateRuleConfigIds(requestContext);
            }
            return null;
        }

        private static string[] QueryPerformanceStateRuleConfigIds(IGeminiRequestContext requestContext)
        {
            // Checks only general application read permission, so the returned ids are not
            // filtered by the per-rule permission that QueryObjects applies.
            requestContext.GetService<SecurityManagerService>().CheckApplicationReadPermission(requestContext);
            string[] PerformanceStateRuleConfigIds;
            using (PerformanceStateRuleConfigComponent component = requestContext.CreateComponent<PerformanceStateRuleConfigComponent>())
            {
                PerformanceStateRuleConfigIds = component.QueryCountersStateRuleIds();
            }
            return PerformanceStateRuleConfigIds;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            PerformanceStateRuleConfig PerformanceStateRuleConfig = ConvertToPerformanceStateRuleConfig(properties);
            // Only Id, Name, thresholds, TimeWindow and RuleType go to creation; any Disabled,
            // Unit or Direction properties sent by the client are ignored.
            PerformanceStateRuleConfig = PerformanceStateRuleConfig.CreatPerformanceStateRuleConfig(requestContext, PerformanceStateRuleConfig.CounterRuleId, PerformanceStateRuleConfig.CriticalThreshold, PerformanceStateRuleConfig.WarningThreshold,
                                                 PerformanceStateRuleConfig.TimeWindow, PerformanceStateRuleConfig.RuleName, PerformanceStateRuleConfig.RuleType);
            return ConvertToPerformanceStateRuleConfigGenericObject2(PerformanceStateRuleConfig);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            PerformanceStateRuleConfig PerformanceStateRuleConfig = ConvertToPerformanceStateRuleConfig(genericObject.Properties);
            // Every field goes to the update, including thresholds that default to 0 and Disabled
            // that defaults to false when their properties are absent. The direction check and the
            // re-enable defaults then act on those values.
            PerformanceStateRuleConfig = PerformanceStateRuleConfig.UpdatePerformanceStateRuleConfig(requestContext, PerformanceStateRuleConfig.CounterRuleId, PerformanceStateRuleConfig.CriticalThreshold, PerformanceStateRuleConfig.WarningThreshold,
                                                 PerformanceStateRuleConfig.TimeWindow, PerformanceStateRuleConfig.RuleName, PerformanceStateRuleConfig.RuleType, PerformanceStateRuleConfig.Disabled);
            return ConvertToPerformanceStateRuleConfigGenericObject2(PerformanceStateRuleConfig);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Deletion needs write permission, and the delete method reads the rule first so it
            // can report the deleted settings to SystemMonitorManager.
            PerformanceStateRuleConfig.DeletePerformanceStateRuleConfig(requestContext, id);
        }

        #endregion
    }
}
