/*
 * Implements ILicenseCompatibilityHandler with two fixed object ids, and with Encrypt and Decrypt
 * methods that return their input unchanged, so values pass through as they are.
 */
using System;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// The LicenseCompatibilityHandler is introduced to provide a layer of backwards compatibility.
    /// 
    /// Used internally.
    /// </summary>
    internal class LicenseCompatibilityHandler : ILicenseCompatibilityHandler
    {
        public Guid RegistrationsObjectId { get; }
            = new Guid("AD5EFDCE-3B21-47D5-A6A8-657E43A3E638");

        public Guid LicensesObjectId { get; }
            = new Guid("B9AFA95A-652B-40A4-981B-F3C7D39BFFDC");

        public string Encrypt(string value)
        {
            return value;
        }

        public string Decrypt(string cipherText)
        {
            return cipherText;
        }
    }
}
