/*
 * Wraps the task that removes a match list: Id picks the list, IdValues offers the choices the
 * wrapper reports for it, and Execute runs the task by name, returning a new ServerTask.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
	///<summary>Method Id Remove Lpr Match List task</summary>
	[ExcludeFromCodeCoverage]
	public class MethodIdRemoveLprMatchListServerTask : ServerTask
	{
		internal MethodIdRemoveLprMatchListServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base (paramWrapper)
		{
		}

		///<summary>Execute task MethodIdRemoveLprMatchList</summary>
		public ServerTask Execute()
		{
		    return new ServerTask(Wrapper.ExecuteMethod("MethodIdRemoveLprMatchList", null));
		}

		///<summary>Possible values for Id</summary>
		public Dictionary<string, string> IdValues
		{
			// The dictionary comes from the wrapper on each read, so a caller holding an old copy
			// will not see later changes.
			get { return Wrapper.GetEnumValues("Id");}
		}

		///<summary>Id</summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public string Id
		{
			get
			{
				return Wrapper.GetPropertyValue("Id");
			}
			set
			{
				// Accepts any string; nothing here checks it against IdValues.
				Wrapper.SetPropertyValue("Id", value);
				Wrapper.IsDirty = true;
			}
		}

	} // End MethodIdRemoveLprMatchListServerTask
} // End namespace
