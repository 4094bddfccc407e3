using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;


namespace VideoOS.IdentityServer.Common.Handlers
{
  /// <summary>
  /// Handler responsing for reading and writing secrets to storage with help of <see cref="ISecretProvider"/> on disk
  /// </summary>
  public class SecretHandler : ISecretHandler, IDisposable
  {
    private bool disposedValue;

    private readonly ISecretProvider _provider;
    private SecureString _secret = new SecureString();

    public SecretHandler(ISecretProvider provider)
    {
      if (provider == null)
        throw new ArgumentNullException(nameof(provider));

      _provider = provider;
    }

    public void WriteSecret(byte[] secret)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      // Encrypted for the whole machine so any account can later decrypt it and re-encrypt it for
      // itself.
      var encrypted = _provider.EncryptSecret(secret, DataProtectionScope.LocalMachine);

      _provider.WriteTempSecret(encrypted);
    }
    public void WriteSecret(byte[] secret, FileSystemAccessRule rule)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      var encrypted = _provider.EncryptSecret(secret, DataProtectionScope.LocalMachine);

      _provider.WriteTempSecret(encrypted, rule);
    }

    /// <summary>
    /// Ensures that user-encrypted secret is stored on disk and available via <see cref="ReadSecret"/> call
    /// </summary>
    public void EnsureUserEncryptedSecret()
    {
      // Order matters: a pending temp secret must first be converted into the permanent file,
      // otherwise the read below finds nothing or a stale value.
      ConvertTempSecretToSecret();

      ReadSecretFromProvider();
    }

    /// <summary>
    /// Decrypt and read secret from provider using Unprotect API for current user.
    /// </summary>
    /// <returns>Decrypted secret</returns>
    public char[] ReadSecret()
    {
      // Lazily loads from disk; after Dispose _secret is null, so the later read into it throws.
      if (_secret == null || _secret.Length == 0)
      {
        ReadSecretFromProvider();
      }

      return ReadSecretChars();
    }

    /// <summary>
    /// Determines whether the secret is already stored
    /// </summary>
    /// <returns><c>true</c> if the secret already stored; otherwise, <c>false</c>.</returns>
    public bool SecretExists()
    {
      // Reading the file only proves it exists; decryption is not attempted, so an undecryptable
      // file still counts as present.
      if (_secret != null && _secret.Length > 0)
        return true;

      try
      {
        _provider.ReadSecret();
        return true;
      }
      catch (SecretNotFoundException)
      {
        return false;
      }
    }

    #region Private methods
    private char[] ReadSecretChars()
    {
      if (_secret == null || _secret.Length == 0)
        return null;

      char[] chars;
      IntPtr ptr = IntPtr.Zero;
      try
      {
        // The BSTR holds plain text in unmanaged memory and is zeroed in finally even if the copy
        // fails; the returned array is not cleared here.
        ptr = Marshal.SecureStringToBSTR(_secret);
        chars = new char[_secret.Length];
        Marshal.Copy(ptr, chars, 0, _secret.Length);
      }
      finally
      {
        if (ptr != IntPtr.Zero)
          Marshal.ZeroFreeBSTR(ptr);
      }

      return chars;
    }

    private void ReadSecretFromProvider()
    {
      var encrypted = _provider.ReadSecret();
      var decrypted = _provider.DecryptSecret(encrypted, DataProtectionScope.CurrentUser);

      _secret.Clear();
      // Bytes are assumed UTF-8; decrypted text is appended char by char so it never lives as a
      // managed string.
      Array.ForEach(Encoding.UTF8.GetChars(decrypted), _secret.AppendChar);
    }
    private void ConvertTempSecretToSecret()
    {
      var tempEncryped = _provider.ReadTempSecret();

      if (tempEncryped != null)
      {
        // Machine scope decrypt followed by user scope encrypt binds the permanent file to the
        // account running this call.
        var tempDecrypted = _provider.DecryptSecret(tempEncryped, DataProtectionScope.LocalMachine);
        var encrypted = _provider.EncryptSecret(tempDecrypted, DataProtectionScope.CurrentUser);

        _provider.WriteSecret(encrypted);
      }

      //Finally delete the temp file, in case no error during write occurred
      if (tempEncryped != null)
      {
        // Reached only if WriteSecret did not throw, so a failed write keeps the temp file for a
        // retry.
        _provider.DeleteTempSecret();
      }
    }
    #endregion

    #region IDisposable Support
    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          //Dispose of any secrets from memory
          if (_secret != null)
          {
            _secret.Dispose();
            _secret = null;
          }
        }

        disposedValue = true;
      }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(true);
      // No finalizer is declared here, so this only matters for derived classes that add one.
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
