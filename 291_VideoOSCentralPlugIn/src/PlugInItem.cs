using System;
using System.Collections;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.Shared.Command;

namespace VideoOS.Central.PlugIn
{
	/// <summary>
	/// An item within the displayable data model for a specific plug-in.
	/// </summary>
	[Serializable]
	public class PlugInItem :BaseItem
	{
		/// <summary>
		/// Created empty in the constructor and exposed without a setter, so callers change its
		/// contents, never the table itself.
		/// </summary>
		private Hashtable _children;
		private System.Guid _type;

		/// <summary>
		/// Create a new plug-in instance.
		/// </summary>
		public PlugInItem(System.Guid parentGuid,string parent,System.Guid type,string id,string name,System.Guid guid):
			base(parentGuid,parent,ItemType.plugin,id,name,guid)
		{
			_children=new Hashtable();
			// The plug-in type is kept apart from the base item type, which is always the generic
			// plug-in kind.
			_type=type;
		}

		/// <summary>
		/// The type of the plug-in
		/// </summary>
		public Guid PlugInType
		{
			get {return _type;}
		}

		/// <summary>
		/// The children
		/// </summary>
		public Hashtable Children
		{
			get {return _children;}
		}
	}
}
