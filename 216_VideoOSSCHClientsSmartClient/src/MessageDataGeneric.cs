using System.Collections.Generic;
using System.Linq;

namespace VideoOS.SCH.Clients.SmartClient
{
    /// <summary>
    /// Message Data for a generic event.
    /// All messages containing <c>MessageDataItem</c>s are recieved as a generic data type,
    /// specifically <c>MessageDataItemString</c>s.
    /// </summary>
    /// <remarks>
    /// <para>
    /// See class <c>Message</c> for a list of defined messages that are recognized
    /// and sent by the Surveillance System.  Messages that are not included in that list
    /// are received as <c>MessageGeneric</c>, which uses this structure.
    /// </para>
    /// </remarks>
    /// <example>
    /// <para>
    /// Here is an example of an XML representation of a MessageDataGeneric:
    /// <code language="XML">
    /// &lt;MessageData xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"&gt;
    ///  &lt;Items&gt;
    ///    &lt;MessageDataItemString Key="SomeName" Value="SomeValue"/&gt;
    ///    &lt;MessageDataItemString Key="SomeTime" Value="07/03/2008 15:57:35"/&gt;
    ///  &lt;/Items&gt;
    /// &lt;/MessageData&gt;
    /// </code>
    /// </para>
    /// </example>
    /// <seealso cref="MessageDataItem" />
    /// <seealso cref="MessageDataItemString" />
    public class MessageDataGeneric : MessageData
    {
        /// <summary>
        /// List of <c>MessageDataItem</c>s in this <c>MesssageData</c>.
        /// All <c>MessageDataGeneric</c> list elements have type <c>MessageDataItemString</c>.
        /// </summary>
        public List<MessageDataItemString> Items { get; private set; }

        /// <summary>
        /// Only the generic message path builds this data, using the type name the caller supplies,
        /// so the item list starts empty and gets filled as items arrive.
        /// </summary>
        internal MessageDataGeneric(string messageTypeName) :
            base(messageTypeName)
        {
            // The list is created here and never replaced, since the setter is private, so callers
            // can rely on Items never being null.
            Items = new List<MessageDataItemString>();
        }

        /// <summary>
        /// Access to list of <c>MessageDataItem</c>s in base class.
        /// All these items have type <c>MessageDataItemString</c>.
        /// </summary>
        public override IEnumerable<MessageDataItem> BaseItems
        {
            get
            {
                // Cast wraps the live list lazily, so items added after this call are still seen
                // when the result is enumerated.
                return Items.Cast<MessageDataItem>();
            }
        }
    }
}
