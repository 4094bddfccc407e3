/*
 * Matches a message id against leading-wildcard keys by trying every suffix of the id preceded by
 * *, shortest first.
 */
using System.Collections.Generic;

namespace VideoOS.EventServer.Messages.Domain.Index.Matchers
{
    internal sealed class AsterixStartMatcher : IMatcher
    {
        private readonly IMatcher _strictMatcher;

        public AsterixStartMatcher(IMatcher strictMatcher)
        {
            _strictMatcher = strictMatcher;
        }

        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            string raw = string.Empty;
            for (int i = messageId.Length - 1; i > -1; i--)
            {
                raw = messageId[i] + raw;
                string matchCandidate = "*" + raw;
                // For "Ab" the candidates are "*b" then "*Ab", so a key *X also matches the id X.
                // An empty id never enters the loop and gives false.
                if (_strictMatcher.Match(matchCandidate, messageIdIndex))
                    return true;
            }

            return false;
        }
    }
}
