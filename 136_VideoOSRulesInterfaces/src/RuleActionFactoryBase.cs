using System;
using System.Xml;
using System.Globalization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Defines a factory for creating instances of a specific <see cref="IRuleAction" />.
    /// </summary>
    public abstract class RuleActionFactoryBase
    {
        /// <summary>
        /// DataProvider used to lookup target information.
        /// </summary>
        protected IRuleActionDataProvider ruleActionDataProvider { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ruleActionDataProvider">Data provider.</param>
        public RuleActionFactoryBase(IRuleActionDataProvider ruleActionDataProvider)
        {
            // Stored for derived factories; no null check here.
            this.ruleActionDataProvider = ruleActionDataProvider;
        }
        /// <summary>
        /// When overridden in a derivation, creates an instance of a specific
        /// <see cref="IRuleAction">rule action</see> type.
        /// </summary>
        /// <param name="subRule">The sub rule that is going to use the rule action.</param>
        /// <param name="actionNode">The action item contained in the rule</param>
        /// <returns>
        /// An instance of a specific
        /// <see cref="IRuleAction">rule action</see> type.
        /// </returns>
        public abstract IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode);

        /// <summary>
        /// Search for a certain rule action parameter, specified by 
        /// <paramref name="parameterName"/>.
        /// This tag for this rule action can contain zero, one, or more parameter tags
        /// which is used to control how the rule instance should work.
        /// </summary>
        /// <param name="actionNode">A rule action xml node.</param>
        /// <param name="parameterName">The name of the parameter to search for.</param>
        /// <returns>An XML node with parameter for the name specified by 
        /// <paramref name="parameterName"/> if found; null otherwise.</returns>
        /// <exception cref="T:System.ArgumentNullException">Thrown if 
        /// <paramref name="actionNode"/> is null.</exception>
        /// <exception cref="T:System.ArgumentNullException">Thrown if 
        /// <paramref name="parameterName"/> is null.</exception>
        /// <remarks>This is a helper method for the 
        /// <see cref="RuleActionFactoryBase.CreateRuleAction"/> factory.
        /// </remarks>
        public static XmlNode GetActionParameterByName(XmlNode actionNode, string parameterName)
        {
            if (actionNode == null)
            {
                // Both arguments are checked before building the XPath query.
                throw new ArgumentNullException("actionNode");
            }
            if (parameterName == null)
            {
                throw new ArgumentNullException("parameterName");
            }

            //return the selected node or null if none found
            return actionNode.SelectSingleNode(String.Format(CultureInfo.InvariantCulture, "{0}[@{1}='{2}']", "Parameter", "name", parameterName));
        }

        /// <summary>
        /// Builds a Guid array of a comma-separated string of Guid string representation.
        /// </summary>
        /// <param name="idsNode">Xml node with inner text "," or ";" separated list of strings representing guids. May not be null.</param>
        /// <returns>Guid array.</returns>
        /// <exception cref="FormatException">If idsNode contains non guid strings.</exception>
        public static Guid[] BuildGuidArray(XmlNode idsNode)
        {
            // A missing node or empty text gives an empty array instead of an error.
            if ((idsNode == null) || (idsNode.InnerText.Length == 0))
            {
                return Array.Empty<Guid>();
            }
            System.Collections.Generic.List<Guid> guids = new System.Collections.Generic.List<Guid>();
            // Both ';' and ',' separate ids, so "a;b,c" yields three entries.
            string[] ids = idsNode.InnerText.Split(new char[] { ';', ',' });

            for (int n = 0; n < ids.Length; n++)
            {
                // Whitespace around each id is trimmed, but an empty piece, as from a trailing
                // separator, throws FormatException.
                guids.Add(new Guid(ids[n].Trim()));
            };
            return guids.ToArray();
        }

        /// <summary>
        /// Parse "Delay" parameter of rule action if it exists.
        /// </summary>
        /// <param name="actionNode">Rule action to parse "Delay" from.</param>
        /// <returns>
        /// Timespan parsed or TimeSpan.Zero if parameter does not exist.</returns>
        /// <exception cref="RuleConfigurationException">If "Delay" parameter does not contain a valid integer 'string'.</exception>
        public static TimeSpan ParseDelay(XmlNode actionNode)
        {
            TimeSpan delay = TimeSpan.Zero;
            XmlNode delayNode = GetActionParameterByName(actionNode, "Delay");

            // A missing or empty Delay parameter leaves the delay at zero.
            if (delayNode != null && delayNode.InnerText.Length > 0) //optional parameter
            {
                int seconds = 0;
                try
                {
                    seconds = Convert.ToInt32(delayNode.InnerText, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    // Any parse failure, including overflow, is wrapped so callers see one
                    // configuration error type.
                    throw new RuleConfigurationException("The value of the 'Delay' parameter for the action is not a valid number", e);
                }
                // The value is whole seconds; "30" gives a 30 second delay and a negative number
                // gives a negative span.
                delay = TimeSpan.FromSeconds(seconds);
            }
            return delay;
        }

        /// <summary>
        /// Parse "Priority" parameter of rule action if it exists.
        /// </summary>
        /// <param name="actionNode">Rule action to parse "Priority" from.</param>
        /// <returns>
        /// Priority parsed or '1' if parameter does not exist.</returns>
        /// <exception cref="RuleConfigurationException">If "Priority" parameter does not contain a valid integer 'string'.</exception>
        public static int ParsePriority(XmlNode actionNode)
        {
            // Priority defaults to 1 when the parameter is missing or empty.
            int priority = 1;
            XmlNode priorityNode = GetActionParameterByName(actionNode, "Priority");

            if (priorityNode != null && priorityNode.InnerText.Length > 0) //optional parameter
            {
                try
                {
                    priority = Convert.ToInt32(priorityNode.InnerText, CultureInfo.InvariantCulture);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown as is rather than reported as a configuration
                    // error.
                    throw;
                }
                catch (Exception e)
                {
                    throw new RuleConfigurationException("The value of the 'Priority' parameter for the action is not a valid number", e);
                }
            }
            return priority;
        }

        /// <summary>
        /// Parse the instance id of an action defined as an attribute of the action xml node.
        /// </summary>
        /// <param name="actionNode">Rule action to get id from.  May not be null.</param>
        /// <returns>Id of rule action.</returns>
        /// <exception cref="ArgumentNullException">If actionNode is null.</exception>
        /// <exception cref="RuleConfigurationException">If the 'instanceId' attribute is missing or its value is not a valid Guid string.</exception>
        public static Guid ParseInstanceId(XmlNode actionNode)
        {
            if (actionNode == null)
            {
                throw new ArgumentNullException("actionNode");
            }
            try
            {
                // A missing instanceId attribute gives a NullReferenceException here, which is
                // wrapped below like a bad guid.
                return new Guid(actionNode.Attributes["instanceId"].Value);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new RuleConfigurationException(
                    string.Format(CultureInfo.InvariantCulture, "The value of the '{0}' parameter for the action is not a valid guid", "instanceId"), e);
            }
        }
    }
}
