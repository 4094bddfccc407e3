extern alias Integration;
using System.Collections;
using Event = Integration::VideoOS.Common.Integration.Definition.Event;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// A basic wrapper around the static <see cref="VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes" /> class.
    /// This is used to enable unit testing since we cannot mock static classes otherwise.
    /// </summary>
    public class BuiltInEventTypesWrapper : IBuiltInEventTypesProvider
    {
        /// <summary>
        /// <para>
        /// Provides a list of recorder built-in events.
        /// A built-in event is provided by the Recording Server.
        /// The built-in event id can be used in for example
        /// <see
        ///     cref="M:VideoOS.Platform.MessageCommunication.RegisterCommunicationFilter(VideoOS.Platform.Messaging.MessageReceiver,VideoOS.Platform.Messaging.CommunicationFilter)" />
        /// </para>
        /// </summary>
        public IEnumerable RecorderEventIds()
        {
            // Returns the static list unchanged; tests replace this class through
            // IBuiltInEventTypesProvider instead of depending on the static type.
            return Event.BuiltInEventTypes.RecorderEventIds();
        }

        /// <summary>
        /// <para>
        /// Provides a list of web service built-in events.
        /// A built-in event is provided by the Data Collector server.
        /// The built-in event id can be used in for example
        /// <see
        ///     cref="M:VideoOS.Platform.MessageCommunication.RegisterCommunicationFilter(VideoOS.Platform.Messaging.MessageReceiver,VideoOS.Platform.Messaging.CommunicationFilter)" />
        /// </para>
        /// </summary>
        public IEnumerable WebServiceEventIds()
        {
            // Same pass-through for web service events, with no caching, so each call goes to the
            // static provider.
            return Event.BuiltInEventTypes.WebServiceEventIds();
        }
    }
}
