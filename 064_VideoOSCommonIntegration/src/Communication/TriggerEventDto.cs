/*
 * Converts a rule trigger event and its metadata to a serializable DTO and back. The event time is
 * stored in UTC. Metadata entries go through EventMetaDataDto one by one: they are flattened from
 * the event's keyed collection into a list and keyed again by name on the way back.
 */
using System;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
    /// DTO-class for <see cref="VideoOS.Common.Integration.Rule.TriggerEvent"/>.
    /// </summary>
    [Serializable]
    public sealed class TriggerEventDto
    {
		public Guid EventTypeId;

		public DateTime TimeUtc;

		public Guid SourceId;

		public bool IsRemoteEvent;

        public EventMetaDataCollectionDto MetaData;

		/// <summary>
		/// Create a <see cref="TriggerEventDto"/> -object from a <see cref="VideoOS.Common.Integration.Rule.TriggerEvent"/> -object.
		/// </summary>
		public static TriggerEventDto Create(Rule.TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
				throw new ArgumentNullException("triggerEvent");

            TriggerEventDto triggerEventDto = new TriggerEventDto();
            triggerEventDto.SourceId = triggerEvent.SourceId;
            triggerEventDto.EventTypeId = triggerEvent.EventTypeId;
            // ToUniversalTime converts a Local time, leaves a Utc time unchanged and treats an
            // Unspecified time as local.
            triggerEventDto.TimeUtc = triggerEvent.Time.ToUniversalTime();
            triggerEventDto.IsRemoteEvent = triggerEvent.IsRemoteEvent;
            // The list is always created, so the DTO carries an empty list rather than null when
            // the event has no metadata.
            triggerEventDto.MetaData = new EventMetaDataCollectionDto();
            if (triggerEvent.MetaData != null)
            {
                // Only the values are taken. The keys are dropped and rebuilt from each entry's
                // Name in CreateTriggerEvent.
                foreach (Rule.EventMetaData eventMetaData in triggerEvent.MetaData.Values)
                {
                    var eventMetaDataDto = EventMetaDataDto.Create(eventMetaData);
                    triggerEventDto.MetaData.Add(eventMetaDataDto);
                }
            }
            return triggerEventDto;
        }

		/// <summary>
		/// Create a <see cref="VideoOS.Common.Integration.Rule.TriggerEvent"/> -object from a <see cref="TriggerEventDto"/> -object.
		/// </summary>
		public static Rule.TriggerEvent CreateTriggerEvent(TriggerEventDto triggerEventDto)
        {
            if (triggerEventDto == null)
				throw new ArgumentNullException("triggerEventDto");

            Rule.TriggerEvent triggerEvent = new Rule.TriggerEvent(triggerEventDto.SourceId, triggerEventDto.EventTypeId, triggerEventDto.TimeUtc);
            // This is set after construction because the constructor takes only the source, the
            // event type and the time.
            triggerEvent.IsRemoteEvent = triggerEventDto.IsRemoteEvent;
            // This check is needed because a deserialized DTO may carry a null list, even though
            // Create never produces one.
            if (triggerEventDto.MetaData != null)
            {
                foreach (EventMetaDataDto eventMetaDataDto in triggerEventDto.MetaData)
                {
                    var eventMetaData = EventMetaDataDto.CreateEventMetaData(eventMetaDataDto);
                    // Each entry is keyed by its Name, so the round trip keeps the original keys
                    // only where they equal the entry names.
                    triggerEvent.MetaData.Add(eventMetaData.Name, eventMetaData);
                }
            }
            return triggerEvent;
        }
    }
}
