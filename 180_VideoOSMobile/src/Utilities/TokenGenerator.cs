/*
 * Builds random tokens of CodeLength characters drawn from an alphabet selected by
 * TokenSymbolsFlags, six digits by default. The Symbols setter rebuilds the alphabet from the
 * flags, and Generate picks each character by rejection sampling on random bytes so every symbol
 * is equally likely.
 */
using RandomGenerator = VideoOS.Mobile.Windows.Encryption.RandomGenerator;
using VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification;
using System;
using System.Collections.Generic;
using System.Text;
using VideoOS.Mobile.Portable.Encryption;

namespace VideoOS.Mobile.Utilities
{
    /// <summary>
    /// Generates a random token.
    /// </summary>
    public class TokenGenerator
    {
        private readonly Dictionary<TokenSymbolsFlags, string> _tokenSymbolsRepo = new Dictionary<TokenSymbolsFlags, string>
        {
            {TokenSymbolsFlags.CapitalLetters, CapitalLetters},
            {TokenSymbolsFlags.SmallLetters, SmallLetters},
            {TokenSymbolsFlags.Digits, Digits},
            {TokenSymbolsFlags.Symbols, SpecialSymbols }
        };

        private int _codeLength = 6;
        private TokenSymbolsFlags _symbols = TokenSymbolsFlags.Digits;
        /// <summary>
        /// Must match the default _symbols, because the setter only rebuilds the alphabet when the
        /// value changes.
        /// </summary>
        private char[] _tokenSymbols = Digits.ToCharArray();

        /// <summary>
        /// The token length. Notice do not make too long or method may take very long time to finish. 
        /// </summary>
        public int CodeLength
        {
            get => _codeLength;
            set => _codeLength = value;
        }

        /// <summary>
        /// Returns the symbols used by generator.
        /// </summary>
        /// <seealso cref="TokenSymbolsFlags"/>
        public TokenSymbolsFlags Symbols
        {
            get => _symbols;
            set
            {
                if (_symbols != value)
                {
                    _symbols = value;
                    StringBuilder genSymbols = new StringBuilder();
                    // Alphabets are joined in Enum.GetValues order; if no flag is set the alphabet
                    // is empty and Generate throws ArgumentOutOfRangeException.
                    foreach (TokenSymbolsFlags f in Enum.GetValues(typeof(TokenSymbolsFlags)))
                    {
                        if (_symbols.HasFlag(f))
                        {
                            genSymbols.Append(_tokenSymbolsRepo[f]);
                        }
                    }
                    _tokenSymbols = genSymbols.ToString().ToCharArray();
                }
            }
        }


        /// <summary>
        /// Generates a new token.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public string Generate()
        {
            int[] symbolIndexes = new int[_codeLength];
            // A CodeLength of 0 yields an empty string, and a negative one makes the array
            // allocation throw OverflowException.
            for (int i = 0; i < _codeLength; ++i)
            {
                // The byte cast is safe here because all four alphabets together hold 88
                // characters.
                symbolIndexes[i] = GenerateSymbolIndex((byte) _tokenSymbols.Length);
            }

            StringBuilder tokenBuilder = new StringBuilder();
            foreach (int tokenSymbol in symbolIndexes)
            {
                tokenBuilder.Append(_tokenSymbols[tokenSymbol]);
            }
            
            return tokenBuilder.ToString();
        }

        private static byte GenerateSymbolIndex(byte tokenLength)
        {
            if (tokenLength <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(tokenLength));
            }

            var values = new byte[1];
            // A new generator is created for every symbol picked.
            RandomGenerator rg = new RandomGenerator();
            do
            {
                rg.GetBytes(values);
            }
            while(!IsFairRoll(values[0], tokenLength));
            return(byte)(values[0] % tokenLength);
        }

        /// <summary>
        /// A roll is fair only below the largest multiple of tokenLength that fits in 255. Example:
        /// tokenLength 10 gives 255/10 = 25 full sets, so rolls 0..249 are kept and 250..255 are
        /// drawn again, leaving 25 byte values per digit.
        /// </summary>
        private static bool IsFairRoll(byte roll, byte tokenLength)
        {
            // There are MaxValue / tokenLength full sets of results in byte (0..255).
            // We can't use the last incomplete set of values.
            int fullSetsOfValues = Byte.MaxValue / tokenLength;
            return roll < tokenLength * fullSetsOfValues;
        }

        /// <summary>
        /// Alphabets of 10, 26, 26 and 26 characters respectively.
        /// </summary>
        private static readonly string Digits = "0123456789";
        private static readonly string CapitalLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static readonly string SmallLetters = "abcdefghijklmnopqrstuvwxyz";
        private static readonly string SpecialSymbols = "!#$%()*+,-./;=?@[\\]^_`{|}~";
    }
}
