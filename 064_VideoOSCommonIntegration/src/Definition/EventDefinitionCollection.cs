using System;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// A collection of event definitions.
    /// </summary>
    public class EventDefinitionCollection : KeyedCollection<Guid, EventDefinition>
    {
        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDefinitionCollection"/> class.
        /// </summary>
        public EventDefinitionCollection()
        {
        }

        #endregion

        #region Overriden public methods

        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override Guid GetKeyForItem(EventDefinition item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Keyed by reference id, so adding two events with the same reference id throws
            // ArgumentException.
            return item.ReferenceId;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Finds the event definition containing the specified event HWID.
        /// </summary>
        /// <param name="eventHwid">The event HWID.</param>
        /// <returns>The event definition if found; otherwise, <see langword="null"/>.</returns>
        public EventDefinition Find(EventHwid eventHwid)
        {
            if (eventHwid == null)
            {
                throw new ArgumentNullException("eventHwid");
            }
            // Linear scan comparing hwid text ordinally and case-sensitively; the first match in
            // insertion order wins if several events share an hwid.
            string hwidText = eventHwid.Text;
            foreach (EventDefinition eventDefinition in Items)
            {
                if (eventDefinition.Base.capabilities != null && eventDefinition.Hwid.Text == hwidText)
                {
                    return eventDefinition;
                }
            }
            return null;
        }

        #endregion
    }
}
