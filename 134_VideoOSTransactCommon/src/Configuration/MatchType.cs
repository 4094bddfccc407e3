/*
 * Names three ways of matching text: exact, wildcards, regular expression.
 */
namespace VideoOS.Transact.Common.Configuration
{
    public enum MatchType
    {
        ExactMatch,
        Wildcards,
        RegularExpression
    }
}
