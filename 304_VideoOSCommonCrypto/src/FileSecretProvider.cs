/*
 * Stores encrypted secret bytes in two files in one folder, a temporary one and a permanent one,
 * and wraps Windows DPAPI (ProtectedData) to encrypt and decrypt bytes under a chosen scope.
 * Encryption and file access are separate calls: a caller such as SecretHandler first encrypts,
 * then writes the result, and later reads the bytes back and decrypts them. Errors while
 * encrypting, decrypting, reading or writing bytes are rethrown as SecretException, except
 * OutOfMemoryException. A missing permanent file is reported as SecretNotFoundException.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace VideoOS.Common.Crypto
{
  /// <summary>
  /// Implementation of <see cref="ISecretProvider"/> that stores/retrieves secrets to/from file
  /// </summary>
  public class FileSecretProvider : ISecretProvider
  {
    private readonly string _tempFileName;
    private readonly string _permFileName;
    /// <summary>
    /// Full paths, built once in the constructor from the folder and the file names.
    /// </summary>
    private string _tempFile;
    private string _permFile;

    /// <summary>
    /// The same array is passed to both Protect and Unprotect. Data protected with one entropy
    /// value can only be unprotected with that same value, so changing it makes files that are
    /// already stored unreadable.
    /// </summary>
    private static byte[] entropy = { 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0 };

    public FileSecretProvider(string folder) : this(folder, "idp.tmp", "idp.sec")
    {

    }

    public FileSecretProvider(string folder, string tempFileName, string permFileName)
    {
      if (folder == null)
        throw new ArgumentNullException(nameof(folder));
      // A folder with any extension is rejected. For example, "C:\data\idp.sec" has the extension
      // ".sec" and throws, and so would a folder named "my.folder".
      if (!string.IsNullOrEmpty(Path.GetExtension(folder)))
        throw new ArgumentException("Path must be without filename");
      // Names that are empty or whitespace-only throw ArgumentNullException, not
      // ArgumentException.
      if (string.IsNullOrWhiteSpace(tempFileName))
        throw new ArgumentNullException(nameof(tempFileName));
      if (string.IsNullOrWhiteSpace(permFileName))
        throw new ArgumentNullException(nameof(permFileName));

      _tempFileName = tempFileName;
      _permFileName = permFileName;
      // Path.Combine returns the second argument alone when it is rooted, so an absolute file name
      // ignores the folder.
      _tempFile = Path.Combine(folder, _tempFileName);
      _permFile = Path.Combine(folder, _permFileName);
    }

    public void DeleteTempSecret()
    {
      try
      {
        if (File.Exists(_tempFile))
        {
          File.Delete(_tempFile);
        }
      }
      catch (Exception ex)
      {
        // Every failure, including OutOfMemoryException, is wrapped here, unlike in
        // DeletePermSecret.
        throw new RemoveFileSecretException("An error occurred during deleting temporary secret", ex);
      }
    }

    public void DeletePermSecret()
    {
      try
      {
        if (File.Exists(_permFile))
          File.Delete(_permFile);
      }
      catch (OutOfMemoryException)
      {
        // Rethrown unchanged so that running out of memory is not reported as a file removal
        // error.
        throw;
      }
      catch (Exception ex)
      {
        throw new RemoveFileSecretException("An error occurred during deleting permanent secret", ex);
      }
    }
    public byte[] DecryptSecret(byte[] secret, DataProtectionScope scope)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      try
      {
        // Data protected with CurrentUser scope can only be decrypted under the same user account.
        // SecretHandler uses LocalMachine scope for the temporary file and CurrentUser scope for
        // the permanent one.
        return ProtectedData.Unprotect(secret, entropy, scope);
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch (Exception ex)
      {
        // CryptographicException, for example from the wrong user or the wrong entropy, ends up
        // here.
        throw new SecretException("An error occurred during decrypting secret", ex);
      }
    }
    public byte[] EncryptSecret(byte[] secret, DataProtectionScope scope)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      try
      {
        return ProtectedData.Protect(secret, entropy, scope);
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new SecretException("An error occurred during encrypting secret", ex);
      }
    }

    public byte[] ReadSecret()
    {
      // When the permanent file is missing, this throws SecretNotFoundException instead of
      // returning null as ReadTempSecret does.
      return ReadFromFile(_permFile);
    }

    public void WriteSecret(byte[] secret)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      WriteToFile(secret, _permFile);
    }
    public void WriteSecret(byte[] secret, FileSystemAccessRule rule)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));
      if (rule == null)
        throw new ArgumentNullException(nameof(rule));

      WriteToFile(secret, _permFile, rule);
    }

    public byte[] ReadTempSecret()
    {
      // SecretHandler's conversion step reads a null result as "nothing to move".
      if (!File.Exists(_tempFile))
        return null;

      return ReadFromFile(_tempFile);
    }

    public void WriteTempSecret(byte[] secret)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));

      WriteToFile(secret, _tempFile);
    }
    public void WriteTempSecret(byte[] secret, FileSystemAccessRule rule)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));
      if (rule == null)
        throw new ArgumentNullException(nameof(rule));

      WriteToFile(secret, _tempFile, rule);
    }

    private static byte[] ReadFromFile(string fileName)
    {
      if (fileName == null)
        throw new ArgumentNullException(nameof(fileName));

      try
      {
        using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          // The whole file is read into one buffer sized to its length, so an empty file gives an
          // empty array.
          byte[] secret = new byte[stream.Length];
          stream.Read(secret, 0, (int)stream.Length);
          return secret;
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch (FileNotFoundException ex)
      {
        // DirectoryNotFoundException does not derive from FileNotFoundException, so a missing
        // folder falls to the general catch below.
        throw new SecretNotFoundException(ex);
      }
      catch (Exception ex)
      {
        throw new SecretException("An error occurred during getting secret", ex);
      }
    }
    private static void WriteToFile(byte[] secret, string fileName, FileSystemAccessRule rule)
    {
      // The bytes are written first so the file exists before its ACL is read. The rule is added
      // to the existing ACL, not used to replace it. Errors from the ACL calls are not wrapped in
      // SecretException.
      WriteToFile(secret, fileName);

      var fi = new FileInfo(fileName);
      FileSecurity fs = fi.GetAccessControl(AccessControlSections.Access);
      fs.AddAccessRule(rule);
      fi.SetAccessControl(fs);
    }

    private static void WriteToFile(byte[] secret, string fileName)
    {
      if (secret == null)
        throw new ArgumentNullException(nameof(secret));
      if (fileName == null)
        throw new ArgumentNullException(nameof(fileName));

      try
      {
        // FileMode.Create truncates an existing file, so a rewrite fully replaces the previous
        // content.
        using (FileStream stream = new FileStream(fileName, FileMode.Create))
        {
          stream.Write(secret, 0, secret.Length);
        }
      }
      catch (OutOfMemoryException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new SecretException("An error occurred during storing secret", ex);
      }
    }
  }
}
