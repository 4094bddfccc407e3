using VideoOS.Common.Crypto;

namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Extension for <see cref="ISecretHandler"/> to check if temp secret file exists.
    /// </summary> 
    public interface ISecretHandlerCheckExt : ISecretHandler
    {
        /// <summary>
        /// Check is a secret is stored temporarly (waiting for re-encrypt) or in secret file.
        /// </summary>
        /// <returns>True if found else false.</returns>
        bool TempSecretExists();
    }
}
