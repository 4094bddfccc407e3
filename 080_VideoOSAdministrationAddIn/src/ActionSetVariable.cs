/*
 * Defines two rule-wizard actions: one sets a rule variable to a text value and one resets a
 * variable. Each keeps its choices in DescriptionLink pickers and turns them into action XML
 * through RuleXmlHelper. GetXml builds the XML from the current picker selections, and SetXml
 * reads decoded XML back into the same pickers, so both methods must agree on the parameter names.
 */
using System;
using VideoOS.Common.Integration.Rule;
using VideoOS.Administration.AddIn.Properties;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.AddIn
{
    [RuleDefinition(RuleType.Event, DefinitionType.Action)]
    public class ActionSetVariable : WizDefinitionTxtBase
    {
        /// <summary>
        /// InstanceId and VariableId are both 0, so the instance id and the variable id both come
        /// from the first (variable) picker.
        /// </summary>
        private const int InstanceId = 0;
        private const int VariableId = 0;
        /// <summary>
        /// Index of the second link, the single-line string picker that holds the value to assign.
        /// </summary>
        private const int VariableValue = 1;
        private const int Delay = 3;

        public ActionSetVariable()
        {
            FunctionName = "VideoOS.SetVariable";
            SelectionText = RuleActions.ActionSetVariableSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionSetVariableDescription };
            DescriptionLink = new LinkParameter[]
            {
                new LinkParameter(PickerType.RuleVariable, RuleActions.PickerDefaultRuleVariable),
                new LinkParameter(PickerType.String, PickerParameterString.SingleLineString(RuleActions.ConditionStringSelectVariableValue), RuleActions.PickerDefaultVariableValue)
            };
        }

        /// <summary>
        /// The names and values line up by position. The delay is always written as "0", and GetXml
        /// does not read the Delay constant.
        /// </summary>
        public override string GetXml()
        {
            return RuleXmlHelper.MakeActionXml(FunctionName, new string[] { "VariableInstanceId", "VariableId", "Text", "Delay" },
                                                             new string[] { DescriptionLink[InstanceId].Selection, DescriptionLink[VariableId].Selection, DescriptionLink[VariableValue].Selection, "0" });
        }

        /// <summary>
        /// Copies decoded parameters into the pickers and always returns true. The picker at index
        /// 0 gets VariableInstanceId and then VariableId, so it ends up holding VariableId. Text
        /// fills the value picker.
        /// </summary>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[InstanceId].Selection = parameters["VariableInstanceId"];
            DescriptionLink[VariableId].Selection = parameters["VariableId"];
            DescriptionLink[VariableValue].Selection = parameters["Text"];
            return true;
        }
    }

    [RuleDefinition(RuleType.Event, DefinitionType.Action)]
    public class ActionResetVariable : WizDefinitionTxtBase
    {
        /// <summary>
        /// Both constants are 0, so the only picker feeds both the instance id and the variable id.
        /// </summary>
        private const int INSTANCEID = 0;
        private const int VARIABLEID = 0;
        private const int Delay = 2;

        public ActionResetVariable()
        {
            FunctionName = "VideoOS.ResetVariable";
            SelectionText = RuleActions.ActionResetVariableSelection;
            DescriptionTextLines = new string[] { RuleActions.ActionResetVariableDescription };
            DescriptionLink = new LinkParameter[]
            {
                new LinkParameter(PickerType.RuleVariable, RuleActions.PickerDefaultRuleVariable)
            };
        }

        /// <summary>
        /// Same layout as ActionSetVariable but without a Text parameter. The delay is again fixed
        /// at "0".
        /// </summary>
        public override string GetXml()
        {
            return RuleXmlHelper.MakeActionXml(FunctionName, new string[] { "VariableInstanceId", "VariableId", "Delay" },
                                                             new string[] { DescriptionLink[INSTANCEID].Selection, DescriptionLink[VARIABLEID].Selection, "0" });
        }

        /// <summary>
        /// Always returns true. The single picker is assigned twice and keeps the VariableId value.
        /// </summary>
        public override bool SetXml(string xml)
        {
            ActionParameters parameters = RuleXmlHelper.ActionXmlDecodeParameters(xml);
            DescriptionLink[INSTANCEID].Selection = parameters["VariableInstanceId"];
            DescriptionLink[VARIABLEID].Selection = parameters["VariableId"];
            return true;
        }
    }
}
