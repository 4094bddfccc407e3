using System.Xml;
using System.Xml.XPath;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// An interface for evaluating rule conditions
    /// </summary>
    public interface IRuleCondition
    {
        /// <summary>
        /// Initialize with XML for defining configuration and rule scope 
        /// </summary>
        /// <param name="conditionsNode">XML navigator with conditions node to be initialized with</param>
        /// <param name="ruleTypeNode">XML navigator with &lt;RuleType&gt; node to help delimit the scope of this condition. Can be used to determine rule type (e.g. Timer, Time Interval, Event). Can be null if no access to &lt;RuleType&gt; node.</param>
        /// <param name="ruleEngine">The IRuleEngine that can be used for rule condition extension. Can be used to access rule engine and rule conditions. Will be never null.</param>
        /// <remarks>Note that when the Rule SDK surfaces containing interfaces are used, an argument of type IXPathNavigable is used to preserve referential integrity with the Microsoft .NET framework. These interfaces extend the framework's IXPathNavigable interface so you may (safely) typecast instances to the framework's XmlNode or XmlDocument instances.</remarks>
        void Initialize(IXPathNavigable conditionsNode, IXPathNavigable ruleTypeNode, IRuleEngine ruleEngine);

        /// <summary>
        /// Evaluate the condition
        /// </summary>
        /// <param name="triggerEvent">The event that the condition is to be evaluated against</param>
        /// <returns>True if the condition is true, false if it is false</returns>
        bool IsTrue(TriggerEvent triggerEvent);
    }
}
