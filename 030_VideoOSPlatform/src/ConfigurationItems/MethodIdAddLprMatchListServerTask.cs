/*
 * Wraps the task that adds a match list by name: Name is held in the wrapper, and Execute runs the
 * task by name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Method Id Add Lpr Match List task</summary>
	[ExcludeFromCodeCoverage]
	public class MethodIdAddLprMatchListServerTask : ServerTask
	{
		internal MethodIdAddLprMatchListServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MethodIdAddLprMatchList</summary>
		public ServerTask Execute()
		{
		    // The null argument means nothing beyond the properties already set on the wrapper is
		    // passed with the call.
		    return new ServerTask(Wrapper.ExecuteMethod("MethodIdAddLprMatchList", null));
		}

		///<summary>Name</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string Name
		{
			get
			{
				return Wrapper.GetPropertyValue("Name");
			}
			set
			{
				// Stored as given, then the wrapper is flagged dirty even if the name is
				// unchanged.
				Wrapper.SetPropertyValue("Name", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End MethodIdAddLprMatchListServerTask
} // End namespace
