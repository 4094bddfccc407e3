/*
 * Creates a new SecretHandler on every call, all sharing one provider. Each handler has its own
 * in-memory copy, and a null provider fails only when a handler is created.
 */
namespace VideoOS.Common.Crypto
{
    public class SecretHandlerFactory : ISecretHandlerFactory
    {
        private readonly ISecretProvider _secretProvider;

        public SecretHandlerFactory(ISecretProvider secretProvider)
        {
            _secretProvider = secretProvider;
        }

        public ISecretHandlerDisposable CreateSecretHandler()
        {
            return new SecretHandler(_secretProvider);
        }
    }
}
