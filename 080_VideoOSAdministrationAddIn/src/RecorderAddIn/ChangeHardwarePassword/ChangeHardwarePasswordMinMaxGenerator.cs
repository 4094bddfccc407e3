/*
 * Generates random alphanumeric passwords for hardware. The constructor creates a cryptographic
 * random source and a symbol table. GeneratePassword checks the hardware's length bounds, then
 * picks each character with NextIndex, which maps random 32-bit values evenly onto table indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;

namespace VideoOS.Administration.AddIn.RecorderAddIn.ChangeHardwarePassword
{
    /// <summary>
    /// A simple generator returning a password that complies with the Hardware max length.
    /// </summary>
    public class ChangeHardwarePasswordMinMaxGenerator : IChangeHardwarePasswordGenerator
    {
        private RandomNumberGenerator _rng;

        /// <summary>
        /// Holds 62 symbols in this order: ten digits, then 26 uppercase letters, then 26 lowercase
        /// letters.
        /// </summary>
        private List<Char> _rngSymbolTable;

        /// <summary>
        /// Set up the initial state that is used when generating a new password.
        /// </summary>
        public ChangeHardwarePasswordMinMaxGenerator()
        {
            _rng = RandomNumberGenerator.Create();
            _rngSymbolTable = InitializeRandomSymbolTable();
        }

        private static List<Char> InitializeRandomSymbolTable()
        {
            var symbolTable = new List<char>();

            symbolTable.AddRange(Enumerable.Range(48, 10).Select(num => (char)num)); // 0 - 9
            symbolTable.AddRange(Enumerable.Range(65, 26).Select(num => (char)num)); // A - Z
            symbolTable.AddRange(Enumerable.Range(97, 26).Select(num => (char)num)); // a - z

            return symbolTable;
        }

        private int NextIndex(int count)
        {
            const ulong range = 4294967296UL;
            // This is the largest multiple of count that fits in the 32-bit range; values at or
            // above it are drawn again so that every index is equally likely. With count 62, range
            // % 62 is 4, so the top 4 values are rejected.
            ulong limit = range - (range % (ulong)count);
            var buffer = new byte[4];
            ulong value;
            do
            {
                _rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);

            return (int)(value % (ulong)count);
        }

        /// <summary>
        /// <see cref="IChangeHardwarePasswordGenerator.GeneratePassword"/>
        /// </summary>
        public string GeneratePassword(HardwareObjectDetails hardware)
        {
            if (hardware == null)
                throw new ArgumentNullException("hardware");

            int hardwareMinLength = hardware.MinPasswordLength;
            int hardwareMaxLength = hardware.MaxPasswordLength;

            if (hardwareMinLength > hardwareMaxLength)
                throw new ArgumentException("min password length > max password length");

            var sb = new StringBuilder(hardwareMaxLength);
            // The password always uses the maximum length, and the minimum is only compared
            // against it. A maximum of 0 gives an empty string, and a negative maximum makes the
            // StringBuilder constructor throw.
            var randomLength = hardwareMaxLength;

            for (int i = 0; i < randomLength; i++)
            {
                var randomCharacter = _rngSymbolTable[NextIndex(_rngSymbolTable.Count)];
                sb.Append(randomCharacter);
            }

            return sb.ToString();
        }
    }
}
