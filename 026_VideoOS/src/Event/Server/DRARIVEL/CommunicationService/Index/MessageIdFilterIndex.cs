/*
 * Answers whether any registered filter wants a given message id. Filters are stored by Id, and
 * the first generator that accepts a filter turns it into counted keys in _messageIdIndex. IsMatch
 * asks the matchers in order and returns on the first hit. No locking is done in this class.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Platform.Messaging;
    using VideoOS.Platform.Messaging.Internal;

    class MessageIdFilterIndex : VideoOS.Event.Server.DRARIVEL.CommunicationService.IFilterIndex
    {
        private readonly IDictionary<System.Guid, CommunicationFilter> _filters = new Dictionary<System.Guid, CommunicationFilter>();
        private readonly IDictionary<string, int> _messageIdIndex = new Dictionary<string, int>();
        private readonly IMatcher[] _matchers;
        private readonly IIndexGenerator[] _generators;

        public MessageIdFilterIndex(IIndexGenerator[] generators, IMatcher[] matchers)
        {
            _generators = generators;
            _matchers = matchers;
        }

        public bool IsMatch(ExternalMessage message)
        {
            foreach (var matcher in _matchers)
            {
                if (matcher.Match(message.MessageId, _messageIdIndex))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryAddFilter(CommunicationFilter filter)
        {
            if (_filters.ContainsKey(filter.Id))
            {
                return false;
            }
            // Filters with an endpoint, an event header type, an empty id, or both StartWith and
            // EndsWith set are accepted by no generator, so they are refused without being stored.
            var generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
            {
                return false;
            }
            _filters[filter.Id] = filter;
            generator.AddToIndex(filter, _messageIdIndex);
            return true;
        }

        public bool TryRemoveFilter(System.Guid id)
        {
            CommunicationFilter filter;
            if (!_filters.TryGetValue(id, out filter))
            {
                return false;
            }
            _filters.Remove(id);
            // The same filter reaches the same generator as when it was added, so the keys it
            // added are the ones decremented.
            var generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
            {
                return false;
            }
            generator.RemoveFromIndex(filter, _messageIdIndex);
            return true;
        }
    }
}
