using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Generates a random password which meets Calbevias password requirments.
    /// Used by calbevias products only.
    /// </summary>
    public class PasswordGenerator : IPasswordGenerator
    {
        private RandomNumberGenerator _rng;
        private List<char> _randomGeneratorAlphabet;
        private CharacterSet[] _characterSets;

        /// <summary>
        /// Defaults apply only to bounds the caller leaves null.
        /// </summary>
        private const int _defaultMinPasswordLength = 6;
        private const int _defaultMaxPasswordLength = 16;

        /// <summary>
        /// Maximum Generated length
        /// <para>Max generated length of a password by this generator</para>
        /// </summary>
        /// <value>
        /// Max generated length of a password by this generator
        /// </value>
        public int MaxGeneratedLength
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordGenerator" /> class.
        /// </summary>
        public PasswordGenerator()
        {
            _rng = RandomNumberGenerator.Create();
            // Caps every generated password at 32 characters unless a caller changes this
            // property.
            MaxGeneratedLength = 32; 
        }

        /// <summary>
        /// Alphabet is digits, lowercase and uppercase ASCII plus every required-set character,
        /// without duplicates and minus forbidden characters.
        /// </summary>
        private void InitializeRandomSymbolTable(PasswordRequirements passwordRequirements)
        {
            _randomGeneratorAlphabet = new List<char>();
            _randomGeneratorAlphabet.AddRange(Enumerable.Range(48, 10).Select(num => (char)num));
            _randomGeneratorAlphabet.AddRange(Enumerable.Range(97, 26).Select(num => (char)num));
            _randomGeneratorAlphabet.AddRange(Enumerable.Range(65, 26).Select(num => (char)num));

            foreach (CharacterSet charSet in passwordRequirements.SetsOfRequiredCharacters)
            {
                foreach (char c in charSet.CharactersList)
                {
                    _randomGeneratorAlphabet.Add(c);
                }
            }
            // Distinct runs before forbidden characters are removed, so List.Remove, which drops
            // one occurrence, clears each forbidden character fully.
            _randomGeneratorAlphabet = _randomGeneratorAlphabet.Distinct().ToList();

            foreach (char c in passwordRequirements.ForbiddenCharacters.CharactersList)
            {
                _randomGeneratorAlphabet.Remove((char)c);
            }
            _characterSets = passwordRequirements.SetsOfRequiredCharacters.ToArray();
        }

        /// <summary>
        /// Returns a uniformly distributed random integer that is at least minValue and less than maxValue.
        /// </summary>
        private int NextRandom(int minValue, int maxValue)
        {
            // Uses long so maxValue - minValue cannot overflow int; an empty or inverted range
            // returns minValue.
            long range = (long)maxValue - minValue;
            if (range <= 0)
                return minValue;

            var bytes = new byte[4];
            // Rejects values above the largest multiple of range to avoid modulo bias; for range
            // 10 values above 4294967289 are drawn again.
            uint limit = uint.MaxValue - (uint)(((long)uint.MaxValue + 1) % range);
            uint value;
            do
            {
                _rng.GetBytes(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
            }
            while (value > limit);

            return (int)(minValue + value % range);
        }

        /// <summary>
        /// Swap
        /// <para>This method is used to swap two integer values</para>
        /// </summary>
        /// <param name="intA">an int value to be swapped with intB</param>
        /// <param name="intB">an int value to be swapped with intA</param>
        private static void Swap(ref int intA, ref int intB)
        {
            int intC = intB;
            intB = intA;
            intA = intC;
        }

        /// <summary>
        /// Generate Combination 
        /// <para>Generates a random set of integer values between 0 and maxValue, of length count.</para>
        /// </summary>
        /// <param name="maxValue">maxValue is the upper bound for the generated values</param>
        /// <param name="count">Length/Size of the resulting array containing random values</param>
        /// <returns>
        /// An array containing unique, random integer values between 0 and maxValue, of length count.
        /// </returns>
        private int[] GenerateCombination(int maxValue, int count)
        {
            // Partial Fisher-Yates shuffle: each step fixes one random value at the end, so the
            // count results are distinct indexes below maxValue.
            int[] intResultArray = Enumerable.Range(0, maxValue).ToArray();
            List<int> resultArray = new List<int>(count);
            // Runs exactly count times; count must not exceed maxValue or the index goes negative.
            for (var i = maxValue - 1; i > maxValue - count - 1; i--)
            {
                //Pick a random number at most equal to i
                var randIndex = NextRandom(0, i + 1);
                //Swap the i-th element of intResultArray with the randIndex-th element meaning that
                //an element with unique value will be saved in the i-th cell, since each index is only used once
                //this guaranties that the same value is not at 2 different indexes.
                Swap(ref intResultArray[i], ref intResultArray[randIndex]);
                //Add the i-th value
                resultArray.Add(intResultArray[i]);
            }
            return resultArray.ToArray();
        }

        /// <summary>
        /// Gets a random character from a given IList of chars.
        /// </summary>
        /// <param name="source">A source list of characters to choose randomly from</param>
        /// <returns>A char may contain characters from all of the different boxes</returns>
        private char GenerateRandomCharacter(IList<char> source)
        {
            // Indexes should be 0 based.
            return source[NextRandom(0, source.Count)];
        }

        /// <summary>
        /// Generates a password with the minimum length, maximum length and password requirements.
        /// </summary>
        /// <param name="minPasswordLength">The minimum password length.</param>
        /// <param name="maxPasswordLength">The maximum password length.</param>
        /// <param name="passwordRequirements">The password requirements.</param>
        /// <returns>String containing a password that meets the description.</returns>
        /// <exception cref="ArgumentException">
        /// min password length > max password length
        /// or
        /// min password length should be > 0
        /// or
        /// max password length should be > 1
        /// </exception>
        public string GeneratePassword(int? minPasswordLength, int? maxPasswordLength, PasswordRequirements passwordRequirements)
        {
            int minLength = _defaultMinPasswordLength;
            int maxLength = _defaultMaxPasswordLength;

            if (minPasswordLength != null)
            {
                // With only a minimum above 16, the maximum is raised to match, e.g. min 20 gives
                // max 20.
                minLength = (int)minPasswordLength;
                // Special case only min passed, and is bigger than the default max length
                if (maxPasswordLength == null && minLength > _defaultMaxPasswordLength)
                    maxLength = minLength;
            }

            if (maxPasswordLength != null)
            {
                maxLength = (int)maxPasswordLength;
                // Special case only max passed, and is smaller than the default min length

                if (minPasswordLength == null && maxLength < _defaultMinPasswordLength)
                    minLength = maxLength;
            }

            // The cap is applied before validation, so min 40 with the default cap of 32 throws as
            // min > max.
            if (MaxGeneratedLength < maxLength)
                maxLength = MaxGeneratedLength;

            // Null requirements fall back to the parser's defaults for all three flags.
            PasswordRequirements currentPasswordRequirements = null;
            if (passwordRequirements == null)
            {
                PasswordRequirementsParser parser = new PasswordRequirementsParser();
                currentPasswordRequirements = parser.GetRequirements(true, true, true);
            }
            else
            {
                currentPasswordRequirements = passwordRequirements;
            }
            InitializeRandomSymbolTable(currentPasswordRequirements);

            // The password always has maxLength characters; minLength is only checked, never used
            // to choose a length.
            if (minLength > maxLength)
                throw new ArgumentException("min password length > max password length");
            if (minLength < 0)
                throw new ArgumentException("min password length should be > 0");
            if (maxLength < 1)
                throw new ArgumentException("max password length should be > 1");
           
            //Generate the password after we check for exceptions
            char[] password = GenerateBasePassword(maxLength);

            //Add chars if there is space enough space for the sets
            if (maxLength >= _characterSets.Length)
                password = AddRequiredCharacters(password);

            string newPassword = new string(password);
            return newPassword;
        }

        /// <summary>
        /// Adds the required characters from the characterSets to the provided password
        /// </summary>
        /// <param name="basePassword">A password string from the alphabet</param>
        /// <returns>Returns a password with all required characters</returns>
        private char[] AddRequiredCharacters(char[] basePassword)
        {
            //Add back the required characters
            int[] insertIndex = GenerateCombination(basePassword.Length, _characterSets.Length);
            char newChar;
            // Set i writes to a distinct position, so no required character overwrites another
            // one.
            for (int i = 0; i < insertIndex.Length; i++)
            {
                newChar = GenerateRandomCharacter(_characterSets[i].CharactersList);
                basePassword[insertIndex[i]] = newChar;
            }
            return basePassword;
        }

        /// <summary>
        /// Generates a base password from the forbidden character set
        /// </summary>
        /// <param name="length">The required length of the password</param>
        /// <returns>A string from the given character set</returns>
        private char[] GenerateBasePassword(int length)
        {
            StringBuilder password = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                //Get our next character and add it to the base password
                var chr = GenerateRandomCharacter(_randomGeneratorAlphabet);
                password.Append(chr);
            }
            return password.ToString().ToCharArray();
        }
    }
}
