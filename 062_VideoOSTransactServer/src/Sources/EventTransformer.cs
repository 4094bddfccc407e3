/*
 * Gathers the text of one line from the upstream stage. When the line ends, it tests the whole
 * line against every event rule's compiled regular expression and posts one analytics event per
 * matching rule. Each event carries the source item, its resolved cameras and a shortened copy of
 * the line. The buffered text and the line end are then forwarded unchanged to the next stage, and
 * the buffer is emptied. Rule replacement and matching hold the same lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Sources
{
    /// <summary>
    /// Transform string fragments to events.
    /// </summary>
    class EventTransformer : FragmentSourceBase, IFragmentSink
    {
        /// <summary>
        /// Shared already-finished task returned by TransformFragment, which does all its work
        /// synchronously.
        /// </summary>
        private static readonly Task CompletedTask = Task.FromResult(true);

        /// <summary>
        /// 2^14 = 16384 characters; once the buffer grows past this, only its newest 16384
        /// characters are kept.
        /// </summary>
        private static readonly int MaxFragmentSize = (int)Math.Pow(2, 14);
        private readonly ILog _log;

        public EventTransformer(TransactSourceItem sourceItem, IEnumerable<EventRule> rules, ILog log)
        {
            _log = log;
            this.UpdateSourceItemAndRelatedCameras(sourceItem);
            this.UpdateEventRules(rules);
        }

        /// <summary>
        /// Builds a fresh camera list on each call and assigns it whole. A reference that the
        /// platform configuration cannot resolve, or that resolves without an FQID, is logged and
        /// left out, so the list can be shorter than the source item's own list.
        /// </summary>
        private void UpdateSourceItemAndRelatedCameras(TransactSourceItem sourceItem)
        {
            _sourceItem = sourceItem;
            _relatedCameras = new ReferenceList();
            foreach (var reference in _sourceItem.RelatedCameras)
            {
                var item = Platform.Configuration.Instance.GetItem(reference, Kind.Camera);

                if (item != null)
                {
                    if (item.FQID != null)
                    {
                        _relatedCameras.Add(new Reference { FQID = item.FQID });
                    }
                    else
                    {
                        _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Item FQID was null for camera {0}", reference));
                    }
                }
                else
                {
                    _log.Error(this, String.Format(CultureInfo.InvariantCulture, "Item was null for camera {0}", reference));
                }
            }
        }

        public void UpdateSourceItem(TransactSourceItem sourceItem)
        {
            this.UpdateSourceItemAndRelatedCameras(sourceItem);
        }

        public void UpdateEventRules(IEnumerable<EventRule> rules)
        {
            lock (_ruleLock)
            {
                // The new dictionary is both assigned and filled inside the lock, so a line being
                // matched never sees a mix of old and new rules.
                _rules = new Dictionary<EventRule, System.Text.RegularExpressions.Regex>();
                foreach (var rule in rules)
                {
                    // Precompile regex for speed.
                    _rules.Add(rule, RegularExpressionHelper.PatternToRegularExpression(rule.PatternType, rule.Pattern));
                }
            }
        }

        /// <param name="timestampUtc">The timestamp of the moment that first non-empty character appeared.</param>
        public Task TransformFragment(StringBuilder fragment, DateTime timestampUtc)
        {
            _buffer.Append(fragment);
            // Example: a 16380-character buffer plus a 10-character fragment gives 16390, so the
            // first 6 characters are removed.
            if (_buffer.Length > MaxFragmentSize)
            {
                _buffer.Remove(0, _buffer.Length - MaxFragmentSize);
            }
            return CompletedTask;
        }

        /// <param name="timestampUtc">The timestamp of the moment that final character for this line appeared.</param>
        public async Task TerminateLine(DateTime timestampUtc)
        {
            var line = _buffer.ToString();
            lock (_ruleLock)
            {
                foreach (var kvp in _rules)
                {
                    this.ApplyEventRule(kvp.Key, kvp.Value, line, timestampUtc);
                }
            }

            // The next stage receives this same builder object, so it is cleared only after both
            // awaited calls have finished.
            await this.SendFragment(_buffer, timestampUtc);
            await this.SendTerminateLine(timestampUtc);
            _buffer.Clear();
        }

        private void ApplyEventRule(EventRule rule, System.Text.RegularExpressions.Regex regex, String line, DateTime timestampUtc)
        {
            if (regex.IsMatch(line))
            {
                // send event
                SendEvent(this.CreateEvent(rule, line, timestampUtc));
            }
        }

        private AnalyticsEvent CreateEvent(EventRule rule, String line, DateTime timestampUtc)
        {
            // Each event gets a new random ID; the rule's name and ID become the message and
            // message ID, and the timestamp is when the line's last character appeared.
            var eventHeader = new EventHeader
            {
                ID = Guid.NewGuid(),
                Message = rule.Name,
                MessageId = rule.Id,
                Timestamp = timestampUtc,
                Type = "Transaction event",
                Source =
                    new EventSource
                    {
                        FQID = _sourceItem.FQID,
                        Name = _sourceItem.Name
                    }
            };


            // Control characters such as carriage return and line feed are dropped before the
            // length check, so the 100-character limit counts only kept characters; "A\r\nB"
            // becomes "AB".
            if (line.Any(char.IsControl))
            {
                line = new string(line.Where(c => !char.IsControl(c)).ToArray());
            }

            // Example: a 150-character line becomes its first 97 characters plus "...", exactly
            // 100 characters.
            if (line.Length > 100)
            {
                line = line.Substring(0, 97) + "...";
            }

            var additionalData = new AnalyticsObjectList
            {
                new AnalyticsObject
                {
                    Type = "Transaction line",
                    Value = line
                }
            };

            var analyticsEvent = new AnalyticsEvent { EventHeader = eventHeader, ReferenceList = _relatedCameras, ObjectList = additionalData };

            return analyticsEvent;
        }

        private static void SendEvent(AnalyticsEvent analyticsEvent)
        {
            // The event reaches the platform as a "Server.NewEventCommand" message posted through
            // the environment manager.
            EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventCommand", analyticsEvent));
        }

        private TransactSourceItem _sourceItem;

        private ReferenceList _relatedCameras;

        private IDictionary<EventRule, System.Text.RegularExpressions.Regex> _rules;

        /// <summary>
        /// Buffers characters since most recent terminated line.
        /// </summary>
        private readonly StringBuilder _buffer = new StringBuilder();
        private readonly Object _ruleLock = new Object();
    }
}
