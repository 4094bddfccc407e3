/*
 * Wraps the task that removes login providers. ItemSelection holds the chosen providers,
 * ItemSelectionValues lists the wrapper's choices, and Execute runs the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Login Provider task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveLoginProviderServerTask : ServerTask
	{
		internal RemoveLoginProviderServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveLoginProvider</summary>
		public ServerTask Execute()
		{
		    // Returns a new ServerTask built from the wrapper's result, not this instance.
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveLoginProvider", null));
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

	} // End RemoveLoginProviderServerTask
} // End namespace
