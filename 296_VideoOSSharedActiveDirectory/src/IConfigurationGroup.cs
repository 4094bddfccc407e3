using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Base interface for configuration group, like server, hardware, camera, microphone group folders etc.
	/// </summary>
	public interface IConfigurationGroup : IConfigurationItem
	{
		/// <summary>
		/// Array with all children groups.
		/// </summary>
		IConfigurationGroup[] GroupChildren {get;}
		/// <summary>
		/// Array with all children groups sorted by name, that is needed since this VMSCollection interface does not guarantee any sorting, like GroupChildren.
		/// </summary>
		IConfigurationGroup[] GroupChildrenByName {get;}

		/// <summary>
		/// Collection of children groups and items, note that direct referenced items, like a single default microphone, is not present in this collection.
		/// </summary>
		ICollection Children {get;}
		/// <summary>
		/// Collection of children groups and items in alphabetically sorted order.
		/// </summary>
		ICollection ChildrenByName {get;}
		/// <summary>
		/// Member array
		/// </summary>
		IConfigurationGroupMembers Members {get;}
		/// <summary>
		/// Array of all children recursively (from 3.7).
		/// </summary>
		IConfigurationItem[] AllChildren { get;}
		/// <summary>
		/// Underlying datarow for this item
		/// </summary>
		DataRow DataRow { get; }
		/// <summary>
		/// Boolean on AutoInsert profile.
		/// </summary>
		bool AutoInsertNew { get; }
	}
}
