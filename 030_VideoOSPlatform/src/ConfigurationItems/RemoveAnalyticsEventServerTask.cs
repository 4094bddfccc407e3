/*
 * Wraps the task that removes analytics events. ItemSelection holds the selection,
 * ItemSelectionValues the choices the wrapper reports for it, and Execute runs the task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Remove Analytics Event task</summary>
	[ExcludeFromCodeCoverage]
	public class RemoveAnalyticsEventServerTask : ServerTask
	{
		internal RemoveAnalyticsEventServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task RemoveAnalyticsEvent</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("RemoveAnalyticsEvent", null));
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
				// Accepts any text, including values missing from ItemSelectionValues, then marks
				// the wrapper dirty.
				Wrapper.SetPropertyValue("ItemSelection", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End RemoveAnalyticsEventServerTask
} // End namespace
