/*
 * Holds one token's type, its text and a boolean value.
 */
namespace VideoOS.Platform.JsonHandling
{
    public class Token
    {
        internal TokenType TokenType;
        internal string Text;

        internal bool BoolValue;
    }
}
