/*
 * Wraps the task that removes archive storage. ItemSelection picks what to remove, DeleteIfOffline
 * is a boolean kept as text in the wrapper, and Execute runs the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Archive Storage task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveArchiveStorageServerTask : ServerTask
	{
		internal RemoveArchiveStorageServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveArchiveStorage</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveArchiveStorage", null));
		}

		///<summary>Possible values for ItemSelection</summary>
		public Dictionary<string, string> ItemSelectionValues
		{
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

		///<summary>DeleteIfOffline</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public bool DeleteIfOffline
		{
			get
			{
				string tempValue = Wrapper.GetPropertyValue("DeleteIfOffline");
				bool retVal;
				// Missing or unreadable text reads as false, so the option is off unless "true" is
				// stored in some letter case.
				return bool.TryParse(tempValue,out retVal) ? retVal : false;
			}
			set
			{
				// Stored as "True" or "False", the forms the getter parses back.
				Wrapper.SetPropertyValue("DeleteIfOffline", value.ToString());
				Wrapper.IsDirty = true;
			}
		}

	} // End RemoveArchiveStorageServerTask
} // End namespace
