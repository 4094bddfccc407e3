/*
 * Checks whether any prefix of a message id, with an asterisk appended, is accepted by the wrapped
 * matcher, trying the shortest prefix first.
 */
using System.Collections.Generic;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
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
            var matchstring = string.Empty;
            for (var i = 0; i < messageId.Length; i++)
            {
                matchstring += messageId[i];
                // For id "AB" this tries "A*" then "AB*" and stops at the first hit; an empty id
                // tries nothing and returns false.
                if (_strictMatcher.Match(matchstring+"*", messageIdIndex))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
