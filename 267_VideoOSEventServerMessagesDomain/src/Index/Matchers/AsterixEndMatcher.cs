/*
 * Matches a message id against trailing-wildcard keys by trying every prefix of the id followed by
 * *, shortest first.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Messages.Domain.Index.Matchers
{
    internal sealed class AsterixEndMatcher : IMatcher
    {
        private readonly IMatcher _strictMatcher;

        public AsterixEndMatcher(IMatcher strictMatcher)
        {
            _strictMatcher = strictMatcher;
        }

        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            string raw = string.Empty;
            for (int i = 0; i < messageId.Length; i++)
            {
                raw += messageId[i];
                string matchCandidate = raw + "*";
                // For "Ab" the candidates are "A*" then "Ab*", so a key X* also matches the id X
                // itself. An empty id tries nothing and returns false.
                if (_strictMatcher.Match(matchCandidate, messageIdIndex))
                    return true;
            }

            return false;
        }
    }
}
