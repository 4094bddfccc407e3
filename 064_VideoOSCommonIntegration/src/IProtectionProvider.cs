/*
 * Declares string-to-string Encode and Decode operations for implementations to supply.
 */
namespace VideoOS.Common.Integration
{
    public interface IProtectionProvider
    {
        string Encode(string clearText);
        string Decode(string encodedText);
    }
}
