/*
 * Builds a JSON text with JsonBuilder, parses it back with JsonObject.Parse and reads each value
 * through the typed getters; malformed input must throw TokenException.
 */
using VideoOS.Platform.JsonHandling;
using Xunit;

namespace VideoOS.Tests.Platform
{
    public class JsonTests
    {
        [Fact]
        public void ObjectBuiltWithJsonBuilderParsesBackToTheSameValues()
        {
            // true makes an array builder and false an object builder.
            JsonBuilder array = new JsonBuilder(true);
            array.AppendElement("1");
            array.AppendElement("2");

            JsonBuilder inner = new JsonBuilder(false);
            inner.AppendKeyString("id", "abc");

            JsonBuilder builder = new JsonBuilder(false);
            // The escaped variant is used because the value holds quotes and a backslash, which
            // must come back unchanged.
            builder.AppendKeyStringEscaped("name", "Door \"A\"\\1");
            // AppendKeyValue writes raw text, so true and 42 are read back as a boolean and an
            // integer.
            builder.AppendKeyValue("enabled", "true");
            builder.AppendKeyValue("count", "42");
            // A null string value reads back as null.
            builder.AppendKeyString("nothing", null);
            builder.AppendElement("values", array.ToJson());
            builder.AppendElement("inner", inner.ToJson());

            JsonObject json = JsonObject.Parse(builder.ToJson());

            Assert.Equal("Door \"A\"\\1", json.GetString("name"));
            Assert.True(json.GetBool("enabled"));
            Assert.Equal(42, json.GetInteger("count"));
            Assert.Null(json.GetString("nothing"));
            // An absent key gives null rather than an exception.
            Assert.Null(json.GetChild("missing"));
            Assert.True(json.GetChild("values").IsArray);
            Assert.Equal("2", json.GetChild("values").GetChildAt(1).ToString());
            Assert.Equal("abc", json.GetChild("inner").GetString("id"));
        }

        [Fact]
        public void InvalidJsonThrowsTokenException()
        {
            Assert.Throws<TokenException>(() => JsonObject.Parse("{\"a\": }"));
            Assert.Throws<TokenException>(() => JsonObject.Parse("{\"a\": \"unterminated}"));
        }
    }
}
