using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The Patrolling Entry child item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PatrollingEntryChildItem : IConfigurationChildItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingEntryChildItem"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="patrollingEntryChildItem">The patrolling entry child item.</param>
        /// <param name="parentWrapper">Parent wrapper</param>
        internal PatrollingEntryChildItem(ServerId serverId, ConfigurationItem patrollingEntryChildItem, ConfigurationApiItemWrapper parentWrapper) : base(serverId, patrollingEntryChildItem, parentWrapper)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingEntryChildItem"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PatrollingEntryChildItem(ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PatrollingEntryChildItem"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PatrollingEntryChildItem(FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>The order.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Order
        {
            get
            {
                // Values are stored as strings on the item and parsed on each read.
                string propertyValue = Wrapper.GetPropertyValue("Order");
                int outValue = 0;
                // A missing or unparsable value reads as 0, so 0 cannot be told apart from an
                // invalid value.
                if (Int32.TryParse(propertyValue, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Written with the invariant culture so the server always sees plain digits
                // regardless of the client locale.
                Wrapper.SetPropertyValue("Order", value.ToString(CultureInfo.InvariantCulture));
                // Marks the wrapper so the change is included when the item is saved; nothing is
                // sent here.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the preset id values.
        /// </summary>
        /// <value>The preset id values.</value>
        public Dictionary<string, string> PresetIdValues
        {
            get
            {
                // Allowed PresetId values as supplied by the server, for choosing a valid value to
                // assign.
                return Wrapper.GetEnumValues("PresetId");
            }
        }

        /// <summary>
        /// Gets or sets the preset id.
        /// </summary>
        /// <value>The preset id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PresetId
        {
            get
            {
                return Wrapper.GetPropertyValue("PresetId");
            }
            set
            {
                // The value is stored as given; no check against PresetIdValues is made here.
                Wrapper.SetPropertyValue("PresetId", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the wait time.
        /// </summary>
        /// <value>The wait time.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double WaitTime
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("WaitTime");
                double outValue = 0;
                // Parsed with the invariant culture to match how the setter writes it; for example
                // "2.5" reads as 2.5 on any locale, and an invalid value reads as 0.
                if (double.TryParse(propertyValue, NumberStyles.Any, CultureInfo.InvariantCulture, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Invariant culture keeps a dot as decimal separator, e.g. 2.5 is written "2.5",
                // not "2,5".
                Wrapper.SetPropertyValue("WaitTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
}
