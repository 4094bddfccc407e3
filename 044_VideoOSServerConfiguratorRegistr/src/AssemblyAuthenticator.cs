/*
 * Checks that an assembly file carries an expected strong name before it is loaded. Both public
 * overloads feed one private routine: one compares the file's full public key with the key of the
 * assembly running this code, and the other compares only a caller-supplied public key token.
 * After the identity comparison, the routine asks the strong-name verifier to check the file's
 * signature. A mismatch or an unverified signature is reported as SecurityException, and a missing
 * file or folder is rethrown with the path in the message.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    public static class AssemblyAuthenticator
    {
        /// <summary>
        /// The key is read once, when the class is first used, so the one-argument overload
        /// requires the checked file to share this assembly's key.
        /// </summary>
        private static readonly byte[] _ownPublicKey = GetOwnPublicKey();

        private static byte[] GetOwnPublicKey()
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            var currentAssemblyName = currentAssembly.GetName();
            return currentAssemblyName.GetPublicKey();
        }

        /// <exception cref="FileNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="DirectoryNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="SecurityException">The given assembly could not be authenticated</exception>
        public static void Authenticate(string filePath)
        {
            Authenticate(filePath, _ownPublicKey, null);
        }

        /// <exception cref="FileNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="DirectoryNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="SecurityException">The given assembly could not be authenticated</exception>
        public static void Authenticate(string filePath, byte[] publicKeyToken)
        {
            Authenticate(filePath, null, publicKeyToken);
        }

        /// <exception cref="FileNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="DirectoryNotFoundException">The given assembly file could not be found</exception>
        /// <exception cref="SecurityException">The given assembly could not be authenticated</exception>
        private static void Authenticate(string filePath, byte[] publicKey, byte[] publicKeyToken)
        {
            try
            {
                // Reads only the assembly's name metadata without loading the assembly, so none of
                // its code runs before the checks pass.
                var assemblyName = AssemblyName.GetAssemblyName(filePath); //throws FileNot..Exceptions
                var inputPublicKey = assemblyName.GetPublicKey();
                var inputPublicKeyToken = assemblyName.GetPublicKeyToken();

                // A null expected key or token skips that comparison, while a file with no key or
                // token fails any comparison that does run.
                if (publicKey != null)
                {
                    if (inputPublicKey == null || !inputPublicKey.SequenceEqual(publicKey))
                    {
                        // The message lists both keys as space-separated two-digit lowercase hex,
                        // so bytes 0x00, 0x24 and 0xA0 print as 00 24 a0.
                        throw new SecurityException(FormattableString.Invariant(
                            $"The Assembly {filePath} is not strongnamed with the correct Strongname Key{System.Environment.NewLine}The actual public key is:{System.Environment.NewLine}{(inputPublicKey != null ? string.Join(" ", inputPublicKey.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray()) : "null")}{System.Environment.NewLine}The expected public key is{System.Environment.NewLine}{string.Join(" ", publicKey.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray())}"));
                    }
                }

                if (publicKeyToken != null)
                {
                    if (inputPublicKeyToken == null || !inputPublicKeyToken.SequenceEqual(publicKeyToken))
                    {
                        throw new SecurityException(FormattableString.Invariant(
                            $"The Assembly {filePath} is not strongnamed with the correct Strongname Key{System.Environment.NewLine}The actual public key token is:{System.Environment.NewLine}{(inputPublicKeyToken != null ? string.Join(" ", inputPublicKeyToken.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray()) : "null")}{System.Environment.NewLine}The expected public key token is{System.Environment.NewLine}{string.Join(" ", publicKeyToken.Select(z => FormattableString.Invariant($"{z:x2}")).ToArray())}"));
                    }
                }

                bool verified;
                try
                {
                    // Passes 1 as fForceVerification, and any nonzero return counts as verified.
                    verified = StrongNameInterop.StrongName.StrongNameSignatureVerificationEx(filePath, 1) != 0;
                }
                catch (SecurityException)
                {
                    // Verifier errors, including the SecurityException that the library fallback
                    // throws, become verified = false, so they all end in the single corruption
                    // message below.
                    verified = false;
                }
                catch (COMException)
                {
                    verified = false;
                }

                if (!verified)
                {
                    throw new SecurityException(FormattableString.Invariant(
                        $"The Strongnaming of the Assembly {filePath} Could not be verified! It seems like this assembly is corrupt"));
                }
            }
            catch (FileNotFoundException fnException)
            {
                // The exception is rethrown with the path in the message and the original as the
                // inner exception. The SecurityExceptions thrown above are not caught here and
                // pass through unchanged.
                throw new FileNotFoundException("Specified Path = " + filePath, fnException);
            }
            catch (DirectoryNotFoundException dnsException)
            {
                throw new DirectoryNotFoundException("Specified Path = " + filePath, dnsException);
            }
        }
    }
}
