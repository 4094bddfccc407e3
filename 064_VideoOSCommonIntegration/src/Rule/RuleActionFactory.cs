/*
 * Finds rule action factory classes by the RuleActionFactory attribute they declare, and creates
 * each one lazily the first time its action name is requested. Refresh rebuilds the name-to-info
 * map by passing the configured folder and ProcessRuleActionFactoryClass to DllScanner.Scan.
 * GetFactory later loads the recorded assembly file and class, passes the caller's data provider
 * to its constructor, and caches the instance by name. Both maps are guarded by locking the
 * manager, and a name resolves only after Refresh has recorded it.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Inherited = false, and the scan also asks without inheritance, so a subclass is discovered
    /// only if it declares the attribute itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class RuleActionFactoryAttribute : Attribute
    {
        /// <summary>
        /// The id must be text the Guid constructor accepts, or reading the attribute throws
        /// FormatException. Names that the shorter overloads leave out become empty strings, never
        /// null.
        /// </summary>
        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType)
        {
            ActionTargetType = actionTargetType;
            TargetItemsAttributeName = string.Empty;
            TargetGroupItemsAttributeName = string.Empty;
            RuleActionName = ruleActionName;
            RuleActionFactoryId = new Guid(ruleActionFactoryId);
        }

        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName)
        {
            ActionTargetType = actionTargetType;
            TargetItemsAttributeName = targetItemsAttributeName;
            TargetGroupItemsAttributeName = string.Empty;
            RuleActionName = ruleActionName;
            RuleActionFactoryId = new Guid(ruleActionFactoryId);
        }

        public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName, string targetGroupItemsAttributeName)
        {
            ActionTargetType = actionTargetType;
            TargetItemsAttributeName = targetItemsAttributeName;
            TargetGroupItemsAttributeName = targetGroupItemsAttributeName;
            RuleActionName = ruleActionName;
            RuleActionFactoryId = new Guid(ruleActionFactoryId);
        }

        public string RuleActionName { get; private set; }
        public Guid RuleActionFactoryId { get; private set; }
        public ActionTargetType ActionTargetType { get; private set; }
        public string TargetItemsAttributeName { get; private set; }
        public string TargetGroupItemsAttributeName { get; private set; }
    }

    /// <summary>
    /// Keeps only what GetFactory needs to create the factory later, not an instance.
    /// </summary>
    internal class RuleActionFactoryInfo
    {
        private string _assemblyFile;
        private string _className;
        private RuleActionFactoryAttribute _attribute;

        public RuleActionFactoryInfo(string assemblyFile, string className, RuleActionFactoryAttribute attribute)
        {
            _assemblyFile = assemblyFile;
            _className = className;
            _attribute = attribute;
        }

        public string AssemblyFile
        {
            get { return _assemblyFile; }
        }

        public string ClassName
        {
            get { return _className; }
        }

        public RuleActionFactoryAttribute Attribute
        {
            get { return _attribute; }
        }
    }

    internal class RuleActionFactoryManager
    {
        /// <summary>
        /// Refresh does not clear this cache, so a factory created before a refresh keeps being
        /// returned for its name.
        /// </summary>
        private Dictionary<string, RuleActionFactoryBase> _factories = new Dictionary<string, RuleActionFactoryBase>();
        private Dictionary<string, RuleActionFactoryInfo> _factoryInfos = new Dictionary<string, RuleActionFactoryInfo>();
        /// <summary>
        /// Relative folder scanned by Refresh; set RuleActionsPath before calling Refresh to scan
        /// elsewhere.
        /// </summary>
        private string _ruleactionsPath = "./RuleActions";

        public RuleActionFactoryManager()
        {
        }

        public Dictionary<string, RuleActionFactoryInfo> FactoryInfos
        {
            get
            {
                return _factoryInfos;
            }
        }

        public string RuleActionsPath
        {
            get
            {
                return _ruleactionsPath;
            }
            set
            {
                _ruleactionsPath = value;
            }
        }

        /// <summary>
        /// Returns the cached factory, or creates one from the recorded info with a constructor
        /// that takes ruleActionData as its single argument, so that argument is used only when a
        /// name is first created. Returns null for an unknown name. It also returns null when the
        /// created object is not a RuleActionFactoryBase; that object is not cached, so the next
        /// call creates it again.
        /// </summary>
        public RuleActionFactoryBase GetFactory(string actionName, IRuleActionDataProvider ruleActionData)
        {
            lock (this)
            {
                if (_factories.ContainsKey(actionName))
                {
                    return _factories[actionName];
                }
                else if (_factoryInfos.ContainsKey(actionName))
                {
                    RuleActionFactoryInfo factoryInfo = _factoryInfos[actionName];
                    if (factoryInfo == null)
                        return null;

                    object factoryObject = Activator.CreateInstanceFrom(
                        factoryInfo.AssemblyFile,
                        factoryInfo.ClassName, 
                        false,
                        BindingFlags.Default,
                        null,
                        new object[] { ruleActionData },
                        null,
                        null).Unwrap();
                    RuleActionFactoryBase factory = factoryObject as RuleActionFactoryBase;
                    if (factory != null)
                    {
                        _factories.Add(factoryInfo.Attribute.RuleActionName, factory);
                    }

                    return factory;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetFactory, an unknown name throws KeyNotFoundException rather than returning
        /// null.
        /// </summary>
        public RuleActionFactoryInfo GetFactoryInfo(string actionName)
        {
            lock (this)
            {
                return _factoryInfos[actionName];
            }
        }

        /// <summary>
        /// Refresh the available Rule Action factories
        /// </summary>
        public void Refresh()
        {
            lock (this)
            {
                _factoryInfos.Clear();
                DllScanner.Scan(_ruleactionsPath, ProcessRuleActionFactoryClass);
            }
        }

        private void ProcessRuleActionFactoryClass(Type type)
        {
            // find RuleActionFactory attribute
            if (!type.IsDefined(typeof (RuleActionFactoryAttribute), false))
            {
                return;
            }

            object[] attributes = type.GetCustomAttributes(typeof (RuleActionFactoryAttribute), false);
            if (attributes.Length == 0)
            {
                return;
            }

            RuleActionFactoryAttribute attr = attributes[0] as RuleActionFactoryAttribute;
            if (attr == null)
            {
                return;
            }

            // Dictionary.Add throws ArgumentException when two scanned classes declare the same
            // RuleActionName. GetFactory later loads the type from this assembly Location path.
            _factoryInfos.Add(attr.RuleActionName, new RuleActionFactoryInfo(type.Assembly.Location, type.FullName, attr));
        }
    }
}
