namespace VideoOS.IdentityServer.Common.Handlers
{
  /// <summary>
  /// Interface responsing for reading and writing secrets to storage with help of <see cref="ISecretProvider"/>
  /// </summary>
  public interface ISecretHandler
  {
    /// <summary>
    /// Ensures that user-encrypted secret is stored and available via <see cref="ReadSecret"/> call
    /// </summary>
    void EnsureUserEncryptedSecret();

    /// <summary>
    /// Decrypt and read secret from provider using Unprotect API.
    /// </summary>
    /// <returns>Decrypted secret</returns>
    char[] ReadSecret();

    /// <summary>
    /// Writes encrypted secret using Protect API with machine scope that should be normalized to per-user encrypted secret with help
    /// of the <see cref="EnsureUserEncryptedSecret"/> method.
    /// </summary>
    /// <param name="secret">Secret to encrypt and store</param>
    void WriteSecret(byte[] secret);

    /// <summary>
    /// Determines whether the secret is already stored
    /// </summary>
    /// <returns><c>true</c> if the secret already stored; otherwise, <c>false</c>.</returns>
    bool SecretExists();
  }
}
