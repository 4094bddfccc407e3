using System;
using System.Xml;
using VideoOS.Common.Integration.Rule;
using Xunit;

namespace VideoOS.Tests.Integration
{
    public class RuleConditionTests
    {
        private static RuleCondition Parse(string conditionTokens)
        {
            var document = new XmlDocument();
            document.LoadXml("<Conditions><Condition>" + conditionTokens + "</Condition></Conditions>");
            var condition = new RuleCondition();
            condition.Initialize(document.DocumentElement, null, null);
            return condition;
        }

        private static TriggerEvent EventWith(string name, string value)
        {
            var metaData = new EventMetaDataCollection();
            metaData.Add(name, new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.String, value));
            return new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), metaData);
        }

        private const string PlateEquals =
            "<Token type=\"Function\" name=\"VideoOS.GetMetaData\"/><Token type=\"Parenthesis\">(</Token>" +
            "<Token type=\"Value\" datatype=\"String\">Plate</Token><Token type=\"Parenthesis\">)</Token>" +
            "<Token type=\"Operator\">Equals</Token><Token type=\"Value\" datatype=\"String\">AB123</Token>";

        [Fact]
        public void ConditionOnEventMetadataIsTrueOnlyForTheMatchingEvent()
        {
            RuleCondition condition = Parse(PlateEquals);

            Assert.True(condition.IsTrue(EventWith("Plate", "AB123")));
            Assert.False(condition.IsTrue(EventWith("Plate", "ZZ999")));
            Assert.False(condition.IsTrue(EventWith("Colour", "AB123")));
        }

        [Fact]
        public void UnknownTokensAreRefused()
        {
            Assert.Throws<NotImplementedException>(() => Parse("<Token type=\"Bogus\">x</Token>"));
            Assert.Throws<NotImplementedException>(() => Parse("<Token type=\"Function\" name=\"VideoOS.NoSuchFunction\"/>"));
            Assert.Throws<ArgumentException>(() => Parse("<Token>x</Token>"));
        }

        [Fact]
        public void AndBindsTighterThanOrAndParenthesesRegroup()
        {
            string t = "<Token type=\"Value\" datatype=\"Boolean\">true</Token>";
            string f = "<Token type=\"Value\" datatype=\"Boolean\">false</Token>";
            string and = "<Token type=\"Operator\">And</Token>", or = "<Token type=\"Operator\">Or</Token>";
            string open = "<Token type=\"Parenthesis\">(</Token>", close = "<Token type=\"Parenthesis\">)</Token>";
            TriggerEvent anyEvent = new TriggerEvent(Guid.NewGuid(), Guid.NewGuid());

            Assert.True(Parse(t + or + f + and + f).IsTrue(anyEvent));
            Assert.False(Parse(open + t + or + f + close + and + f).IsTrue(anyEvent));
        }

        [Fact]
        public void DayOfWeekBetweenTheSameDayMatchesOnlyThatDay()
        {
            string day = "<Token type=\"Value\" datatype=\"String\">Monday</Token>";
            RuleCondition condition = Parse("<Token type=\"Function\" name=\"VideoOS.DayOfWeekBetween\"/><Token type=\"Parenthesis\">(</Token>" +
                day + day + "<Token type=\"Parenthesis\">)</Token>");
            DateTime monday = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Local).ToUniversalTime();

            Assert.True(condition.IsTrue(new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), monday)));
            Assert.False(condition.IsTrue(new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), monday.AddDays(1))));
        }

        [Fact]
        public void ConditionThatDoesNotGiveABooleanFailsAsARuleError()
        {
            RuleCondition condition = Parse("<Token type=\"Value\" datatype=\"Integer\">5</Token>");

            Assert.Throws<RuleException>(() => condition.IsTrue(new TriggerEvent(Guid.NewGuid(), Guid.NewGuid())));
        }
    }
}
