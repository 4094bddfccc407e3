using System;
using VideoOS.Shared.Internal;
using System.Collections.Generic;

namespace VideoOS.Shared.Rule
{
	/// <summary>
	/// Description of a Rule Action factory.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited=false)]
	public class RuleActionFactoryAttribute : Attribute
	{
		private string ruleActionName;
		private Guid ruleActionFactoryId;
		private ActionTargetType actionTargetType;
		private string targetItemsAttributeName;
		private string targetGroupItemsAttributeName;

		/// <summary>
		/// Creates a new RuleActionFactoryAttribute specifying location, location type etc. of the rule action.
		/// </summary>
		/// <param name="ruleActionName">Name of type of rule action.</param>
		/// <param name="ruleActionFactoryId">The Rule Action Factory Guid as defined in the ruleactionfactory's documentation.</param>
		/// <param name="actionTargetType">Specifies the location type of the action. Note that some location types requires additional configuration, i.e TargetGroupItemsAttributeName. </param>
		public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType)
		{
			this.actionTargetType = actionTargetType;
			// Empty strings, not null, mark that no target item or group attribute name is given.
			this.targetItemsAttributeName = string.Empty;
			this.targetGroupItemsAttributeName = string.Empty;
			this.ruleActionName = ruleActionName;
			// The factory ID is given as a string so it can be used in attribute syntax; a
			// malformed string throws when the attribute is constructed.
			this.ruleActionFactoryId = new Guid(ruleActionFactoryId);
		}

		/// <summary>
		/// Creates a new RuleActionFactoryAttribute specifying location, location type etc. of the rule action.
		/// </summary>
		/// <param name="ruleActionName">Name of type of rule action.</param>
		/// <param name="ruleActionFactoryId">The Rule Action Factory Guid as defined in the ruleactionfactory's documentation.</param>
		/// <param name="actionTargetType">Specifies the location type of the action. Note that some location types requires additional configuration, ie TargetGroupItemsAttributeName.</param>
		/// <param name="targetItemsAttributeName">Name of target item attribute name.</param>
		public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName)
		{
			this.actionTargetType = actionTargetType;
			this.targetItemsAttributeName = targetItemsAttributeName;
			this.targetGroupItemsAttributeName = string.Empty;
			this.ruleActionName = ruleActionName;
			this.ruleActionFactoryId = new Guid(ruleActionFactoryId);
		}

		/// <summary>
		/// Creates a new RuleActionFactoryAttribute specifying location, location type etc. of the rule action.
		/// </summary>
		/// <param name="ruleActionName">Name of rule action</param>
		/// <param name="ruleActionFactoryId">The Rule Action Factory Guid as defined in the ruleactionfactory's documentation.</param>
		/// <param name="actionTargetType">Specifies the location type of the action. Note that some location types requires additional configuration, i.e TargetGroupItemsAttributeName.</param>
		/// <param name="targetItemsAttributeName">Name of target item attribute name</param>
		/// <param name="targetGroupItemsAttributeName">Name of target group attribute name</param>
		public RuleActionFactoryAttribute(string ruleActionName, string ruleActionFactoryId, ActionTargetType actionTargetType, string targetItemsAttributeName, string targetGroupItemsAttributeName)
		{
			this.actionTargetType = actionTargetType;
			this.targetItemsAttributeName = targetItemsAttributeName;
			this.targetGroupItemsAttributeName = targetGroupItemsAttributeName;
			this.ruleActionName = ruleActionName;
			this.ruleActionFactoryId = new Guid(ruleActionFactoryId);
		}

		/// <summary>
		/// Gets the rule action name
		/// </summary>
		public string RuleActionName
		{
			get
			{
				return ruleActionName;
			}
		}

		/// <summary>
		/// Gets the ruleaction factory id
		/// </summary>
		public Guid RuleActionFactoryId
		{
			get
			{
				return ruleActionFactoryId;
			}
		}

		/// <summary>
		/// Gets the action target type
		/// </summary>
		public ActionTargetType ActionTargetType
		{
			get
			{
				return actionTargetType;
			}
		}

		/// <summary>
		/// Gets name of target item attribute, if any
		/// </summary>
		public string TargetItemsAttributeName
		{
			get
			{
				return targetItemsAttributeName;
			}
		}

		/// <summary>
		/// get name of target group attribute, if any
		/// </summary>
		public string TargetGroupItemsAttributeName
		{
			get
			{
				return targetGroupItemsAttributeName;
			}
		}
	}

	/// <summary>
	/// Description of a RuleActionFactory.
	/// </summary>
	internal class RuleActionFactoryInfo
	{
		private string _assemblyFile;
		private string _className;
		private RuleActionFactoryAttribute _attribute;

		/// <summary>
		/// Creates a new RuleActionFactoryInfo describing where a rule action factory is found.
		/// </summary>
		/// <param name="assemblyFile">Filename for the RuleActionFactory.</param>
		/// <param name="className">Class name for the RuleActionFactory.</param>
		/// <param name="attribute">Description of the context for the Rule Action Factor.</param>
		public RuleActionFactoryInfo(string assemblyFile, string className, RuleActionFactoryAttribute attribute)
		{
			_assemblyFile = assemblyFile;
			_className = className;
			_attribute = attribute;
		}

		/// <summary>
		/// Gets the assembly file for the type
		/// </summary>
		public string AssemblyFile
		{
			get
			{
				return _assemblyFile;
			}
		}

		/// <summary>
		/// Gets the class name of type
		/// </summary>
		public string ClassName
		{
			get
			{
				return _className;
			}
		}

		/// <summary>
		/// Gets the attribute of type
		/// </summary>
		public RuleActionFactoryAttribute Attribute
		{
			get
			{
				return _attribute;
			}
		}
	}

	/// <summary>
	/// Maps rule action names to factories found in plug-in assemblies. Scanned descriptions and
	/// created factories are kept in separate dictionaries, so a factory is created once and then
	/// reused.
	/// </summary>
	internal class RuleActionFactoryManager
	{
		private Dictionary<string, RuleActionFactory> _factories = new Dictionary<string, RuleActionFactory>();
		private Dictionary<string, RuleActionFactoryInfo> _factoryInfos = new Dictionary<string, RuleActionFactoryInfo>();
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
		/// Returns null when the name was never scanned or its description is null. Instances are
		/// cached under the attribute's name, which equals the key used for the lookup.
		/// </summary>
		public RuleActionFactory GetFactory(string actionName, IRuleActionDataProvider ruleActionData)
		{
			lock (this)
			{
				if (_factories.ContainsKey(actionName))
				{
					return _factories[actionName];
				}

				if (_factoryInfos.ContainsKey(actionName))
				{
					RuleActionFactoryInfo factoryInfo = _factoryInfos[actionName];
					if (factoryInfo == null)
						return null;

					// Loads the assembly by file path and calls the constructor that takes the
					// data provider as its only argument; a class without such a constructor makes
					// this throw.
					System.Runtime.Remoting.ObjectHandle objH = Activator.CreateInstanceFrom(factoryInfo.AssemblyFile, factoryInfo.ClassName, false, 0, null, new object[] { ruleActionData }, null, null, null);
					// A type that is not a RuleActionFactory yields null and is not cached, so it
					// is tried again on the next call.
					RuleActionFactory actionFactory = objH.Unwrap() as RuleActionFactory;

					if (actionFactory != null)
					{
						_factories.Add(factoryInfo.Attribute.RuleActionName, actionFactory);
					}

					return actionFactory;
				}
			}

			return null;
		}

		public RuleActionFactoryInfo GetFactoryInfo(string actionName)
		{
			lock (this)
			{
				// The indexer throws KeyNotFoundException for an unknown name, unlike GetFactory,
				// which returns null.
				return _factoryInfos[actionName];
			}
		}

		public void Refresh()
		{
			lock (this)
			{
				// Only descriptions are cleared; factories already created stay cached and are
				// still returned for their names.
				_factoryInfos.Clear();
				DllScanner.Scan(_ruleactionsPath, ProcessRuleActionFactoryClass);
			}
		}

		private void ProcessRuleActionFactoryClass(Type type)
		{
			if (!type.IsDefined(typeof(RuleActionFactoryAttribute), false))
				return;

			object[] attributes = type.GetCustomAttributes(typeof(RuleActionFactoryAttribute), false);
			if (attributes.Length == 0)
				return;

			RuleActionFactoryAttribute attribute = attributes[0] as RuleActionFactoryAttribute;
			if (attribute == null)
				return;

			// Dictionary.Add throws if two scanned classes declare the same rule action name.
			_factoryInfos.Add(attribute.RuleActionName, new RuleActionFactoryInfo(type.Assembly.Location, type.FullName, attribute));
		}
	}
}
