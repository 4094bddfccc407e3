/*
 * Indexes filters by message id and answers whether any registered filter could match a message.
 * Adding a filter uses the first generator that accepts it to raise counts in a shared key
 * dictionary. Matching asks each matcher in turn to look those keys up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class MessageIdFilterIndex : IFilterIndex
    {
        private readonly IMatcher[] _matchers;
        private readonly IIndexGenerator[] _generators;
        private readonly IDictionary<Guid, CommunicationFilter> _filters = new Dictionary<Guid, CommunicationFilter>();
        private readonly IDictionary<string, int> _messageIdIndex = new Dictionary<string, int>();

        public MessageIdFilterIndex(IIndexGenerator[] generators, IMatcher[] matchers)
        {
            _generators = generators;
            _matchers = matchers;
        }

        public bool IsMatch(ExternalMessage message)
        {
            foreach (var matcher in _matchers)
            {
                // Stops at the first matcher that succeeds; with no matchers, nothing matches.
                if (matcher.Match(message.MessageId, _messageIdIndex))
                    return true;
            }

            return false;
        }
        

        public bool TryAddFilter(CommunicationFilter filter)
        {
            if (_filters.ContainsKey(filter.Id))
                return false;

            // The order of the generators array decides which generator owns a filter that more
            // than one would accept; a filter that no generator accepts is not stored.
            IIndexGenerator generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
                return false;

            _filters[filter.Id] = filter;
            generator.AddToIndex(filter, _messageIdIndex);
            return true;
        }

        public bool TryRemoveFilter(Guid id)
        {
            CommunicationFilter filter;
            if (!_filters.TryGetValue(id, out filter))
                return false;
            _filters.Remove(id);
            
            // The generator is found again from the filter's own fields, so removal lowers the
            // counts added for it; the filter has already left the map even if no generator
            // accepts it now.
            IIndexGenerator generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
                return false;

            generator.RemoveFromIndex(filter, _messageIdIndex);
            return true;
        }
    }
}
