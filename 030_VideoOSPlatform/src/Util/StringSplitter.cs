using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Class that contains logic for joining, splitting and escaping strings and string-based sequences
    /// </summary>
    public class StringSplitter : IStringSplitter
    {
        /// <summary>
        /// Default characters that are used for escaping
        /// </summary>
        public const char Escaper = '\\';

        /// <summary>
        /// Escapes specified delimiters in given string
        /// </summary>
        /// <param name="input">String that should be escaped</param>
        /// <param name="separators">Delimiters that should be escaped</param>
        /// <returns>String where specified escape characters are found and escaped</returns>
        public string Escape(string input, char[] separators)
        {
            NullCheck(input, "input");
            NullCheck(separators, "separators");

            var result = new StringBuilder(input.Length * 2);
            for (var i = 0; i < input.Length; i++)
            {
                var c = input[i];
                if (c == Escaper || IsSeparator(c, separators))
                {
                    result.Append(Escaper);
                }
                result.Append(c);
            }

            return result.ToString();
        }

        /// <summary>
        /// Recovers escaped string back to normal values
        /// </summary>
        /// <param name="input">String that should be un-escaped</param>
        /// <param name="separators">Delimiters that should be un-escaped</param>
        /// <returns>String where escaped delimiters are found and back to normal characters</returns>
        public string Unescape(string input, char[] separators)
        {
            NullCheck(input, "input");
            NullCheck(separators, "separators");

            var i = 0;
            var result = new StringBuilder(input.Length);
            while (i < input.Length - 1)
            {
                var c = input[i++];
                var next = input[i];

                if (c == Escaper && (next == Escaper || IsSeparator(next, separators)))
                {
                    result.Append(next);
                    i++;
                    continue;
                }

                result.Append(c);
            }

            if (i == input.Length - 1)
                result.Append(input[i]);

            return result.ToString();
        }

#if CODE_ANALYSIS
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
#endif
        public string JoinString(IEnumerable enumerable, char[] separators)
        {
            return JoinString(enumerable, 0, separators);
        }

#if CODE_ANALYSIS
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "level+1", Justification = "We already validate it in ValidateLevel function")]
#endif
        private string JoinString(IEnumerable enumerable, int level, char[] separators)
        {
            NullCheck(enumerable, "enumerable");
            NullCheck(separators, "separators");
            ValidateLevel(level, separators);

            var list = new List<string>();
            foreach (var item in enumerable)
            {
                var result = item as string;
                if (result == null)
                {
                    list.Add(JoinString(item as IEnumerable, level + 1, separators));
                }
                else
                {
                    list.Add(result);
                }
            }

            return Join(list, level, separators);
        }

#if CODE_ANALYSIS
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Design", "CA1062:Validate arguments of public methods", Justification = "<Pending>")]
#endif
        public IList SplitString(string input, char[] separators)
        {
            return SplitString(input, 0, separators);
        }

        private IList SplitString(string input, int level, char[] separators)
        {
            NullCheck(input, "input");
            NullCheck(separators, "separators");
            ValidateLevel(level, separators);

            input = input.Trim();
            if (string.IsNullOrEmpty(input))
            {
                return new ArrayList();
            }

            var escaped = false;
            var output = new StringBuilder();
            var result = new ArrayList();

            for (var i = 0; i < input.Length; i++)
            {
                var c = input[i];
                var needToAppend = escaped || c != separators[level];
                var isLast = i == input.Length - 1;

                if (needToAppend)
                {
                    output.Append(c);
                    escaped = !escaped && c == Escaper;
                }

                if (!needToAppend || isLast)
                {
                    result.Add(BuildSequenceObject(output, level, separators));
                    output = needToAppend ? null : new StringBuilder();
                }
            }

            if (output != null)
            {
                result.Add(BuildSequenceObject(output, level, separators));
            }

            return result;
        }

        private object BuildSequenceObject(StringBuilder sequence, int level, char[] separators)
        {
            var sequenceAsStr = sequence.ToString();
            return level == separators.Length - 1
                ? sequenceAsStr.Trim()
                : (object)SplitString(sequenceAsStr, level + 1, separators);
        }

        private static string Join(List<string> list, int level, char[] separators)
        {
            return string.Join(separators[level].ToString(), list);
        }

        private static bool IsSeparator(char c, char[] separators)
        {
            for (var i = 0; i < separators.Length; i++)
            {
                if (c == separators[i]) return true;
            }
            return false;
        }

        private static void ValidateLevel(int level, char[] separators)
        {
            if (level < 0 || level >= separators.Length)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.InvariantCulture,
                    "{0} == {1} is less than 0 or exceeds the length of {2} == {3}",
                    "level", level, "separators", separators.Length));
        }

        private static void NullCheck(object data, string name)
        {
            if (data == null)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "{0} cannot be null", name));
            }
        }
    }
}
