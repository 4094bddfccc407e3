using System;
using System.Text.RegularExpressions;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Helper class for converting transaction delimiter wildcard values and text-like regular expressions to
    /// proper regular expressions and apply them to a supplied string.
    /// </summary>
    public class TransactionDelimiter
    {
        private readonly Regex _startRegex;
        private readonly Regex _stopRegex;

        /// <summary>
        /// Constructs a new transaction delimiter
        /// </summary>
        /// <param name="matchType">Which format the input patterns are in</param>
        /// <param name="startPattern">Incoming pattern for the start of a transaction</param>
        /// <param name="stopPattern">Incoming pattern for the stop of a transaction.</param>
        /// <exception cref="ArgumentNullException">Thrown if startPattern is null</exception>
        /// <exception cref="ArgumentException">Thrown if startPattern is empty</exception>
        public TransactionDelimiter(MatchType matchType, string startPattern, string stopPattern)
        {
            if (startPattern == null)
            {
                throw new ArgumentNullException("startPattern");
            }

            // An empty start pattern would become a regex matching every line, so it is rejected
            // here.
            if (startPattern == string.Empty)
            {
                throw new ArgumentException("cannot be empty", "startPattern");
            }

            _startRegex = RegularExpressionHelper.PatternToRegularExpression(matchType, startPattern);

            // The stop pattern is optional; without one, no line is ever treated as a transaction
            // stop.
            if (!string.IsNullOrEmpty(stopPattern))
            {
                _stopRegex = RegularExpressionHelper.PatternToRegularExpression(matchType, stopPattern);
            }
        }

        /// <summary>
        /// Determines if a <see cref="string"/> is marked to begin a transaction according to the supplied
        /// start pattern.
        /// </summary>
        /// <param name="line">The string to check.</param>
        public bool LineIsTransactionStart(string line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            return _startRegex.IsMatch(line);
        }

        /// <summary>
        /// Determines if a <see cref="string"/> is marked to end a transaction according to the supplied
        /// stop pattern.
        /// </summary>
        /// <param name="line">The string to check.</param>
        public bool LineIsTransactionStop(string line)
        {
            if (line == null)
            {
                throw new ArgumentNullException("line");
            }

            // With no stop pattern, a line is never a stop.
            if (_stopRegex == null)
            {
                return false;
            }

            return _stopRegex.IsMatch(line);
        }
    }
}
