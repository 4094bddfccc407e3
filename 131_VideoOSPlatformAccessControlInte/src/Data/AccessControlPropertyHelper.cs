/*
 * Encrypts strings into Base64 text and decrypts them back, using Triple DES in ECB mode with
 * PKCS7 padding and one fixed static key shared by both directions. The string overloads do the
 * cipher work, and the ACProperty overloads wrap them to rewrite a property's value in place.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// This class will remain for backward compatibility with the encrypt / decrypt of the password.
    /// </summary>
    [Obsolete("AccessControlPropertyHelper has been deprecated and only kept for backward compatibility.",false)]
    public abstract class AccessControlPropertyHelper
    {
        /// <summary>
        /// Sixteen key bytes, so the Triple DES provider runs with a two-part key; Do and Undo must
        /// share it for values to round-trip.
        /// </summary>
        private static readonly byte[] Bytes =
            { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
        [Obsolete("Do has been deprecated and only kept for backward compatibility.", false)]
        public static string Do(string str)
        {
            ICryptoTransform encryptor = new TripleDESCryptoServiceProvider
            {
                Mode = CipherMode.ECB,
                Key = AccessControlPropertyHelper.Bytes,
                Padding = PaddingMode.PKCS7
            }.CreateEncryptor();
            byte[] bytes = Encoding.ASCII.GetBytes(str);
            // PKCS7 always adds padding to fill an 8-byte block, so an empty string still yields
            // one block: 8 bytes, or 12 Base64 characters.
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }

        [Obsolete("Undo has been deprecated and only kept for backward compatibility.", false)]
        public static string Undo(string str)
        {
            ICryptoTransform decryptor = new TripleDESCryptoServiceProvider
            {
                Mode = CipherMode.ECB,
                Key = AccessControlPropertyHelper.Bytes,
                Padding = PaddingMode.PKCS7
            }.CreateDecryptor();
            // Replacing spaces with '+' restores Base64 text in which '+' arrived as a space
            // before decoding.
            byte[] inputBuffer = Convert.FromBase64String(str.Replace(" ", "+"));
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(inputBuffer, 0, inputBuffer.Length));
        }

        /// <summary>
        /// This method is obsolete. Use <see cref="ACProperty.InternalSetValue(string)"/>
        /// </summary>
        [Obsolete("Do has been deprecated and only kept for backward compatibility.", false)]
        public static void Do(ACProperty property)
        {
            // Overwrites the value in place, so each Do call must be paired with exactly one Undo
            // call.
            property.InternalSetValue(Do(property.Value));
        }

        /// <summary>
        /// This method is obsolete. Use <see cref="ACProperty.InternalSetValue(string)"/>
        /// </summary>
        [Obsolete("Undo has been deprecated and only kept for backward compatibility.", false)]
        public static void Undo(ACProperty property)
        {
            property.InternalSetValue(Undo(property.Value));
        }
    }
}
