/*
 * Wraps the task that removes generic events. ItemSelection holds the chosen events as text,
 * ItemSelectionValues lists the wrapper's choices, and Execute runs the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Generic Event task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveGenericEventServerTask : ServerTask
	{
		internal RemoveGenericEventServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveGenericEvent</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveGenericEvent", null));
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
				// Returns the stored text as is; a value never set comes back as whatever the
				// wrapper gives.
				return Wrapper.GetPropertyValue("ItemSelection");
			}
			set
			{
				Wrapper.SetPropertyValue("ItemSelection", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End RemoveGenericEventServerTask
} // End namespace
