/*
 * Builds and keeps an index that answers whether any registered message-id filter could want an
 * external message. Filters are stored by Id. The first generator whose IsAppropriate accepts a
 * filter writes that filter's keys into one shared count map, and the matchers later look keys up
 * in that same map. A filter that no generator accepts is refused rather than indexed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.EventServer.Messages.Domain.Index.Generators;
using VideoOS.EventServer.Messages.Domain.Index.Matchers;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain.Index
{
    public sealed class FilterIndexFactory
    {
        public static IFilterIndex Create()
        {
            var strictMatcher = new StrictMatcher();
            // Order matters, since FirstOrDefault takes the first generator that accepts. The two
            // asterisk generators each need exactly one wildcard flag, and opposite ones, so they
            // never both accept the same filter.
            return new MessageIdFilterIndex(new IIndexGenerator[]
                {
                    new StrictMessageIndexGenerator(),
                    new AsterixMessageIndexGenerator(false),
                    new AsterixMessageIndexGenerator(true)
                }, new IMatcher[]
                {
                    strictMatcher,
                    new AsterixEndMatcher(strictMatcher),
                    new AsterixStartMatcher(strictMatcher)
                }
            );
        }
    }

    internal sealed class MessageIdFilterIndex : IFilterIndex
    {
        private readonly IMatcher[] _matchers;
        private readonly IIndexGenerator[] _generators;
        private readonly Dictionary<Guid, CommunicationFilter> _filters = new Dictionary<Guid, CommunicationFilter>();
        private readonly Dictionary<string, int> _messageIdIndex = new Dictionary<string, int>();

        public MessageIdFilterIndex(IIndexGenerator[] generators, IMatcher[] matchers)
        {
            _generators = generators;
            _matchers = matchers;
        }

        public bool IsMatch(ExternalMessage message)
        {
            // Stops at the first matcher that finds a key with a positive count; an empty matcher
            // list gives false.
            foreach (var matcher in _matchers)
            {
                if (matcher.Match(message.MessageId, _messageIdIndex))
                    return true;
            }

            return false;
        }

        public bool TryAddFilter(CommunicationFilter filter)
        {
            // A repeated Id is refused so its keys are not counted twice.
            if (_filters.ContainsKey(filter.Id))
                return false;

            var generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
                return false;

            _filters[filter.Id] = filter;
            generator.AddToIndex(filter, _messageIdIndex);
            return true;
        }

        public bool TryRemoveFilter(Guid id)
        {
            if (!_filters.TryGetValue(id, out var filter))
                return false;

            _filters.Remove(id);
            // The generator is chosen again from the stored filter, so it is the one used when
            // adding only if the filter's fields have not changed since then.
            var generator = _generators.FirstOrDefault(g => g.IsAppropriate(filter));
            if (generator == null)
                return false;

            generator.RemoveFromIndex(filter, _messageIdIndex);
            return true;
        }
    }
}
