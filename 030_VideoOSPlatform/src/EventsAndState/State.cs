using System;
using JetBrains.Annotations;

namespace VideoOS.Platform.EventsAndState
{
	/// <summary>
	/// A <see cref="State"/> represents a state that is or has been in effect within
	/// the surveillance environment.
	/// </summary>
	public abstract class State
	{
		/// <summary>
		/// Creates a new <see cref="State"/>.
		/// </summary>
		/// <param name="type">The type of the state.</param>
		/// <param name="source">
		/// Identifies the source of the state, e.g.
		/// the ID of the camera that generated it.
		/// </param>
		/// <param name="stateGroupId">
		/// If set, the ID of the state group that the state belongs to. This must
		/// be set for state group state events (see <see cref="StateGroupStateEvent.IsOn"/>),
		/// and only those events.
		/// </param>
		/// <param name="time">The time at which the state occurred/is in effect.</param>
		public State(Guid type, string source, [CanBeNull] Guid? stateGroupId, DateTime time)
		{
			Type = type;
			Source = source;
			StateGroupId = stateGroupId;
			Time = time;
		}

		/// <summary>
		/// The type of the state.
		/// </summary>
		public virtual Guid Type { get; }

		/// <summary>
		/// Identifies the source of the state, e.g. the ID of the camera that generated it.
		/// </summary>
		/// <seealso cref="EventDataSource"/>
		[NotNull]
		public virtual string Source { get; }

		/// <summary>
		/// The measured time when the <see cref="State"/> occurred.
		/// </summary>
		public virtual DateTime Time { get; }

		/// <summary>
		/// If not <see langword="null"/>, the ID of the state group that this state belongs to.
		/// </summary>
		public virtual Guid? StateGroupId { get; }

		/// <summary>
		/// Returns a <see langword="string"/> that represents the current <see langword="object"/>.
		/// </summary>
		/// <returns>A <see langword="string"/> that represents the current <see langword="object"/>.</returns>
		public override string ToString()
		{
			// Invariant formatting keeps the GUID and time text independent of the current
			// culture. The state group part appears only when StateGroupId has a value.
			return FormattableString.Invariant($"{base.ToString()}, Type: {Type}, Source: {Source}{(StateGroupId.HasValue ? FormattableString.Invariant($", StateGroup {StateGroupId}") : string.Empty)}, Time: {Time}");
		}
	}
}
