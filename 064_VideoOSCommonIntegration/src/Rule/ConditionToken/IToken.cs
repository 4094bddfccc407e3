/*
 * Condition tokens expose their TokenType and an integer precedence for ordering.
 */
namespace VideoOS.Common.Integration.Rule.ConditionToken
{
    internal interface IToken
    {
        TokenType Type { get; }
        int Precedence { get; }
    }
}
