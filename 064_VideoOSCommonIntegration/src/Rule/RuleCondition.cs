/*
 * Decides whether a rule fires for a trigger event by combining three boolean checks: a time
 * condition and a general condition, each built from XML Token elements, and a rule-type condition
 * built from Schedule elements. The two Condition objects convert their infix token sequence into
 * postfix order once, in Initialize, using an operator stack. IsTrue then replays the postfix
 * tokens against a fresh stack for every event and reads the final BooleanValueToken. The
 * rule-type condition skips conversion and evaluates its tokens in document order. Initialize must
 * run before IsTrue, and empty configurations evaluate to true.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Globalization;
using System.Collections.Generic;
using VideoOS.Common.Integration.Rule.ConditionToken;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// The rule conditions which can be configured for rules. The condition is evaluated each time an event which is relevant to an event rule occurs and if it is true
    /// all actions for that rule will be executed.
    /// </summary>
    public class RuleCondition
    {
        /// <summary>
        /// Read from the TimeCondition child of the conditions node.
        /// </summary>
        readonly Condition timeCondition = new Condition();
        /// <summary>
        /// Read from the Condition child of the conditions node.
        /// </summary>
        readonly Condition condition = new Condition();
        /// <summary>
        /// Built from the rule type node rather than the conditions node.
        /// </summary>
        readonly TypeCondition recurrenceTimeCondition = new TypeCondition();

        /// <summary>
        /// Check if the conditions are true and thereby the rule should be triggered
        /// </summary>
        /// <param name="triggerEvent">The event that resulted in this evaluation</param>
        /// <returns>whether the conditions are true or not</returns>
        public bool IsTrue(TriggerEvent triggerEvent)
        {
            // The && operator short-circuits, so the later conditions, including the schedule
            // check, are evaluated only for events that passed the earlier ones.
            return timeCondition.IsTrue(triggerEvent) && condition.IsTrue(triggerEvent) && recurrenceTimeCondition.IsTrue(triggerEvent);
        }

        /// <summary>
        /// A null conditions node leaves both ordinary conditions empty, so they evaluate to true.
        /// The rule-type condition is still initialized there from the rule type node.
        /// </summary>
        public void Initialize(IXPathNavigable conditionsNode, IXPathNavigable ruleTypeNode, RuleEngine ruleEngine)
        {
            if (conditionsNode == null)
            {
                timeCondition.Initialize(null, null);
                condition.Initialize(null, null);
                recurrenceTimeCondition.InitializeRuleTypeCondition(ruleTypeNode);
                return;
            }

            // The cast throws InvalidCastException if the caller passes an IXPathNavigable that is
            // not an XmlNode; TypeCondition uses as instead and treats that case as empty.
            XmlNode conditionsXmlNode = (XmlNode)conditionsNode;
            // SelectSingleNode returns null when the child is missing, which Condition.Initialize
            // turns into an empty, always-true condition.
            timeCondition.Initialize(conditionsXmlNode.SelectSingleNode("TimeCondition"), ruleEngine);
            condition.Initialize(conditionsXmlNode.SelectSingleNode("Condition"), ruleEngine);
            recurrenceTimeCondition.InitializeRuleTypeCondition(ruleTypeNode);
        }

        /// <summary>
        /// Rule type conditions, which cannot be combined with ordinary conditions
        /// </summary>
        internal class TypeCondition
        {
		    /// <summary>
		    /// Null until InitializeRuleTypeCondition runs; IsTrue treats null like an empty list.
		    /// </summary>
		    private List<IToken> _typeConditionsList;

            /// <summary>
            /// Check if the conditions are true and thereby the rule should be triggered
            /// </summary>
            /// <param name="triggerEvent">The event that resulted in this evaluation</param>
            /// <returns>whether the conditions are true or not</returns>
            public bool IsTrue(TriggerEvent triggerEvent)
            {
                // Each token is evaluated in list order against one shared stack, and the value
                // left on top is the answer. Any failure is rethrown as a RuleException, including
                // an empty stack or a top value that is not a BooleanValueToken (the as-cast
                // yields null and reading Value throws). Only OutOfMemoryException escapes
                // unwrapped.
                try
                {
                    if (_typeConditionsList == null || _typeConditionsList.Count == 0)
                        return true;

                    Stack operandStack = new Stack(_typeConditionsList.Count);
                    foreach (IToken token in _typeConditionsList)
                    {
                        ((IEvaluate)token).Evaluate(triggerEvent, operandStack);
                    }

                    IToken result = (IToken)operandStack.Pop();
                    return (result as BooleanValueToken).Value;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new RuleException("Rule condition could not be evaluated correctly because of an error in the condition expression", e);
                }
            }

            /// <summary>
            /// Only children named Schedule become tokens and any other child is ignored, so a node
            /// holding only other children yields an empty list and an always-true result.
            /// </summary>
            public void InitializeRuleTypeCondition(IXPathNavigable ruleTypeNode)
            {
                XmlNode ruleTypeXmlNode = ruleTypeNode as XmlNode;
                if (ruleTypeXmlNode == null || ruleTypeXmlNode.ChildNodes.Count == 0)
                {
                    _typeConditionsList = new List<IToken>();
                    return;
                }

                _typeConditionsList = new List<IToken>();

                foreach (XmlNode childNode in ruleTypeXmlNode)
                {
                    // only one type right now
                    switch (childNode.Name)
                    {
                        // Each Schedule child becomes a ScheduledTimeReachedFunction that receives
                        // the element's full outer XML, the element itself included.
                        case "Schedule":
                            // use DateTime.MinValue to indicate first time
                            IToken scheduler = new ScheduledTimeReachedFunction(childNode.OuterXml, DateTime.MinValue);
                            _typeConditionsList.Add(scheduler);
                            break;
                        default:
                            break;
                    }
                }
            }
            
        }

        /// <summary>
        /// Build a condition that can be evaluated using postfix mathematics
        /// </summary>
        public class Condition
        {
            /// <summary>
            /// Postfix form of the condition, built once by Initialize: Value tokens plus operator,
            /// unary and function tokens, each of which IsTrue casts to IEvaluate.
            /// </summary>
            private ArrayList _postFixArray;
            /// <summary>
            /// Check if the conditions are true and thereby the rule should be triggered
            /// </summary>
            /// <param name="triggerEvent">The event that resulted in this evaluation</param>
            /// <returns>whether the conditions are true or not</returns>
            public bool IsTrue(TriggerEvent triggerEvent)
            {
                // Unlike TypeCondition, a null array is not checked here, so calling IsTrue before
                // Initialize throws NullReferenceException, which the catch turns into a
                // RuleException.
                try
                {
                    if (_postFixArray.Count == 0)
                        return true;
                    
                    // A new stack per call means no operand values carry over from one evaluation
                    // to the next.
                    Stack operandStack = new Stack(_postFixArray.Count);
                    foreach (IToken token in _postFixArray)
                    {
                        ((IEvaluate)token).Evaluate(triggerEvent, operandStack);
                    }

                    IToken result = (IToken)operandStack.Pop();
                    return (result as BooleanValueToken).Value;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    throw new RuleException("Rule condition could not be evaluated correctly because of an error in the condition expression", e);
                }
            }

            /// <summary>
            /// Converts infix tokens to postfix with the shunting-yard method. Tokens are taken
            /// from every Token descendant in document order, so XML nesting groups nothing;
            /// grouping comes only from Parenthesis tokens. Creation errors, such as a bad
            /// datatype, an unparsable number or an unknown operator, propagate out of this method
            /// unwrapped.
            /// </summary>
            public void Initialize(XmlNode conditionNode, RuleEngine ruleEngine)
            {
                if (conditionNode == null || conditionNode.ChildNodes.Count == 0)
                {
                    _postFixArray = new ArrayList();
                    return;
                }

                XmlNodeList valueNodes = conditionNode.SelectNodes(".//Token");
                _postFixArray = new ArrayList(valueNodes.Count);
                // each operand will result in 1 value, so will never be more operands then valueNodes count
                Stack operandStack = new Stack(valueNodes.Count);

                foreach (XmlNode tokenNode in valueNodes)
                {
                    if (tokenNode.NodeType == XmlNodeType.Element)
                    {
                        IToken token = CreateTokenObject(tokenNode, ruleEngine);
                        switch (token.Type)    
                        {
                            // Values are emitted at once, so operands keep their relative order in
                            // the output.
                            case TokenType.Value:
                                _postFixArray.Add(token);
                                break;
                            case TokenType.Parenthesis:
                                // A left parenthesis is pushed as a barrier that the operator
                                // handling below never pops past.
                                if (token is LeftParenthesisToken)
                                    operandStack.Push(token);
                                else
                                {
                                    // A right parenthesis arriving on an empty stack is ignored.
                                    if (operandStack.Count <= 0)
                                        break; 

                                    // pop stack until left parenthesis is found
                                    IToken operand = (IToken)operandStack.Pop();
                                    // Everything above the matching left parenthesis is emitted
                                    // and the left parenthesis is discarded; right parentheses
                                    // never enter the output.
                                    while (!(operand is LeftParenthesisToken))
                                    {
                                        _postFixArray.Add(operand);
                                        operand = (IToken)operandStack.Pop();
                                    }
                                }
                                break;
                            // A unary operator is pushed without popping anything. It is emitted
                            // once a later binary operator or function of equal or lower
                            // precedence, a closing parenthesis, or the end of input pops it.
                            case TokenType.UnaryOperator:
                                operandStack.Push(token);
                                break;
                            // Binary operators and functions pop and emit stacked operators whose
                            // precedence is greater than or equal to the new token's. They stop at
                            // a left parenthesis or a lower-precedence token, put that token back,
                            // then push the new one. Equal precedence pops, so operators group
                            // left to right. Example with X.Precedence >= Y.Precedence: for a X b
                            // Y c, a is emitted, X is pushed, b is emitted, then Y pops X, giving
                            // a b X c Y. If X were lower, X would stay and the result would be a b
                            // c Y X.
                            default:
                                if (operandStack.Count > 0)
                                {
                                    IToken operand = (IToken)operandStack.Pop();
                                    // The loop always ends with one token still held in operand;
                                    // the checks after it decide whether that token is emitted or
                                    // pushed back.
                                    while (operandStack.Count > 0 && (operand.Type == TokenType.UnaryOperator || operand.Type == TokenType.Operator || operand.Type == TokenType.Function) && operand.Precedence >= token.Precedence)
                                    {
                                        _postFixArray.Add(operand);
                                        operand = (IToken)operandStack.Pop();
                                    }

                                    // This emits the held token only when the loop ended because
                                    // the stack ran empty; a held parenthesis or lower-precedence
                                    // operator falls through and is pushed back.
                                    if (operand.Type == TokenType.UnaryOperator || operand.Type == TokenType.Operator || operand.Type == TokenType.Function)
                                    {
                                        if (operand.Precedence >= token.Precedence)
                                        {
                                            _postFixArray.Add(operand);
                                            operandStack.Push(token);
                                            // The break skips the push below, so the new token is
                                            // pushed only once.
                                            break;
                                        }
                                    }
                                    operandStack.Push(operand);
                                }
                                operandStack.Push(token);
                                break;
                        }
                    }
                }

                // Whatever remains is emitted top first, so the most recently pushed operator
                // comes out first.
                while (operandStack.Count > 0)
                    _postFixArray.Add(operandStack.Pop());
            }

            /// <summary>
            /// Value tokens are new objects per XML element, while operators, parentheses and
            /// functions are shared Instance singletons. The datatype attribute is required. Text
            /// is parsed with the invariant culture, so a Double must use a period as its decimal
            /// separator, and empty Integer or Double text throws FormatException.
            /// </summary>
            private IToken CreateValueTokenObject(XmlNode tokenNode, RuleEngine ruleEngine)
            {
                if (tokenNode.Attributes["datatype"] == null)
                {
                    throw new ArgumentException("No datatype attribute specified for a value token in the rule condition");
                }

                XmlNodeList valueNodes;
                int index;
                string datatype = tokenNode.Attributes["datatype"].Value;
                switch (datatype) 
                {
                    case "Boolean":
                        BooleanValueToken booleanToken = new BooleanValueToken();
                        // Convert.ToBoolean accepts True or False in any letter case; any other
                        // text throws FormatException.
                        booleanToken.Value = Convert.ToBoolean(tokenNode.InnerText, CultureInfo.InvariantCulture);
                        return booleanToken;
                    case "String":
                        StringValueToken stringToken = new StringValueToken();
                        stringToken.Value = tokenNode.InnerText;
                        return stringToken;
                    case "Integer":
                        IntegerValueToken integerToken = new IntegerValueToken();
                        integerToken.Value = Convert.ToInt32(tokenNode.InnerText, CultureInfo.InvariantCulture);
                        return integerToken;
                    case "Double":
                        DoubleValueToken doubleToken = new DoubleValueToken();
                        doubleToken.Value = Convert.ToDouble(tokenNode.InnerText, CultureInfo.InvariantCulture);
                        return doubleToken;
                    case "Null":
                        return new NullValueToken();
                    case "StringArray":
                        StringArrayToken stringArrayToken = new StringArrayToken();
                        // Only direct Value children are read, and each must carry datatype String
                        // or the whole token is rejected.
                        valueNodes = tokenNode.SelectNodes("Value");
                        stringArrayToken.Value = new String[valueNodes.Count];
                        index = 0;
                        foreach (XmlNode valueNode in valueNodes) 
                        {
                            XmlAttribute valueDatatype = valueNode.Attributes["datatype"];
                            if (valueDatatype == null || valueDatatype.Value != "String")
                            {
                                throw new ArgumentException("An element in a string array was not defined as a string");
                            }
                            stringArrayToken.Value[index++] = valueNode.InnerText;
                        }
                        return stringArrayToken;
                    case "IntegerArray":
                        IntegerArrayToken integerArrayToken = new IntegerArrayToken();
                        valueNodes = tokenNode.SelectNodes("Value");
                        integerArrayToken.Value = new int[valueNodes.Count];
                        index = 0;
                        foreach (XmlNode valueNode in valueNodes) 
                        {
                            XmlAttribute valueDatatype = valueNode.Attributes["datatype"];
                            if (valueDatatype == null || valueDatatype.Value != "Integer")
                            {
                                throw new ArgumentException("An element in an integer array was not defined as an integer");
                            }
                            integerArrayToken.Value[index++] = Convert.ToInt32(valueNode.InnerText, CultureInfo.InvariantCulture);
                        }
                        return integerArrayToken;
                    case "Object":
                        ObjectValueToken objectToken = new ObjectValueToken();
                        string objecttype = tokenNode.InnerText;
                        // The only supported object is the engine passed to Initialize, which
                        // becomes the token's value.
                        if (objecttype == "RuleEngine")
                            objectToken.Value = ruleEngine;
                        else
                            throw new NotImplementedException("Unexpected object type specified for an object value token in a rule condition");
                        return objectToken;
                    default:
                        throw new NotImplementedException("Unexpected datatype specified for a value token in a rule condition");
                }
            }

            private IToken CreateOperatorTokenObject(XmlNode tokenNode)
            {
                switch (tokenNode.InnerText)
                {
                    case "And":
                        return AndOperatorToken.Instance;
                    case "Or":
                        return OrOperatorToken.Instance;
                    case "Equals":
                        return EqualsOperatorToken.Instance;
                    default:
                        throw new NotImplementedException("Unexpected value specified for an operator token in a rule condition");
                }
            }

            private IToken CreateParenthesisTokenObject(XmlNode tokenNode)
            {
                switch (tokenNode.InnerText)
                {
                    case "(":
                        return LeftParenthesisToken.Instance;
                    case ")":
                        return RightParenthesisToken.Instance;
                    default:
                        throw new NotImplementedException("Unexpected value specified for a parenthesis token in a rule condition");
                }
            }

            private IToken CreateUnaryOperatorTokenObject(XmlNode tokenNode)
            {
                string value = tokenNode.InnerText;
                if (value == "Not")
                {
                    return NotUnaryOperatorToken.Instance;
                }

                throw new NotImplementedException("Unexpected value specified for a unary operator token in a rule condition");
            }

            private IToken CreateFunctionTokenObject(XmlNode tokenNode)
            {
                // A function token must carry a name attribute, and names are matched exactly,
                // including the VideoOS. prefix.
                switch (tokenNode.Attributes["name"].Value)
                {
                    case "VideoOS.TimeOfDayBetween":
                        return TimeOfDayBetweenFunctionToken.Instance;
                    case "VideoOS.DayOfWeekBetween":
                        return DayOfWeekBetweenFunctionToken.Instance;
                    case "VideoOS.WeekdayIsOneOf":
                        return WeekdayIsOneOfFunctionToken.Instance;
                    case "VideoOS.WithinTimeProfile":
                        return WithinTimeProfileFunctionToken.Instance;
                    case "VideoOS.NotWithinTimeProfile":
                        return NotWithinTimeProfileFunctionToken.Instance;
                    case "VideoOS.IsFailover":
                        return IsFailoverFunctionToken.Instance;
                    case "VideoOS.IsNotFailover":
                        return IsNotFailoverFunctionToken.Instance;
                    case "VideoOS.GetMetaData":
                        return GetMetaDataFunctionToken.Instance;
                    case "VideoOS.GetVariable":
                        return GetVariableFunctionToken.Instance;
                    default:
                        throw new NotImplementedException("Unexpected value specified for a function token in a rule condition");
                }
            }

            /// <summary>
            /// Dispatches on the required type attribute, which decides which of the creators above
            /// interprets the element's text or attributes.
            /// </summary>
            private IToken CreateTokenObject(XmlNode tokenNode, RuleEngine ruleEngine)
            {
                if (tokenNode == null)
                {
                    throw new ArgumentNullException("tokenNode");
                }
                
                if (tokenNode.Attributes["type"] == null)
                {
                    throw new ArgumentException("No type attribute specified for a token in the rule condition");
                }


                switch (tokenNode.Attributes["type"].Value)
                {
                    case "Value":
                        return CreateValueTokenObject(tokenNode, ruleEngine);
                    case "Operator":
                        return CreateOperatorTokenObject(tokenNode);
                    case "UnaryOperator":
                        return CreateUnaryOperatorTokenObject(tokenNode);
                    case "Parenthesis":
                        return CreateParenthesisTokenObject(tokenNode);
                    case "Function":
                        return CreateFunctionTokenObject(tokenNode);
                    default:
                        throw new NotImplementedException("Unexpected type specified for a token in a rule condition");
                }
            }
        }
    }
}
