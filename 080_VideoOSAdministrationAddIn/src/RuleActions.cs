using System.Text;
using System.Xml;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Management.VmoClient;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;
using System.Collections;
using System.IO;
using System.Resources;
using VideoOS.Administration.Client;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Time Between condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile, DefinitionType.Default, TimeCondition = true)]
    public class ConditionTimeBetween : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionTimeBetween
        /// </summary>
        public ConditionTimeBetween()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.TimeOfDayBetween";

            // The two time pickers start on separate defaults, and Validate rejects a pair whose
            // selections are equal.
            SelectionText = RuleActions.ConditionTimeBetweenSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionTimeBetweenDescription };
            DescriptionLink = new[]
                {
                    new LinkParameter(PickerType.TimeOfDay, RuleActions.PickerDefaultStartTime), 
                    new LinkParameter(PickerType.TimeOfDay, RuleActions.PickerDefaultEndTime)
                };
        }

        /// <summary>
        /// Validate the selected times
        /// </summary>
        /// <param name="errorString"></param>
        /// <returns>true if validation was successful</returns>
        public override bool Validate(out string errorString)
        {
            // The only rule checked here is that start and end differ. Order is not checked, so a
            // start later than the end is accepted.
            bool valid = true;
            errorString = null;

            //Verify that the 2 values are not equal
            if (DescriptionLink[0].Selection == DescriptionLink[1].Selection)
            {
                // Both pickers are flagged because neither one alone is the wrong choice when the
                // two times match.
                DescriptionLink[0].MissingSelection = true;
                DescriptionLink[1].MissingSelection = true;
                valid = false;
                errorString = RuleActions.ConditionTimeBetweenValidation;
            }

            return valid;
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // Writes start then end as two String arguments. SetXml reads them back by position,
            // so this order must stay the same.
            return RuleXmlHelper.MakeConditionXml(FunctionName, new[] { DescriptionLink[0].Selection, DescriptionLink[1].Selection }, new[] { "String", "String" });
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // Values are read by index in the order GetXml wrote them: element 0 is the start time
            // and element 1 is the end time.
            string[] values = RuleXmlHelper.ConditionXmlToTokenValueArray(xml);
            DescriptionLink[0].Selection = values[0];
            DescriptionLink[1].Selection = values[1];
            return true;
        }
    }

    /// <summary>
    /// Time matches one of days of week condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile, DefinitionType.Default, TimeCondition = true)]
    public class ConditionDaysOfWeek : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionDaysOfWeek
        /// </summary>
        public ConditionDaysOfWeek()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.WeekdayIsOneOf";

            SelectionText = RuleActions.ConditionDaysOfWeekSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionDaysOfWeekDescription };

            // The day picker keeps its choice as a single comma-separated string. GetXml splits it
            // into an array and SetXml joins it back.
            DescriptionLink = new[] { new LinkParameter(PickerType.DayOfWeek, RuleActions.PickerDefaultDays) };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // Each comma-separated day becomes one element of a StringArray argument. For example,
            // "Mon,Tue" becomes two String values.
            return RuleXmlHelper.MakeConditionWithArrayXml(FunctionName, DescriptionLink[0].Selection.Split(','), "StringArray", "String");
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            string[] values = RuleXmlHelper.ConditionArrayXmlToValueArray(xml);
            // Rebuilds the comma-separated form the picker expects. For example, the values "Mon"
            // and "Tue" become "Mon,Tue,", and the trailing comma is then trimmed.
            string array = "";

            foreach (string item in values)
                array += item + ",";

            DescriptionLink[0].Selection = array.Remove(array.Length - 1, 1);

            return true;
        }
    }

    /// <summary>
    /// Time matches one of the time profiles condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile | RuleType.Recurring, DefinitionType.Default, TimeCondition = true)]
    public class ConditionWithinTimeProfile : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionWithinTimeProfile
        /// </summary>
        public ConditionWithinTimeProfile()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.WithinTimeProfile";

            SelectionText = RuleActions.ConditionWithinTimeProfileSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionWithinTimeProfileDescription };

            DescriptionLink = new[] { new LinkParameter(PickerType.TimeProfile, RuleActions.PickerDefaultTimeProfile) };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // The literal "RuleEngine" is passed as an Object argument after the profile name, so
            // only the first token value is the user's choice.
            return RuleXmlHelper.MakeConditionXml(FunctionName, new[] { DescriptionLink[0].Selection, "RuleEngine" }, new[] { "String", "Object" });
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // Only element 0 is read back. The second argument is the fixed "RuleEngine" object,
            // not a selection.
            string[] values = RuleXmlHelper.ConditionXmlToTokenValueArray(xml);
            DescriptionLink[0].Selection = values[0];
            return true;
        }
    }

    /// <summary>
    /// Time not matches one of the time profiles condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile | RuleType.Recurring, DefinitionType.Default, TimeCondition = true)]
    public class ConditionNotWithinTimeProfile : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionNotWithinTimeProfile
        /// </summary>
        public ConditionNotWithinTimeProfile()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.NotWithinTimeProfile";

            SelectionText = RuleActions.ConditionNotWithinTimeProfileSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionNotWithinTimeProfileDescription };

            DescriptionLink = new[] { new LinkParameter(PickerType.TimeProfile, RuleActions.PickerDefaultTimeProfile) };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // This has the same argument layout as ConditionWithinTimeProfile, with the profile
            // name first and the fixed "RuleEngine" object second.
            return RuleXmlHelper.MakeConditionXml(FunctionName, new[] { DescriptionLink[0].Selection, "RuleEngine" }, new[] { "String", "Object" });
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            string[] values = RuleXmlHelper.ConditionXmlToTokenValueArray(xml);
            DescriptionLink[0].Selection = values[0];
            return true;
        }
    }

    /// <summary>
    /// Only on failover condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile | RuleType.Recurring, DefinitionType.Default, TimeCondition = true)]
    public class ConditionOnlyOnFailover : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionOnlyOnFailover
        /// </summary>
        public ConditionOnlyOnFailover()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.IsFailover";

            SelectionText = RuleActions.ConditionIsFailoverSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionIsFailoverDescription };

            // There is nothing to pick, so Validate and the collection checks have no links to
            // inspect for this condition.
            DescriptionLink = new LinkParameter[] { };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // The only argument is the fixed "RuleEngine" object, so the XML carries no user
            // choice.
            return RuleXmlHelper.MakeConditionXml(FunctionName, new[] { "RuleEngine" }, new[] { "Object" });
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // There is nothing to restore, because the XML holds no user selection.
            return true;
        }
    }

    /// <summary>
    /// Never on failover condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile | RuleType.Recurring, DefinitionType.Default, TimeCondition = true)]
    public class ConditionNeverOnFailover : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionNeverOnFailover
        /// </summary>
        public ConditionNeverOnFailover()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.IsNotFailover";

            SelectionText = RuleActions.ConditionIsNotFailoverSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionIsNotFailoverDescription };

            // There is nothing to pick, because the condition takes only the fixed "RuleEngine"
            // argument.
            DescriptionLink = new LinkParameter[] { };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            return RuleXmlHelper.MakeConditionXml(FunctionName, new[] { "RuleEngine" }, new[] { "Object" });
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // There is nothing to restore, because the XML holds no user selection.
            return true;
        }
    }

    /// <summary>
    /// Motion Window condition
    /// </summary>
    [RuleDefinition(RuleType.Event, DefinitionType.Default, TimeCondition = false)]
    public class ConditionMotionWindow : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor when ConditionMotionWindow
        /// </summary>
        public ConditionMotionWindow()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.MotionEventIsFromWindow";

            SelectionText = RuleActions.ConditionMotionEventIsFromWindowSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionMotionEventIsFromWindowDescription };

            DescriptionLink = new[] 
                { 
                    new LinkParameter(PickerType.String,
                        PickerParameterString.SingleLineString(RuleActions.ConditionStringSelectMotionWindow), 
                        RuleActions.PickerDefaultMotionWindow)
                };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // Builds a Region that compares the event's "EventMotionWindow" metadata with the
            // window name typed by the user, wrapped in parenthesis tokens.
            StringBuilder s = new StringBuilder();
            // The writer uses the invariant culture so that the XML text does not change with the
            // machine's locale.
            XmlWriter w = new XmlTextWriter((new StringWriter(s, System.Globalization.CultureInfo.InvariantCulture)));
            w.WriteStartElement("Region");
            w.WriteAttributeString("name", FunctionName);
            // Raw writes insert prebuilt token XML as is, so the parentheses and operator must
            // stay in this order around the comparison.
            w.WriteRaw(RuleXmlHelper.GetParenthesisLeftToken());

            w.WriteRaw(RuleXmlHelper.MakeConditionXml("VideoOS.GetMetaData", new[] { "EventMotionWindow" }, new[] { "String" }));
            w.WriteRaw(RuleXmlHelper.GetOperatorToken("Equals"));

            w.WriteStartElement("Token");
            w.WriteAttributeString("type", "Value");
            w.WriteAttributeString("datatype", "String");
            // WriteString escapes the user's text, so a window name containing XML characters
            // cannot break the Region markup.
            w.WriteString(DescriptionLink[0].Selection);
            w.WriteEndElement(); //Token

            w.WriteRaw(RuleXmlHelper.GetParenthesisRightToken());
            w.WriteEndElement(); // Region
            // Close flushes the writer. Reading s before this point could return incomplete XML.
            w.Close();
            return s.ToString();
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            string[] values = RuleXmlHelper.ConditionXmlToTokenValueArray(xml);
            // Element 0 is the fixed "EventMotionWindow" metadata key. The user's window name is
            // the second token value, matching the order GetXml writes.
            DescriptionLink[0].Selection = values[1];
            return true;
        }
    }

    /// <summary>
    /// Variable Value condition
    /// </summary>
    [RuleDefinition(RuleType.Event | RuleType.TimeProfile | RuleType.Recurring, DefinitionType.Default, TimeCondition = false)]
    public class ConditionVariableEqualToValue : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionVariableEqualToValue
        /// </summary>
        public ConditionVariableEqualToValue()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.VariableEqualToValue";

            SelectionText = RuleActions.ConditionVariableStateSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionVariableStateDescription };

            DescriptionLink = new[] 
                { 
                    new LinkParameter(PickerType.RuleVariable, RuleActions.PickerDefaultRuleVariable), 
                    new LinkParameter(PickerType.String, PickerParameterString.SingleLineString(RuleActions.ConditionStringSelectVariableValue), RuleActions.PickerDefaultVariableValue) 
                };
        }

        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            // Builds a Region comparing the variable's value from the rule engine with the entered
            // value, using the same token layout as the motion-window condition.
            StringBuilder s = new StringBuilder();
            XmlWriter w = new XmlTextWriter((new StringWriter(s, System.Globalization.CultureInfo.InvariantCulture)));
            w.WriteStartElement("Region");
            w.WriteAttributeString("name", FunctionName);
            w.WriteRaw(RuleXmlHelper.GetParenthesisLeftToken());

            // GetVariable is given the "RuleEngine" object, then link 0 as both the instance id and
            // the variable id, as ActionSetVariable stores them. SetXml relies on this positional
            // order when reading back.
            w.WriteRaw(RuleXmlHelper.MakeConditionXml("VideoOS.GetVariable", new[] { "RuleEngine", DescriptionLink[0].Selection, DescriptionLink[0].Selection }, new[] { "Object", "String", "String" }));
            w.WriteRaw(RuleXmlHelper.GetOperatorToken("Equals"));

            w.WriteStartElement("Token");
            w.WriteAttributeString("type", "Value");
            int testInt;
            if (int.TryParse(DescriptionLink[1].Selection, out testInt))
                w.WriteAttributeString("datatype", "Integer");
            else
                w.WriteAttributeString("datatype", "String");
            w.WriteString(DescriptionLink[1].Selection);
            w.WriteEndElement(); //Token

            w.WriteRaw(RuleXmlHelper.GetParenthesisRightToken());
            w.WriteEndElement(); // Region
            // Close flushes the writer before the built string is returned.
            w.Close();
            return s.ToString();
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // The indices follow the token order written by GetXml: element 0 is the fixed
            // "RuleEngine" object and element 1 the instance id, and both are skipped.
            string[] values = RuleXmlHelper.ConditionXmlToTokenValueArray(xml);
            DescriptionLink[0].Selection = values[2];
            DescriptionLink[1].Selection = values[3];
            return true;
        }
    }

    /// <summary>
    /// always condition
    /// </summary>
    [RuleDefinition(RuleType.TimeProfile, DefinitionType.Default, TimeCondition = true)]
    public class ConditionAlways : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor for ConditionAlways 
        /// </summary>
        public ConditionAlways()
        {
            //FunctionSyntax using XML notation
            FunctionName = "VideoOS.Always";

            SelectionText = RuleActions.ConditionAlwaysSelection;
            DescriptionTextLines = new[] { RuleActions.ConditionAlwaysDescription };

            DescriptionLink = new LinkParameter[] { };
        }
        /// <summary>
        /// Convert the description into an XML string
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            StringBuilder s = new StringBuilder();
            XmlWriter w = new XmlTextWriter((new StringWriter(s, System.Globalization.CultureInfo.InvariantCulture)));
            w.WriteStartElement("Region");
            w.WriteAttributeString("name", FunctionName);
            // The Region holds only a Boolean True value token, so the condition is always met and
            // has no arguments.
            w.WriteRaw(RuleXmlHelper.GetValueToken("True", "Boolean"));

            w.WriteEndElement(); // Region

            w.Close();
            return s.ToString();
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // There is nothing to restore, because the XML holds only the constant True.
            return true;
        }
    }

    /// <summary>
    /// Missing Action
    /// </summary>
    /// <remarks>
    /// This action is used in an ActionList instead of a real action when the real action has been removed. 
    /// Could be that the action it belonged to was removed.
    /// <br/>
    /// This action is NOT visible in any wizards, it can only be found when a rule containing it is detected as invalid.
    /// </remarks>
    [RuleDefinition(RuleType.All, DefinitionType.Action)]
    public class ActionMissing : WizDefinitionTxtBase
    {
        /// <summary>
        /// Constructor ActionMissing 
        /// </summary>
        public ActionMissing()
        {
            // make sure this action is not visible in wizards
            Hidden = true;

            // This constructor sets Hidden, so the wizards never offer the action when they build
            // their lists. It becomes visible only through SetXml.
            FunctionName = "VideoOS.ActionMissing";
            SelectionText = RuleActions.ActionMissingSelection;
            DescriptionTextLines = new[] { RuleActions.ActionMissingDescription };
            DescriptionLink = new LinkParameter[] { };
        }

        /// <summary>
        /// Always fails, so any rule that still contains this placeholder cannot pass validation.
        /// The message given tells the user an action is missing.
        /// </summary>
        public override bool Validate(out string errorString)
        {
            errorString = RuleActions.ActionMissingErrorText;
            return false;
        }

        /// <summary>
        /// set description from XML
        /// </summary>
        public override bool SetXml(string xml)
        {
            // when this actions is used, make is Visible
            Hidden = false;
            // Loading the placeholder from a stored rule makes it visible, so the user can see and
            // remove the removed action.
            return true;
        }
    }

    /// <summary>
    /// WizDefinitionTxtBase type of action for rules actions.
    /// <br/>
    /// The actual implementation of the rule.
    /// </summary>
    public class WizDefinitionTxtBase : WizDefinitionBase
    {
        protected ResourceManager ResourceManager { get; set; }
        public WizDefinitionTxtBase()
            : base()
        {
            // Every derived definition shares the RuleActions resource set for its texts.
            ResourceManager = RuleActions.ResourceManager;
        }
    }

    /// <summary>
    /// Collection holding wizard actions.
    /// </summary>
    public class WizDefinitionCollection:List<IWizDefinition>
    {
        public WizDefinitionCollection()
        {
        }
        /// <summary>
        /// Locate a specific definition by type
        /// </summary>
        /// <param name="type">type of the wizard action </param>
        /// <returns>the action or null if not found</returns>
        public IWizDefinition GetSpecificDefinition(Type type)
        {
            // Matches the exact runtime type only, so an instance of a subclass of the given type
            // is not returned.
            for (int i = 0; i < Count; i++)
            {
                if (this[i].GetType() == type)
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// Locate a specific definition by functionname
        /// </summary>
        /// <param name="functionName">functionName of the wizard action </param>
        /// <returns>the action or null if not found</returns>
        public IWizDefinition GetSpecificDefinition(string functionName)
        {
            for (int i = 0; i < Count; i++)
            {
                // The first definition with this function name wins. A later duplicate is never
                // returned.
                if (this[i].FunctionName == functionName)
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// Hides the List indexer and gives a read-only view through IWizDefinition. Writes must go
        /// through the base List.
        /// </summary>
        public new IWizDefinition this[int index]
        {
            get
            {
                return (base[index]);
            }
        }

        public IWizDefinition this[string uniqueId]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    // Returns the first match on UniqueId, or null when there is none. The search
                    // is linear.
                    if (this[i].UniqueId == uniqueId)
                        return this[i];
                }
                return null;
            }
        }

        /// <summary>
        /// Validate all wizard actions in this collection.
        /// </summary>
        /// <returns>true if selections are valid</returns>
        public bool Validate()
        {
            bool ret = true;
            foreach (IWizDefinition one in this)
            {
                // Only selected definitions are checked. Every link is validated even after a
                // failure, so every missing selection gets marked.
                if(one.Selected)
                {
                    foreach (LinkParameter lp in one.DescriptionLink)
                    {
                        bool localRet = lp.Validate();
                        ret &= localRet;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Cross validate all wizard actions in this collection.
        /// </summary>
        /// <param name="errorList">ArrayList that need to be populated with validation errors if any</param>
        /// <returns>true if selections are valid</returns>
        public bool CrossValidate(ArrayList errorList)
        {
            // Definition-level checks report failures through errorList. Each selected definition
            // that fails adds one message.
            if (errorList == null)
                throw new ArgumentNullException("errorList");
            bool ret = true;
            foreach (IWizDefinition one in this)
            {
                if(one.Selected && !one.Validate(out string errorString))
                {
                    // A failing Validate must always supply a message. A null message is treated
                    // as a broken definition and throws.
                    if (errorString == null)
                        throw new InvalidOperationException();
                    errorList.Add(errorString);
                    ret = false;
                }
            }
            return ret;
        }
        /// <summary>
        /// Locate if any of the wizard actions is selected.
        /// </summary>
        /// <returns>true if a selection is made</returns>
        public bool CheckForAnySelected()
        {
            return CheckForAnySelected(false);
        }
        /// <summary>
        /// Locate if any of the wizard actions is selected.
        /// </summary>
        /// <param name="timeConditionOnly">true if only timeConditionOnly actions should be considered</param>
        /// <returns>true if a selection was made</returns>
        /// <remarks>Actions that should only be selected as part of a time profile has the setting TimeCondition = true</remarks>
        public bool CheckForAnySelected(bool timeConditionOnly)
        {
            bool ret = false;
            if (timeConditionOnly)
            {
                // Returns true as soon as a selected definition is marked TimeCondition = true.
                // Selected definitions marked false leave the result false.
                foreach (IWizDefinition one in this)
                {
                    if (!ret)
                        if (one.Selected)
                            ret = ((RuleDefinitionAttribute)(one.GetType().GetCustomAttributes(typeof(RuleDefinitionAttribute), false)[0])).TimeCondition;
                }
            }
            else
            {
                foreach (IWizDefinition one in this)
                {
                    // No short-circuit is needed. The result is true if any definition is
                    // selected, and false for an empty collection.
                    ret = ret || one.Selected;
                }
            }
            return ret;
        }

        /// <summary>
        /// Check if any of the selected definitions has a counter action requirement
        /// </summary>
        /// <returns>true if any selected definition needs a cunteraction</returns>
        public bool CheckForAnyCounteractionsRequired()
        {
            // Returns at the first selected definition that needs a counteraction. Unselected ones
            // are ignored.
            foreach (IWizDefinition one in this)
            {
                if (one.Selected)
                {
                    if (one.HasCounterAction)
                        return true;
                }
            }
            return false;
        }
    }
}
