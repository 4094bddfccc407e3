/*
 * Verifies that an assembly file on disk carries an expected strong-name identity before it is
 * loaded. Callers pick one public overload. The single-argument form compares the file's full
 * public key with the key of the assembly running this code, and the other compares only a public
 * key token the caller passes. Both forward to one private method, which reads the file's assembly
 * name without loading it, throws SecurityException on any mismatch, and then checks the signature
 * itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
 
using StrongNameInterop;
 
namespace VideoOS.Installer.Bootstrapper
{
    public static class AssemblyAuthenticator
    {
        #region BackingFields
 
        /// <summary>
        /// Read once, at type initialization, so every token-less Authenticate call compares
        /// against the same key.
        /// </summary>
        private static readonly byte[] _ownPublicKey = GetOwnPublicKey();
 
        #endregion
 
        #region Methods
        private static byte[] GetOwnPublicKey()
        {
            return Assembly.GetExecutingAssembly().GetName().GetPublicKey();
        }
 
 
 
        public static void Authenticate(string filePath)
        {
            Authenticate(filePath, _ownPublicKey, null);
        }
 
        public static void Authenticate(string filePath, byte[] publicKeyToken)
        {
            Authenticate(filePath, null, publicKeyToken);
        }
 
        /// <summary>
        /// The public overloads always pass exactly one of publicKey and publicKeyToken as
        /// non-null; with both null only the signature check would run. Failure is reported only by
        /// exceptions, never by a return value.
        /// </summary>
        private static void Authenticate(string filePath, byte[] publicKey, byte[] publicKeyToken)
        {
            try
            {
                AssemblyName name = AssemblyName.GetAssemblyName(filePath);
 
                byte[] key = name.GetPublicKey();
                byte[] token = name.GetPublicKeyToken();
 
                if (publicKey != null)
                {
                    // A file with no public key also fails here, and the message prints its key as
                    // "null".
                    if (key == null || !key.SequenceEqual(publicKey))
                    {
                        // Bytes are printed as two-digit lowercase hex separated by spaces, so
                        // bytes 0, 10 and 255 read "00 0a ff", letting the actual and expected
                        // keys be compared by eye.
                        throw new SecurityException(FormattableString.Invariant($"The Assembly {filePath} is not strongnamed with the correct Strongname Key{Environment.NewLine}The actual public key is:{Environment.NewLine}{Environment.NewLine}{(key != null ? string.Join(" ",key.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray()) : "null")}{Environment.NewLine}{Environment.NewLine}The expected public key is{Environment.NewLine}{string.Join(" ", publicKey.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray())}"));
                    }
                }
 
                if (publicKeyToken != null)
                {
                    if (token == null || !token.SequenceEqual(publicKeyToken))
                    {
                        throw new SecurityException(FormattableString.Invariant($"The Assembly {filePath} is not strongnamed with the correct Strongname Key{Environment.NewLine}The actual public key token is:{Environment.NewLine}{Environment.NewLine}{(token != null ? string.Join(" ", token.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray()) : "null")}{Environment.NewLine}{Environment.NewLine}The expected public key token is{Environment.NewLine}{string.Join(" ", publicKeyToken.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray())}"));
                    }
                }
 
                // The checks above only compare identity fields from the name. This call checks
                // the file's signature, and any SecurityException it throws is replaced by one
                // naming the file.
                try
                {
                    StrongName.StrongNameSignatureVerificationEx(filePath, 1);
                }
                catch (SecurityException)
                {
                    throw new SecurityException(FormattableString.Invariant($"The Strongnaming of the Assembly {filePath} Could not be verified! It seems like this assembly is corrupt"));
                }
            }
            catch (FileNotFoundException ex)
            {
                // Missing files and folders are rethrown with the path in the message and the
                // original as the inner exception. Other errors, such as an unreadable image,
                // propagate unchanged.
                throw new FileNotFoundException("Specified Path = " + filePath, ex);
            }
            catch (DirectoryNotFoundException ex2)
            {
                throw new DirectoryNotFoundException("Specified Path = " + filePath, ex2);
            }
        }
 
        #endregion
    }
}
