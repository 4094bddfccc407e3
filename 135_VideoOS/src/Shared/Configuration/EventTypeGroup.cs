/*
 * Specialises GroupBase for event types. The constructor hands GroupBase the manager's
 * EventTypeGroups collection and the names of the ID and parent-ID columns. The overrides supply
 * the event-type pieces GroupBase works with: the members manager, typed arrays for items and
 * sub-groups, and new group objects for sub-group rows.
 */
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// The class used to manage <see cref="GroupBase"/> of <see cref="VideoOS.Shared.Configuration.EventType"/>
	/// </summary>
	public class EventTypeGroup : GroupBase
	{
		/// <summary>
		/// Constructor. 
		/// Normally you will use the ConfigurationManager.EventTypeGroups to get an instance of this class.
		/// </summary>
		/// <param name="configurationManager">The manager that owns this object.</param>
		/// <param name="row">The underlying datarow.</param>
		public EventTypeGroup(ConfigurationManager configurationManager, DataRow row)
			: base(configurationManager, row, configurationManager.EventTypeGroups, "IDEventTypeGroup", "IDParentEventTypeGroup")
		{
		}

		#region IConfigurationItem for Group specific implementations

		/// <summary>
		/// Gets an instance of the class used to manage group member relations.
		/// </summary>
		/// <param name="manager">The configuration manager used to initialize the class.</param>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			// Creates a new EventTypeGroupMembers on each call, bound to this group and the given
			// manager.
			return new EventTypeGroupMembers(manager, this);
		}

		/// <summary>
		/// Gets an array of the type of IConfigurationItem that can be stored in the group.
		/// </summary>
		/// <param name="count">The size of the array to create.</param>
		protected override IConfigurationItem[] GetArray(int count)
		{
			// The array is typed EventType[] but returned as IConfigurationItem[]. Because of
			// array covariance, storing any item that is not an EventType into it throws
			// ArrayTypeMismatchException.
			return new EventType[count];
		}

		/// <summary>
		/// Gets an array of the type of IConfigurationGroup that can be stored as sub groups.
		/// </summary>
		/// <param name="count">The size of the array to create.</param>
		protected override IConfigurationGroup[] GetGroupArray(int count)
		{
			// The same covariance rule applies: only EventTypeGroup objects can be stored in the
			// returned array.
			return new EventTypeGroup[count];
		}

		/// <summary>
		/// Gets an array of the type of <see cref="IConfigurationGroup"/> that can stored as sub groups.
		/// </summary>
		/// <param name="manager">The configuration manager this sub group belongs to.</param>
		/// <param name="row">The underlying dataset row.</param>
		/// <returns>An instance of an <see cref="IConfigurationGroup"/> used to manage this group.</returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			// Each sub-group row is wrapped in a new EventTypeGroup through the same constructor,
			// so it gets the same collection and column names as this group.
			return new EventTypeGroup(manager, row);
		}

		#endregion		
	}
}
