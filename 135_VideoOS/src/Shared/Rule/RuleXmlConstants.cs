using System;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Default XML strings used by the rules dataset.
    /// </summary>
    /// <remarks><para>Intended for internal use.</para></remarks>
    public sealed class RuleXmlConstants
    {
        //Non-instanceable
        private RuleXmlConstants()
        {
        }

        /// <summary>
        /// Default strings and values for the rules concerning rule conditions.
        /// </summary>
        /// <remarks><para>Intended for internal use.</para></remarks>
       public sealed class Rules
        {
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementRule = "Rule";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementStartRule = "StartRule";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementStopRule = "StopRule";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementRuleType = "RuleType";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementEventType = "EventType";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementTimerValue = "TimerValue";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeType = "type";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string RuleTypeEvent = "Event";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string RuleTypeTimeInterval = "TimeInterval";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string RuleTypeTimer = "Timer";

            /// <summary>
            /// Private constructor keeps this a holder of XML names only; nothing creates an
            /// instance.
            /// </summary>
            private Rules()
            {
            }
        }
    
        /// <summary>
        /// Default strings and values for the rules concerning source lists.
        /// </summary>
        /// <remarks><para>Intended for internal use.</para></remarks>
        public sealed class Sources
        {
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementSources = "Sources";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementSourceList = "SourceList";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementSourceId = "SourceId";
			/// <summary>
			/// Intended for internal use.
			/// </summary>
			public const string ElementGroupList = "GroupList";
			/// <summary>
			/// Intended for internal use.
			/// </summary>
			public const string ElementGroupId = "GroupId";

            /// <summary>
            /// No instances; the element names are used only through the constants.
            /// </summary>
            private Sources()
            {
            }
        }

        /// <summary>
        /// Default strings and values for the rules concerning conditions.
        /// </summary>
        /// <remarks><para>Intended for internal use.</para></remarks>
        public sealed class Conditions
        {
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementConditionsNode = "Conditions";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementTimeConditionNode = "TimeCondition";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementConditionNode = "Condition";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementTokenNode = "Token";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementValueNode = "Value";

            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeName = "name";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeType = "type";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeDataType = "datatype";

            /// <summary>
            /// Value, operator, unaryOperator, parenthesis, function
            /// </summary>
            /// <remarks><para>Intended for internal use.</para></remarks>
            public const string TokenValue = "Value";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string TokenOperator = "Operator";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string TokenUnaryOperator = "UnaryOperator";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string TokenParenthesis = "Parenthesis";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string TokenFunction = "Function";

            /// <summary>
            /// No instances. AttributeType here has the same text, "type", as Rules.AttributeType,
            /// so either constant yields the same attribute name.
            /// </summary>
            private Conditions()
            {
            }
        }

        /// <summary>
        /// Default strings and values for the rules concerning actions.
        /// </summary>
        /// <remarks><para>Intended for internal use.</para></remarks>
        public sealed class Actions
        {
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementActions = "Actions";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementAction = "Action";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementParameter = "Parameter";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementSubRule = "SubRule";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string ElementSubAction = "SubAction";

            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeActionName = "name";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeActionInstanceId = "instanceId";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string AttributeParameterName = "name";

            /// <summary>
            /// No instances. AttributeActionName and AttributeParameterName are both "name", so the
            /// Action and Parameter elements share the attribute spelling and tell them apart only
            /// by element.
            /// </summary>
            private Actions()
            {
            }
        }

        /// <remarks><para>Intended for internal use.</para></remarks>
        public sealed class EventGeneratorTypeNames
        {
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string Device = "Device";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string External = "External";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string System = "System";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string Server = "Server";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string RecorderPlugin = "RecorderPlugin";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string Timer = "Timer";
            /// <summary>
            /// Intended for internal use.
            /// </summary>
            public const string Recorder = "Recorder";

            /// <summary>
            /// No instances; these are the event generator type names used as plain strings, and
            /// changing one changes what stored rule XML is matched against.
            /// </summary>
            private EventGeneratorTypeNames()
            {
            }
        }
    }
}
