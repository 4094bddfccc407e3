using System;
using JetBrains.Annotations;
using VideoOS.Platform.JsonHandling;

namespace VideoOS.Platform.EventsAndState
{
	/// <summary>
	/// An <see cref="Event"/> represents something that has happened
	/// somewhere in the surveillance environment. When subscribing
	/// to events (see <see cref="IEventsAndStateSession.Subscribe(EventsAndStateSubscriber)"/>), you'll
	/// get notified about events as they happen.
	/// </summary>
	public abstract class Event : State
	{
		/// <summary>
		/// Stays null when the event has no JSON data, so JsonData returns null without allocating
		/// anything.
		/// </summary>
		private readonly Lazy<JsonObject> _jsonData;

		/// <summary>
		/// Creates a new <see cref="Event"/>.
		/// </summary>
		/// <param name="id">The ID of the event.</param>
		/// <param name="type">The type of the event.</param>
		/// <param name="source">
		/// Identifies the source of the event, e.g.
		/// the ID of the camera that generated it.
		/// </param>
		/// <param name="stateGroupId">
		/// If set, the ID of the state group that the event belongs to. This must
		/// be set for state group state events (see <see cref="StateGroupStateEvent.IsOn"/>),
		/// and only those events.
		/// </param>
		/// <param name="time">The measured time at which the event occurred.</param>
		/// <param name="jsonDataString">
		/// The event data as a JSON string.
		/// This is <see langword="null"/> if there's no data. This is also
		/// <see langword="null"/> if the state has been received from behind
		/// the REST API.
		/// </param>
		public Event(Guid id, Guid type, string source, Guid? stateGroupId, DateTime time, [CanBeNull] string jsonDataString) : base(type, source, stateGroupId, time)
		{ 
			Id = id;
			// A null string leaves _jsonData unset; this is how a missing payload is told apart
			// from an empty one.
			if (jsonDataString != null)
			{
				// Parsing is deferred until JsonData is first read. A malformed string therefore
				// throws only on that first access, not in the constructor. Lazy's default mode is
				// thread-safe, so the string is parsed at most once.
				_jsonData = new Lazy<JsonObject>(() => new JsonObject(jsonDataString));
			}
		}

        /// <summary>
        /// The ID of the event.
        /// </summary>
        /// <value>The event ID.</value>
        /// <remarks>
        /// Events are usually received from behind the REST API and are therefore 
        /// by default generic  events (see <see cref="GenericEvent"/>). For such
        /// events, <see cref="Id"/> is <see cref="BuiltIn.EventIDs.Generic"/>.
        /// Specific event subclasses may receive values here. In this case,
        /// some documentation is typically provided for that event subclass.
        /// </remarks>
        public virtual Guid Id { get; }

		/// <summary>
		/// The event data. This is <see langword="null"/> if there is no data.
		/// </summary>
		/// <remarks>
		/// The JSON data is the preferred way to access the event data. It works for
		/// all possible deployments. 
		/// <para>
		/// The data is typically defined by the Calbevia
		/// product providing the event - read its documentation for details.
		/// </para>
		/// <para>
		/// <see cref="JsonData"/> is lazy evaluated, meaning that the JSON code underlying
		/// the data is parsed the first time the JSON data is accessed.
		/// </para>
		/// </remarks>
		[CanBeNull]
		public virtual JsonObject JsonData => _jsonData?.Value;

        /// <summary>
        /// Attempts to return a strongly typed data object based on the JSON data. 
        /// </summary>
        /// <typeparam name="T">The type of the strongly typed data. </typeparam>
        /// <returns>The data, as type <typeparamref name="T"/>, or <see langword="null"/> if there
        /// is no data or the data cannot be deserialized as <typeparamref name="T"/>.</returns>
        /// <remarks>
        /// Each Calbevia product provides their own strongly typed data deserialization 
        /// helper. 
        /// </remarks>
        public abstract T GetData<T>();

        /// <summary>
        /// Returns a <see langword="string"/> that represents the current <see langword="object"/>.
        /// </summary>
        /// <returns>A <see langword="string"/> that represents the current <see langword="object"/>.</returns>
        public override string ToString()
		{
			// Reading JsonData here forces the lazy parse, so calling ToString on an event with
			// bad JSON can throw.
			return FormattableString.Invariant($"{base.ToString()}, ID: {Id}{(JsonData != null ? ", JsonData: " + JsonData.ToJson() : string.Empty)}");
		}
	}
}
