using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Common.Integration.Rule.ConditionToken;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
	/// Provides information about the special ActionTargets. These targets are aliases or pointers to other resources.
	/// If a SpecialActionTarget appears in a RuleAction.ActionTargets array or is the RuleAction.ActionTargetType it affects
	/// how those aliases must be translated to actual action periph ids and group periph id
	/// </summary>
	public abstract class SpecialActionTargets 
	{
        /// <summary>
        /// Whenever appears in a RuleAction.ActionTargets array, this NewPeriphId is an alias for the periph id of 
        /// the device that triggered this RuleAction.
        /// </summary>
        public static readonly Guid TriggeringDevice = Guid.Empty;

        /// <summary>
        /// Whenever appears in a RuleAction.ActionTargets array, this NewPeriphId is an alias for a value of a metadata variable.
        /// RuleAction.ActionTargetType must be PeriphType, and the RuleAction.ActionTargets array must contain a string 
        /// containing the name of the MetaData variable. Only a single string element is allowed. The MetaData variable must contain 
        /// one or more peripheral ids with the same peripheral type as RuleAction.ActionTargetType.
        /// </summary>
        public static readonly Guid DevicesFromMetaData = new Guid("11111111-1111-1111-1111-111111111111");

        /// <summary>
        /// Whenever appears in a RuleAction.ActionTargets array, this NewPeriphId is an alias for the group of all newPeriphTypes
        /// started by this rule.
        /// If RuleAction.Forall is set to True then all newPeriphTypes started by this RuleAction will be added as actiontargets for all 
        /// RuleActions started as a result of this RuleAction.
        /// If RuleAction.Forall is set to False then only cameras explicitly specified in the RuleAction.ActionTargets array will be
        /// added as targets to subsequent actions.
        /// </summary>
        public static readonly Guid AllDevicesStartedByRule = new Guid("22222222-2222-2222-2222-222222222222");

        /// <summary>
        /// Whenever appears in a RuleAction.ActionTargets array, this NewPeriphId is an alias which means none of the matching devices.
        /// </summary>
        public static readonly Guid NoneDevice = new Guid("99999999-9999-9999-9999-999999999999");
    };

    /// <summary>
    /// This object contains information about the type and needed Guid(s) to identify the target of a RuleAction.
    /// The Guid(s) can identify both individual Peripherals and metadata variables that identify Peripherals 
    /// </summary>
    [Serializable]
    public class ActionTarget
	{
		private ActionTargetType targetType;
        private List<Guid> targetItems = new List<Guid>();
        private List<Guid> targetGroups = new List<Guid>();

		public ActionTarget()
		{
			targetType = ActionTargetType.Unspecified;
		}

		public ActionTarget(ActionTargetType targetType)
		{
		    this.targetType = targetType;
		}

		public ActionTargetType TargetType
		{
			get { return targetType; }
			set { targetType = value; }
		}

        /// <summary>
        /// Contains the actiontargets for this rule action.
        /// ActionTargetType defines how the Guid(s) should be translated to actual peripherals
        /// </summary>
        public List<Guid> TargetItems
        {
            get { return targetItems; }
        }

        /// <summary>
        /// Contains groups of actiontargets for this rule action.
        /// ActionTargetType defines how the Guid(s) should be translated to actual peripherals
        /// </summary>
        public List<Guid> TargetGroups
        {
            get { return targetGroups; }
        }
	}

    [Serializable]
    public class ActionTargetCollection : System.Collections.ObjectModel.Collection<ActionTarget>
    {
        public ActionTargetCollection()
        {

        }
    }
        
    /// <summary>
    /// Baseclass for any RuleActionFactory.
    /// </summary>
    public abstract class RuleActionFactoryBase
    {
        protected IRuleActionDataProvider ruleActionDataProvider;

        /// <summary>
        /// The name and targets of the factory's action: the RuleActionFactory attribute of its class,
        /// or, for a factory that stands for another engine's, that factory's.
        /// </summary>
        public virtual RuleActionFactoryAttribute FactoryAttribute =>
            GetType().GetCustomAttributes(typeof(RuleActionFactoryAttribute), false)[0] as RuleActionFactoryAttribute;

	    /// <summary>
	    /// Create an RuleAction based upon the configuration in the actionNode.
	    /// </summary>
	    /// <param name="subRule">The subrule to use as container for this action</param>
	    /// <param name="actionNode">The action node to create it from.</param>
        /// <returns>A fully configured IRuleAction object</returns>
        public abstract IRuleAction CreateRuleAction(SubRule subRule, XmlNode actionNode);


        public RuleActionFactoryBase(IRuleActionDataProvider ruleActionDataProvider)
        {
            this.ruleActionDataProvider = ruleActionDataProvider;
        }

        public static XmlNode GetActionParameterByName(XmlNode actionNode, string parameterName)
        {
            if( actionNode == null )
            {
                throw new ArgumentNullException("actionNode");
            }
            if( parameterName == null )
            {
                throw new ArgumentNullException("parameterName");
            }

            // The parameter name is placed inside the XPath literal as it is; a name containing a
            // single quote breaks the expression.
            return actionNode.SelectSingleNode(String.Format(CultureInfo.InvariantCulture, "{0}[@{1}='{2}']", "Parameter", "name", parameterName));
        }

        public static Guid[] BuildGuidArray(XmlNode idsNode)
        {
            if (idsNode == null || idsNode.InnerText.Length == 0)
            {
                return new Guid[0];
            }

            List<Guid> array = new List<Guid>();
            // Both ';' and ',' separate IDs. An empty entry, such as from a trailing separator,
            // throws a FormatException.
            string[] ids = idsNode.InnerText.Split(new char[] {';', ','});
            for( int i=0; i < ids.Length; i++ )
            {
                array.Add(new Guid(ids[i].Trim()));
            }
            return array.ToArray();
        }

        public static TimeSpan ParseDelay(XmlNode actionNode)
        {
            TimeSpan delay = TimeSpan.Zero;
            XmlNode delayNode = GetActionParameterByName(actionNode, "Delay");
            // A missing or empty Delay parameter means no delay; the value is in whole seconds, so
            // "30" gives 30 seconds.
            if( delayNode != null && delayNode.InnerText.Length > 0 )
            {
                int delayInSeconds = 0;
                try
                {
                    delayInSeconds = Convert.ToInt32(delayNode.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception exc)
                {
                    throw new RuleConfigurationException("The value of the 'Delay' parameter for the action is not a valid number", exc);
                }
                delay = TimeSpan.FromSeconds(delayInSeconds);
            }
            return delay;
        }

        public static int ParsePriority(XmlNode actionNode)
        {
            // When the parameter is missing or empty, the priority defaults to 1.
            int priority = 1;
            XmlNode priorityNode = GetActionParameterByName(actionNode, "Priority");
            if ( priorityNode != null && priorityNode.InnerText.Length > 0 )
            {
                try
                {
                    priority = Convert.ToInt32(priorityNode.InnerText, CultureInfo.InvariantCulture);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    throw new RuleConfigurationException("The value of the 'Priority' parameter for the action is not a valid number", exc);
                }
            }
            return priority;
        }

        public static Guid ParseInstanceId(XmlNode actionNode)
        {
            if (actionNode == null)
                throw new ArgumentNullException("actionNode");

            try
            {
                // A missing instanceId attribute throws a NullReferenceException here, which is
                // reported as an invalid guid.
                Guid instanceId = new Guid(actionNode.Attributes["instanceId"].Value);
                return instanceId;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exc)
            {
                throw new RuleConfigurationException(String.Format(CultureInfo.InvariantCulture, "The value of the '{0}' parameter for the action is not a valid guid", "instanceId"), exc);
            }
        }
    }
}
