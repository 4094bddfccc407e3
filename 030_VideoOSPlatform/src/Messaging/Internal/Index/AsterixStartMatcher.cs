/*
 * Matches suffix filters. It grows a suffix from the end of the id and looks up "*" plus that
 * suffix, so "BigAlarm" tries "*m", "*rm" and so on until "*Alarm" hits. An empty id never
 * matches.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class AsterixStartMatcher : IMatcher
    {
        private readonly IMatcher _strictMatcher;
        
        public AsterixStartMatcher(IMatcher strictMatcher)
        {
            _strictMatcher = strictMatcher;
        }

        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            string matchId = string.Empty;
            for (int i = messageId.Length - 1; i > -1; i --)
            {
                matchId = messageId[i] + matchId;
                if (_strictMatcher.Match(@"*" + matchId, messageIdIndex))
                    return true;
            }

            return false;
        }
    }
}
