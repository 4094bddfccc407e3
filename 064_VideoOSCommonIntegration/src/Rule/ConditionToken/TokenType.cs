/*
 * Internal token kinds; names match the token strings in RuleXmlConstants.Conditions.
 */
namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    internal enum TokenType
    {
        Value = 0,
        Operator = 1,
        UnaryOperator = 2,
        Parenthesis = 3,
        Function = 4
    }
}
