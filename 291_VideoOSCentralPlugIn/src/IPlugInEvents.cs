using System;

namespace VideoOS.Central.PlugIn
{
	/// <summary>
	/// Plug In Event Handlers, enables the plug in to notify the framework of asynchronous
	/// events
	/// </summary>
	public interface IPlugInEvents
	{
		/// <summary>
		/// Receive a PlugInStateEvent associated with the server and the item within the plug-in.
		/// </summary>
		void PlugInEvent(PlugInStateEvent plugInStateEvent);

		/// <summary>
		/// Indicate that the underlying configuration (i.e. in the central server for dredge) has been modified in the plug-in.
		/// The plug-in ConfigurationUpdate will be called after this update if needed.
		/// </summary>
		void ConfigurationChangedEvent();

		/// <summary>
		/// Define a new item asynchronously, will be passed aync to the parent specified in the
		/// parent unique id portion of the data strcuture. Please note the signature must 
		/// match the Database signature in demarc (i.e. type is pluginxxx id is an id and name is the displayed name) you can use the 
		/// ID pointer if you like but the server id must be prestent to parent items to the plug-in instance.
		/// </summary>
		void DefineNewItem(Guid type, string name, Guid id, Guid parent);

		/// <summary>
		/// Define a an update item asynchronously, will be passed aync to the parent specified in the
		/// parent unique id portion of the data structure. Please note the signature must 
		/// match the Database signature in demarc (i.e. type is pluginxxx id is an id and name is the displayed name) you can use the 
		/// ID pointer if you like but the server id must be prestent to parent items to the plug-in instance.
		/// </summary>
		void UpdateItem(Guid parent,Guid id,string name);

		/// <summary>
		/// Delete and item asynchronously.
		/// </summary>
		void DeleteItem(Guid parent,Guid id);

		/// <summary>
		/// Log an event to the server log history service
		/// </summary>
		void Log(string type,string source,string message);

		/// <summary>
		/// Specify the new image to be shown from the current items passed as images (i.e. 24x24, 16x16 or 32x32)
		/// </summary>
		/// <param name="parent">Parent of the item</param>
		/// <param name="id">ID of the item to be updated</param>
		/// <param name="index">Index in the data structure of 24x24, 16x16 and 32x32 images to set to</param>
		void SetIconIndex(Guid parent,Guid id,int index);
	}
}
