using System.Text.RegularExpressions;
using VideoOS.Generic.Events;
using Xunit;

namespace VideoOS.Tests.GenericEvents
{
    public class GenericEventRulesTests
    {
        private static string Expression(string rule, bool match)
        {
            string expression = GenericEventRules.BuildGenericEventRuleTree(rule).GetExpression(match);
            return match ? GenericEventRules.FinishMatchExpression(expression) : expression;
        }

        [Fact]
        public void AndTakesItsPartsInAnyOrderAnywhereWhenSearchingAndAdjacentWhenMatching()
        {
            string search = Expression("\"door\" AND (\"forced\" OR \"broken\")", false);
            Assert.Matches(search, "forced: front door");
            Assert.Matches(search, "door was broken");
            Assert.DoesNotMatch(search, "door closed");

            string match = Expression("\"a\" AND \"b\"", true);
            Assert.Matches(match, "ab");
            Assert.Matches(match, "ba");
            Assert.DoesNotMatch(match, "a b");
        }

        [Fact]
        public void QuotedTextIsLiteralAndABackslashTakesTheNextCharacter()
        {
            string search = Expression("\"1.5 (x)\" OR \"say \\\"hi\\\"\"", false);
            Assert.Equal(@"1\.5 \(x\)|say ""hi""", search);
            Assert.Matches(search, "1.5 (x)");
            Assert.DoesNotMatch(search, "125 (x)");
            Assert.Equal("a|b", Expression("\"a\" OR\"b\"", false)); // an operator touching a quote
        }

        [Fact]
        public void AMalformedRuleIsRefusedWithTheErrorAndPositionOfItsFault()
        {
            void Refused(string rule, string error, int position)
            {
                var exception = Assert.Throws<ValueInvalidFormatException>(() => GenericEventRules.ValidateGenericEventRule(rule));
                Assert.Equal(error, exception.Message);
                Assert.Equal(position, exception.Position);
            }

            Refused("\"a\" AND \\b", "FormatError1", 8); // escape outside quotes
            Refused("\"a\" \"b\"", "FormatError2", 4);    // two operands without an operator
            Refused("\"a\" (\"b\")", "FormatError3", 4);  // a bracket where an operator belongs
            Refused("(\"a\" AND)", "FormatError4", 8);    // a bracket closed after an operator
            Refused("AND \"a\"", "FormatError5", 0);      // an operator first
            Refused("(\"a\"", "FormatError6", 3);         // a bracket left open
            Refused("\"a", "FormatError7", 1);            // a quote left open
            Refused("\"a\" AND", "FormatError8", 6);      // an operator last
            Refused("", "FormatError9", -1);              // no operand
            GenericEventRules.ValidateGenericEventRule("(\"a\" and \"b\") OR \"c\"");
            // A word that is no operator before a bracket passes the check but not the tree's build.
            Assert.Equal("FormatError5", Assert.Throws<ValueInvalidFormatException>(() => GenericEventRules.BuildGenericEventRuleTree("\"a\" x (\"b\")")).Message);
        }
    }
}
