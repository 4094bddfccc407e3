/*
 * Wraps the task that removes device groups. ItemSelection picks the groups, RemoveMembers is a
 * boolean option kept as text, ItemSelectionValues lists the wrapper's choices, and Execute runs
 * the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Device Group task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveDeviceGroupServerTask : ServerTask
	{
		internal RemoveDeviceGroupServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveDeviceGroup</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroup", null));
		}

		///<summary>RemoveMembers</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool RemoveMembers
		{
			get
			{
				string tempValue = Wrapper.GetPropertyValue("RemoveMembers");
				bool retVal;
				// Missing or unreadable text reads as false, so members are not flagged for
				// removal unless "true" is stored.
				return bool.TryParse(tempValue,out retVal) ? retVal : false;
			}
			set
			{
				// bool.ToString gives "True" or "False", which TryParse reads back.
				Wrapper.SetPropertyValue("RemoveMembers", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

		///<summary>Possible values for ItemSelection</summary>
		public Dictionary<string, string> ItemSelectionValues
		{
			// Fetched from the wrapper on every read.
			get { return Wrapper.GetEnumValues("ItemSelection");}
		}

		///<summary>ItemSelection</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string ItemSelection
		{
			get
			{
				return Wrapper.GetPropertyValue("ItemSelection");
			}
			set
			{
				Wrapper.SetPropertyValue("ItemSelection", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End RemoveDeviceGroupServerTask
} // End namespace
