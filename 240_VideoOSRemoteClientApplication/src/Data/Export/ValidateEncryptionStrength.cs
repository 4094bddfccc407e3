/*
 * Decides whether an encryption strength may be used for export by checking it against a fixed
 * list that holds only AES256. It also exposes three public version constants.
 */
using System;
using System.Linq;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public static class ValidateEncryptionStrength
    {
        public static readonly System.Version FipsInitialVersion = new Version(20, 3, 0, 0);
        public static readonly System.Version EncryptionHelperVersion = new Version(1, 0);
        public static readonly System.Version EncryptionFactoryVersion = new Version(2, 0);

        internal static bool IsEncryptionStrengthValidForExport(EncryptionStrength encryptionStrength)
        {
            // Each call builds a new array, so changes a caller makes to the array from
            // ValidEncryptionStrengthsForExport cannot affect this check.
            return ValidEncryptionStrengthsForExport().Contains(encryptionStrength);
        }

        public static EncryptionStrength[] ValidEncryptionStrengthsForExport()
        {
            return new[]
            {
                EncryptionStrength.AES256
            };
        }
    }
}
