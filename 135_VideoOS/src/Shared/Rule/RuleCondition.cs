using System;
using System.Collections;
using System.Globalization;
using System.Xml;
using VideoOS.Shared.Log;
using VideoOS.Shared.Rule.ConditionToken;

namespace VideoOS.Shared.Rule
{
	public class RuleCondition
	{
		private Condition timeCondition = new Condition();
		private Condition condition = new Condition();

		#region Public methods and properties
		public bool IsTrue(TriggerEvent triggerEvent)
		{
			// Short-circuits: the general condition is not evaluated when the time condition is
			// false.
			return this.timeCondition.IsTrue(triggerEvent) && this.condition.IsTrue(triggerEvent);
		}

		public void Initialize(XmlNode conditionsNode, RuleEngine ruleEngine)
		{
			if (conditionsNode == null)
			{
				// There are no conditions so always return true
				this.timeCondition.Initialize(null, null);
				this.condition.Initialize(null, null);
				return;
			}
			this.timeCondition.Initialize(conditionsNode.SelectSingleNode("TimeCondition"), ruleEngine);
			this.condition.Initialize(conditionsNode.SelectSingleNode("Condition"), ruleEngine);
		}
		#endregion

		public class Condition
		{
			private ArrayList _postFixArray;

			public bool IsTrue(TriggerEvent triggerEvent)
			{
				try
				{
					// Empty when Initialize found no node or no child nodes.
					if (this._postFixArray.Count == 0)
					{
						// There is no condition, so the result is always true
						return true;
					}

					Stack evalStack = new Stack(this._postFixArray.Count);
					foreach (IToken item in this._postFixArray)
					{
						((IEvaluate)item).Evaluate(triggerEvent, evalStack);
					}

					// At this point the eval stack should only contain one item and that one
					// should be a result token object with the result of the evaluation.
					IToken result = (IToken)evalStack.Pop();
					BooleanValueToken resultBoolean = (BooleanValueToken)result;
					return resultBoolean.Value;
				}
				catch (Exception ex)
				{
					// Any evaluation failure, including a wrong result type or an empty stack,
					// surfaces as RuleException with the cause attached.
					throw new RuleException("Rule condition could not be evaluated correctly because of an error in the condition expression", ex);
				}
			}

			private IToken CreateValueTokenObject(XmlNode tokenNode, RuleEngine ruleEngine)
			{
				try
				{
					if (tokenNode.Attributes["datatype"] == null)
					{
						throw new ArgumentException("No datatype attribute specified for a value token in the rule condition");
					}
					switch (tokenNode.Attributes["datatype"].Value)
					{
						case "Boolean":
							BooleanValueToken booleanToken = new BooleanValueToken();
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

						case "StringArray":
							StringArrayToken stringArrayToken = new StringArrayToken();
							XmlNodeList stringArrayNodeList = tokenNode.SelectNodes("Value");
							// Sized from all Value children; any one with a non-String datatype
							// aborts the whole token.
							stringArrayToken.Value = new string[stringArrayNodeList.Count];
							int stringArrayIndex = 0;
							foreach (XmlNode stringNode in stringArrayNodeList)
							{
								XmlAttribute datatype = stringNode.Attributes["datatype"];
								if ((datatype == null) || (datatype.Value != "String"))
								{
									throw new ArgumentException("An element in a string array was not defined as a string");
								}
								stringArrayToken.Value[stringArrayIndex++] = stringNode.InnerText;
							}
							return stringArrayToken;

						case "IntegerArray":
							IntegerArrayToken integerArrayToken = new IntegerArrayToken();
							XmlNodeList integerArrayNodeList = tokenNode.SelectNodes("Value");
							integerArrayToken.Value = new int[integerArrayNodeList.Count];
							int integerArrayIndex = 0;
							foreach (XmlNode integerNode in integerArrayNodeList)
							{
								XmlAttribute datatype = integerNode.Attributes["datatype"];
								if ((datatype == null) || (datatype.Value != "Integer"))
								{
									throw new ArgumentException("An element in an integer array was not defined as an integer");
								}
								// Uses invariant culture, so "1,000" fails rather than parsing by
								// the server locale.
								integerArrayToken.Value[integerArrayIndex++] = Convert.ToInt32(integerNode.InnerText, CultureInfo.InvariantCulture);
							}
							return integerArrayToken;

						case "Object":
							ObjectValueToken objectToken = new ObjectValueToken();
							switch (tokenNode.InnerText)
							{
								case "RuleEngine":
									// The only object reference allowed in XML is the engine
									// passed to Initialize.
									objectToken.Value = ruleEngine;
									break;
								default:
									throw new NotImplementedException("Unexpected object type specified for an object value token in a rule condition");
							}
							return objectToken;

						default:
							throw new NotImplementedException("Unexpected datatype specified for a value token in a rule condition");
					}
				}
				catch
				{
					throw;
				}
			}

			private IToken CreateOperatorTokenObject(XmlNode tokenNode)
			{
				try
				{
					switch (tokenNode.InnerText)
					{
						case "And":
							// Operator and function tokens are shared singletons, so they must not
							// hold per-evaluation state.
							return AndOperatorToken.Instance;
						case "Or":
							return OrOperatorToken.Instance;
						case "Equals":
							return EqualsOperatorToken.Instance;
						default:
							throw new NotImplementedException("Unexpected value specified for an operator token in a rule condition");
					}
				}
				catch
				{
					throw;
				}
			}

			private IToken CreateParenthesisTokenObject(XmlNode tokenNode)
			{
				try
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
				catch
				{
					throw;
				}
			}

			private IToken CreateUnaryOperatorTokenObject(XmlNode tokenNode)
			{
				try
				{
					switch (tokenNode.InnerText)
					{
						case "Not":
							return NotUnaryOperatorToken.Instance;
						default:
							throw new NotImplementedException("Unexpected value specified for a unary operator token in a rule condition");
					}
				}
				catch
				{
					throw;
				}
			}

			private IToken CreateFunctionTokenObject(XmlNode tokenNode)
			{
				try
				{
					// A Function token without a name attribute fails here with a null dereference
					// rather than an ArgumentException.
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
						default:
							throw new NotImplementedException("Unexpected value specified for a function token in a rule condition");
					}
				}
				catch
				{
					throw;
				}
			}

			private IToken CreateTokenObject(XmlNode tokenNode, RuleEngine ruleEngine)
			{
				if(tokenNode == null)
				{
					throw new ArgumentNullException("The token node passe to CreateTokenObject() was null");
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

			public void Initialize(XmlNode conditionNode, RuleEngine ruleEngine)
			{
				if ((conditionNode == null) || (conditionNode.ChildNodes.Count == 0))
				{
					this._postFixArray = new ArrayList();
					return;
				}

				// We could do a standard recursive iteration of the xml document and build a standard parse tree,
				// but instead we choose to build the post-fix array of tokens at Initialize time in order to save
				// processing time in IsTrue() (which is going to be executed many times while Initialize() is
				// only going to be executed when the rule changes).
				// The algorithm used for building the post-fix array of tokens is based on the shunting-yard algorithm
				// from Dijkstra (see for example http://en.wikipedia.org/wiki/Shunting-yard_algorithm).

				XmlNodeList tokenNodes = conditionNode.SelectNodes(".//Token");
				this._postFixArray = new ArrayList(tokenNodes.Count);
				Stack operatorStack = new Stack(tokenNodes.Count);
				foreach (XmlNode tokenNode in tokenNodes)
				{
					if (tokenNode.NodeType == XmlNodeType.Element)
					{
						IToken token = CreateTokenObject(tokenNode, ruleEngine);
						switch (token.Type)
						{
							// For value tokens we just add them to the post fix array
							case TokenType.Value:
								this._postFixArray.Add(token);
								break;

							// For parenthesis we take two different action based upon if they are left or right hand
							// parenthesis. For left hand parenthesis they are pushed onto the stack, and for right hand
							// parenthesis's all operators on the stack are popped and added to the post fix array until
							// the left hand parenthesis is found (which is then removed and discarded)
							case TokenType.Parenthesis:
								if (token is LeftParenthesisToken)
								{
									operatorStack.Push(token);
								}
								else
								{
									// A right parenthesis with no matching left one empties the
									// stack and then throws from Pop.
									if (operatorStack.Count > 0)
									{
										IToken op = (IToken)operatorStack.Pop();
										while (op is LeftParenthesisToken == false)
										{
											this._postFixArray.Add(op);
											op = (IToken)operatorStack.Pop();
										}
									}
									// Both branches break, so the right parenthesis itself is
									// never added to the output.
									break;
								}
								break;

							// For unary operators we just push them onto the stack
							case TokenType.UnaryOperator:
								// Pushed without popping, so a unary operator binds to the value
								// or parenthesized group that follows it.
								operatorStack.Push(token);
								break;

							// For operator and function tokens one of two possibilities exists. If the current operator 
							// or function token has a higher precedence than the previous one on the stack just
							// push the new operator or function token to the stack, otherwise pop all operators or functions
							// with a higher or equal precedence until one with a lower precedence is found, all the
							// while adding the tokens to the post fix array. After this the current operator or function token
							// is then pushed to the stack
							default:
								if (operatorStack.Count > 0)
								{
									IToken op = (IToken)operatorStack.Pop();
									// Stops with one item still popped when the stack empties; the
									// checks below decide whether that last item is emitted or
									// pushed back.
									while ((operatorStack.Count > 0) && (((op.Type == TokenType.UnaryOperator) ||
										(op.Type == TokenType.Operator) || (op.Type == TokenType.Function)) &&
										(op.Precedence >= token.Precedence)))
									{
										this._postFixArray.Add(op);
										op = (IToken)operatorStack.Pop();
									}

									if ((op.Type == TokenType.UnaryOperator) || (op.Type == TokenType.Operator) ||
										(op.Type == TokenType.Function))
									{
										if (op.Precedence >= token.Precedence)
										{
											this._postFixArray.Add(op);
										}
										else
										{
											operatorStack.Push(op);
										}
									}
									else
									{
										// A left parenthesis goes back on the stack so a later
										// right parenthesis can find it.
										operatorStack.Push(op);
									}
								}

								// Equal precedence pops first, making binary operators
								// left-associative, e.g. a And b And c becomes a b And c And.
								operatorStack.Push(token);
								break;
						}
					}
				}

				// Leftover operators are appended in stack order; an unmatched left parenthesis
				// also ends up in the output here.
				while (operatorStack.Count > 0)
				{
					this._postFixArray.Add(operatorStack.Pop());
				}
			}
		}
	}
}
