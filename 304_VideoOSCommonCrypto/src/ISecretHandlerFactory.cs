/*
 * Contract for producing a disposable secret handler on each call.
 */
namespace VideoOS.Common.Crypto
{
    public interface ISecretHandlerFactory
    {
        ISecretHandlerDisposable CreateSecretHandler();
    }
}
