using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.Platform;
using VideoOS.Platform.Transact;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Transaction source configuration held in DRARIVEL. 
    /// </summary>
    public class TransactDefinitionItem : VideoOS.Platform.Item
    {
        // internal fields
        private const string EncodingKey = "Encoding";
        private const string StartPatternKey = "StartPattern";
        private const string StopPatternKey = "StopPattern";
        private const string MatchTypeKey = "MatchType";
        private const string FilterCountKey = "FilterCount";
        private const string FilterPrefixKey = "Filter";
        private const string EventRuleCountKey = "EventRuleCount";
        private const string EventRulePrefixKey = "EventRule";
        private const string OmitRemainingControlCharactersKey = "OmitRemainingControlCharacters";

        #region Constructors
        /// <summary>
        /// Constructor creating blank config 
        /// </summary>
        /// <param name="serverId">id of the server the configuration should be stored on</param>
        /// <param name="id">Unique identification</param>
        /// <param name="name">Name of configuration</param>
        public TransactDefinitionItem(ServerId serverId, Guid id, string name) :
        base(serverId, Guid.Empty, id, name, FolderType.No, TransactKind.TransactDefinition)
        { }

        /// <summary>
        /// Copy configuration for a given configuration
        /// </summary>
        /// <param name="fqid">The unique identification of the TransactDefinition root item.</param>
        /// <param name="name">Name of configuration</param>
        public TransactDefinitionItem(FQID fqid, string name)
        : base(fqid, name)
        { }

        /// <summary>
        /// Copy configuration for a given configuration
        /// </summary>
        /// <param name="item">Item from which the configuration will be copied.</param>
        public TransactDefinitionItem(Item item)
            : base(ValidatedItem(item).FQID.ServerId.Clone(), Guid.Empty, ValidatedItem(item).FQID.ObjectId, ValidatedItem(item).Name, FolderType.No, TransactKind.TransactDefinition)
        {
            // Properties are copied one by one into this item's own dictionary, so changes to the
            // copy do not reach the source item.
            foreach (KeyValuePair<string, string> prop in item.Properties)
            {
                Properties.Add(prop.Key, prop.Value);
            }
        }

        /// <summary>
        /// Creates a deep copy of this configuration
        /// </summary>
        /// <returns></returns>
        public TransactDefinitionItem Clone()
        {
            return new TransactDefinitionItem(this);
        }
        #endregion

        #region Constructor Utility Methods
        /// <summary>
        /// Used in the base-constructor call, so a null item or FQID throws a clear argument
        /// exception before any member is dereferenced.
        /// </summary>
        private static Item ValidatedItem(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.FQID == null)
            {
                throw new ArgumentException("ValidatedItem. item.FQID cannot be null.");
            }

            if (item.FQID.ServerId == null)
            {
                throw new ArgumentException("ValidatedItem. item.FQID.ServerId cannot be null.");
            }

            return item;
        }
        #endregion

        #region Properties on the object
        /// <summary>
        /// Which encoding to use when parsing the text stream (default is <see cref="Encoding.ASCII"/>)
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                string value;
                int codePage;

                // A missing or non-numeric code page falls back to ASCII, as does an unknown or
                // unsupported one below.
                if (!Properties.TryGetValue(EncodingKey, out value) || !int.TryParse(value, out codePage))
                {
                    return Encoding.ASCII;
                }

                try
                {
                    return Encoding.GetEncoding(codePage) ?? Encoding.ASCII;
                }
                catch (NotSupportedException)
                {
                    return Encoding.ASCII;
                }
                catch (ArgumentException)
                {
                    return Encoding.ASCII;
                }
            }

            set
            {
                if (value != null)
                {
                    // Stored as the code page number in invariant culture; a null value leaves the
                    // stored encoding unchanged.
                    Properties[EncodingKey] = value.CodePage.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Pattern for matching transaction start triggers
        /// </summary>
        public string StartPattern
        {
            get
            {
                string value = null;
                // Returns null when no start pattern has been stored.
                Properties.TryGetValue(StartPatternKey, out value);
                return value;
            }

            set
            {
                Properties[StartPatternKey] = value;
            }
        }

        /// <summary>
        /// Pattern for matching transaction stop triggers
        /// </summary>
        public string StopPattern
        {
            get
            {
                string value = null;
                Properties.TryGetValue(StopPatternKey, out value);
                return value;
            }

            set
            {
                Properties[StopPatternKey] = value;
            }
        }

        /// <summary>
        /// Whether to omit the remaining control characters in a line 
        /// after a virtual newline control character substitution has occurred.
        /// </summary>
        public bool OmitRemainingControlCharacters
        {
            get
            {
                // Defaults to true when the value is missing or does not parse as a boolean.
                var value = true;
                var result = string.Empty;
                bool parseResult;

                if (Properties.TryGetValue(OmitRemainingControlCharactersKey, out result)
                    && bool.TryParse(result, out parseResult))
                {
                    value = parseResult;
                }

                return value;
            }

            set
            {
                Properties[OmitRemainingControlCharactersKey] = value.ToString();
            }
        }

        /// <summary>
        /// Whether the <see cref="StartPattern"/> and <see cref="StopPattern"/> should be matched directly or as wildcards or regular expressions.
        /// </summary>
        public MatchType MatchType
        {
            get
            {
                string value;
                MatchType result;
                // A missing or unparseable value falls back to exact matching.
                if (!Properties.TryGetValue(MatchTypeKey, out value) || !Enum.TryParse(value, out result))
                {
                    return Configuration.MatchType.ExactMatch;
                }

                return result;
            }

            set
            {
                Properties[MatchTypeKey] = value.ToString();
            }
        }

        /// <summary>
        /// A list of <see cref="TransactFilter"/> used only by a line filter connector.
        /// </summary>
        public IEnumerable<TransactFilter> Filters
        {
            get
            {
                return GetPropertyItems(
                    FilterCountKey,
                    FilterPrefixKey,
                    s => new TransactFilter(s));
            }

            set
            {
                SetPropertyItems(value, FilterCountKey, FilterPrefixKey, filter => filter.ToString());
            }
        }

        /// <summary>
        /// A list of <see cref="EventRule"/> used to generate event messages based on the content of a transaction.
        /// </summary>
        public IEnumerable<EventRule> EventRules
        {
            get
            {
                return GetPropertyItems(
                    EventRuleCountKey,
                    EventRulePrefixKey,
                    s => new EventRule(s));
            }

            set
            {
                SetPropertyItems(value, EventRuleCountKey, EventRulePrefixKey, s => s.Serialize());
            }
        }
        #endregion

        #region Serialization utility methods
        /// <summary>
        /// Lists are stored as a count key plus keys prefix0 to prefixN-1. Reading stops at the
        /// first missing or unreadable entry and returns whatever came before it.
        /// </summary>
        private List<T> GetPropertyItems<T>(
            string countKey,
            string prefixKey,
            Func<string, T> deserialize)
        {
            var result = new List<T>();
            string serialized;
            int count;
            if (!Properties.TryGetValue(countKey, out serialized) || !int.TryParse(serialized, out count))
            {
                return result;
            }

            // A negative count simply yields an empty list.
            for (int i = 0; i < count; i++)
            {
                string itemKey = prefixKey + i.ToString(NumberFormatInfo.InvariantInfo);
                if (!Properties.TryGetValue(itemKey, out serialized))
                {
                    // if we lack a property with a given key, everything after it is broken too
                    return result;
                }

                try
                {
                    result.Add(deserialize(serialized));
                }
                catch (ArgumentException)
                {
                    // if deserialization fails, everything after it is broken too
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Entries are rewritten from index 0 and the count is set to the new length. Older entries
        /// beyond that count stay in Properties but are never read, because reading stops at the
        /// count.
        /// </summary>
        private void SetPropertyItems<T>(
            IEnumerable<T> items,
            string countKey,
            string prefixKey,
            Func<T, string> serialize)
        {
            int count = 0;

            if (items != null)
            {
                // set filter pattern for each property
                foreach (T item in items)
                {
                    string itemKey = prefixKey + count.ToString(NumberFormatInfo.InvariantInfo);
                    Properties[itemKey] = serialize(item);
                    count++;
                }
            }

            // The count is written even when items is null, so a null list is stored as zero
            // items.
            Properties[countKey] = count.ToString(NumberFormatInfo.InvariantInfo);
        }
        #endregion

        #region Copy functionality
        /// <summary>
        /// Copies relevant values from a <see cref="Item"/> with the same kind to this configuration object.
        /// </summary>
        public void CopyConfiguration(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Properties are cleared before copying so that keys missing from the source, such as
            // stale list entries, do not survive.
            Name = item.Name;

            // remove all old properties
            Properties.Clear();

            // copy all relevant properties
            foreach (KeyValuePair<string, string> prop in item.Properties)
            {
                Properties.Add(prop.Key, prop.Value);
            }
        }
        #endregion
    }
}
