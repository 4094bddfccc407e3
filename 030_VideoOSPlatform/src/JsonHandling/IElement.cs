/*
 * Declares a keyed JSON node that finds children by key and writes itself to a JsonBuilder, plus
 * the token kinds it can carry.
 */
namespace VideoOS.Platform.JsonHandling
{
    public interface IElement
    {
        string Key { get; set; }
        TokenType TokenType { get; set; }
        IElement Element(string key);
        void ToJson(JsonBuilder jsonBuilder);
    }

    /// <summary>
    /// Mixes structural punctuation tokens with scalar value kinds.
    /// </summary>
    public enum TokenType
    {
        ElementStart,
        ElementEnd,
        ArrayStart,
        ArrayEnd,
        Colon,
        Comma,
        String,
        Int,
        Boolean,
        Double,
        Null
    }
}
