/*
 * Matches messages against prefix filters. For each growing prefix of the id it asks the strict
 * matcher for that prefix plus "*", so "AlarmX" finds a filter stored as "Alarm*". An empty id
 * never matches.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class AsterixEndMatcher : IMatcher
    {
        private readonly IMatcher _strictMatcher;

        public AsterixEndMatcher(IMatcher strictMatcher)
        {
            _strictMatcher = strictMatcher;
        }

        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            string matchId = string.Empty;
            for (int i = 0; i < messageId.Length; i ++)
            {
                matchId += messageId[i];
                if (_strictMatcher.Match(matchId + @"*", messageIdIndex))
                    return true;
            }

            return false;
        }
    }
}
