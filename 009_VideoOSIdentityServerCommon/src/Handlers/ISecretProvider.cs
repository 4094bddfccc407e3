using System.Security.AccessControl;
using System.Security.Cryptography;

namespace VideoOS.IdentityServer.Common.Handlers
{
  /// <summary>
  /// Interface for storing and retrieving encrypted secrets
  /// </summary>
  public interface ISecretProvider
  {
    /// <summary>
    /// Decrypts the secret using specified data protection scope and get decrypted byte array
    /// </summary>
    /// <param name="secret">Secret that should be decrypted</param>
    /// <param name="scope">Data protection scope to be used</param>
    /// <returns>Decrypted secret</returns>
    byte[] DecryptSecret(byte[] secret, DataProtectionScope scope);

    /// <summary>
    /// Encrypts the secret using specified data protection scope and get encrypted byte array
    /// </summary>
    /// <param name="secret">Secret that should be encrypted</param>
    /// <param name="scope">Data protection scope to be used</param>
    /// <returns>Encrypted secret</returns>
    byte[] EncryptSecret(byte[] secret, DataProtectionScope scope);

    /// <summary>
    /// Reads secret from file system that was stored with per-user context
    /// </summary>
    /// <returns>Encrypted secret</returns>
    byte[] ReadSecret();

    /// <summary>
    /// Reads secret from file system that was stored temporarily with per-machine context
    /// </summary>
    /// <returns>Encrypted secret or null if it isn't exist</returns>
    byte[] ReadTempSecret();

    /// <summary>
    /// Writes user-context encrypted secret to file system
    /// </summary>
    /// <param name="secret">Encrypted secret that should be stored on behalf of current user with help of ProtectedData.Protect(...) fucntion</param>
    void WriteSecret(byte[] secret);

    /// <summary>
    /// Writes user-context encrypted secret to file system with per-user access rule
    /// </summary>
    /// <param name="secret">Encrypted secret that should be stored on behalf of current user with help of ProtectedData.Protect(...) fucntion</param>
    /// <param name="rule">Access rules that should be applied to secret storage</param>
    void WriteSecret(byte[] secret, FileSystemAccessRule rule);

    /// <summary>
    /// Delete the permanent secret if exists
    /// </summary>
    void DeletePermSecret();

    /// <summary>
    /// Writes machine-context encrypted secret to file system temporary
    /// </summary>
    /// <param name="secret">Encrypted secret that should be stored on behalf of machine with help of ProtectedData.Protect(...) fucntion</param>
    void WriteTempSecret(byte[] secret);

    /// <summary>
    /// Writes machine-context encrypted secret to file system temporary with per-user access rule
    /// </summary>
    /// <param name="secret">Encrypted secret that should be stored on behalf of machine with help of ProtectedData.Protect(...) fucntion</param>
    /// <param name="rule">Access rules that should be applied to secret storage</param>
    void WriteTempSecret(byte[] secret, FileSystemAccessRule rule);
    /// <summary>
    /// Delete the temp secret if exists
    /// </summary>
    void DeleteTempSecret();
  }
}
