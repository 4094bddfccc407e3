using System;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using EventMessages = VideoOS.EventServer.Events.Domain.EventMessages;

namespace VideoOS.EventServer.Utils
{
	/// <summary>
	/// Class for managing conversion from State to Event name and vice versa.
	/// All states has at least 2 Events. This Class has selected the one representing Goto State.
	/// This is used in Rules for GroupStates where the event "Goto group state" can be configured with a specified group state.
	/// </summary>
	public static class StateEventConverter
	{
		/// <summary>
		/// Convert event to state.
		/// </summary>
		/// <param name="triggeringEvent">event.</param>
		/// <returns>state</returns>
		public static string ConvertToState(string triggeringEvent)
		{
			// Each state has a pair of events; either event of the pair maps back to the same
			// state. Unknown events give null.
			if (triggeringEvent == EventMessages.MotionStarted || triggeringEvent == EventMessages.MotionStopped)
				return ItemStates.Motion;
            // Camera and server connection events both map to the same no-connection state.
            if (triggeringEvent == EventMessages.CommunicationStarted || triggeringEvent == EventMessages.CommunicationError)
				return ItemStates.ErrorNoConnection;
			if (triggeringEvent == EventMessages.HardwareCommunicationStarted || triggeringEvent == EventMessages.HardwareCommunicationError)
				return ItemStates.ErrorNoConnection;
			if (triggeringEvent == EventMessages.Enabled || triggeringEvent == EventMessages.Disabled)
				return ItemStates.Enabled;
			if (triggeringEvent == EventMessages.InputActivated || triggeringEvent == EventMessages.InputDeactivated)
				return ItemStates.IOState;
			if (triggeringEvent == EventMessages.OutputActivated || triggeringEvent == EventMessages.OutputDeactivated)
				return ItemStates.IOState;

			return null;
		}

		/// <summary>
		/// Convert state to event.
		/// </summary>
		/// <param name="state">state to convert.</param>
		/// <param name="triggered">whether given state is triggered.</param>
		/// <returns>event-name</returns>
		public static string ConvertToEvent(string state, bool triggered)
		{
			return ConvertToEvent(state, triggered, null);
		}

		/// <summary>
		/// Convert state to event.
        /// The same BaseItem type may be used for different state conversion, e.g. for camera or other trigging devices.
        /// For different element types a specific events are created.
		/// </summary>
		/// <param name="state">state to convert.</param>
		/// <param name="triggered">whether given state is triggered.</param>
        /// <param name="item">element on which a state event or alarm event occurred.</param>
		/// <returns>Event name eligible for rule, null if there is no mapping.</returns>
		public static string ConvertToEvent(string state, bool triggered, BaseItem item)
		{
			// Motion and enabled states need no item; they map the same for every item type.
			if (state == ItemStates.Motion)
			{
				return triggered ? EventMessages.MotionStarted : EventMessages.MotionStopped;
            }
            // The item type chooses between device and hardware events, so item must not be null
            // here.
            if (state == ItemStates.ErrorNoConnection)
			{
				if (item == null)
					throw new ArgumentNullException("item");
                // All device types report through the camera responding events.
                if (item.Type == ItemType.Camera || item.Type == ItemType.Microphone || item.Type == ItemType.Speaker || item.Type == ItemType.InputUnit || item.Type == ItemType.OutputUnit || item.Type == ItemType.MetadataDevice)
                    return triggered ? EventMessages.CommunicationError : EventMessages.CommunicationStarted;
                if (item.Type == ItemType.Hardware)
                    return triggered ? EventMessages.HardwareCommunicationError : EventMessages.HardwareCommunicationStarted;
            }
            else if (state == ItemStates.Enabled)
			{
				return triggered ? EventMessages.Enabled : EventMessages.Disabled;
			}
			else if (state == ItemStates.IOState)
			{
				// Input and output units map to different events, so the item is required here
				// too.
				if (item == null)
					throw new ArgumentNullException("item");
                if (item.Type == ItemType.InputUnit)
                    return triggered ? EventMessages.InputActivated : EventMessages.InputDeactivated;
                if(item.Type == ItemType.OutputUnit)
                    return triggered ? EventMessages.OutputActivated : EventMessages.OutputDeactivated;
			}

			// Also reached for a known state with an item type that has no mapping.
			return null;
        }
    }

    /// <summary>
    /// Instance adapter so the static converter can be injected as IStateEventConverter.
    /// </summary>
    internal class StateEventConverterWrapper : IStateEventConverter
    {
        public string ConvertToEvent(string state, bool triggered, BaseItem item)
        {
            return StateEventConverter.ConvertToEvent(state, triggered, item);
        }

        public string ConvertToState(string triggeringEvent)
        {
            return StateEventConverter.ConvertToState(triggeringEvent);
        }
    }
}
