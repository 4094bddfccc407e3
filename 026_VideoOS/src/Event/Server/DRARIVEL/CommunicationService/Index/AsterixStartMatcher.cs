/*
 * Matches a message id against leading-asterisk keys by testing each of its suffixes in turn.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;

    class AsterixStartMatcher : IMatcher
    {
        private readonly IMatcher _strictMatcher;

        public AsterixStartMatcher(IMatcher strictMatcher)
        {
            _strictMatcher = strictMatcher;
        }

        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            var pattern = string.Empty;

            // Builds suffixes from the end. For A.B it asks for *B, then *.B, then *A.B, and stops
            // at the first key with a positive count. An empty id tests nothing and returns false.
            for (int i = messageId.Length - 1; i > -1; i--)
            {
                pattern = messageId[i] + pattern;
                if (_strictMatcher.Match("*" + pattern,
                         messageIdIndex))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
