/*
 * Internal contract that exposes registration and license object ids, plus paired string
 * encryption and decryption.
 */
using System;

namespace VideoOS.Platform.License
{
    internal interface ILicenseCompatibilityHandler
    {
        Guid RegistrationsObjectId { get; }

        Guid LicensesObjectId { get; }

        string Encrypt(string value);

        string Decrypt(string cipherText);
    }
}
