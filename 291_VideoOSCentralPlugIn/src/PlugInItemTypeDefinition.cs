using System;
using System.Collections;

namespace VideoOS.Central.PlugIn
{
	/// <summary>
	/// A definition of a type of PlugIn within the general structure itemized in the data structure.
	/// A PlugIn will be identified by a type and an id (similar to server id in puts data).
	/// An item is not necessarily a view item, there are servers, camera servers, view objects all being
	/// items in the data model. This is specifying a new type of view item gadget that will be "videooper"
	/// a system wide management object for operators. It will have item/server id and name associated with
	/// the server parameter below. For example item type manage id and name may be 'subsystema'
	/// item id: [e100],[] and name [manageer1]. If we want to collapse the item type and view to a single
	/// layer we'd need to determine how they'd be layered/nested etc fun.
	/// </summary>
	[Serializable]
	public class PlugInItemTypeDefinition
	{
		/// <summary>
		/// Identifies the implementing plug-in; a type has one plug-in, while a server can serve
		/// several plug-ins.
		/// </summary>
		private System.Guid _plugin;
		/// <summary>
		/// The type identifier; the readable label lives separately in Name.
		/// </summary>
		private System.Guid _type;
		private string _name;
		private bool _visible = true;
		/// <summary>
		/// Highest valid icon index, so an icon array covering indexes zero through three has a
		/// value of 3 and holds four entries.
		/// </summary>
		private int _maxIconIndex;
		/// <summary>
		/// Each entry is one bitmap's raw bytes, indexed by icon index; a null array leaves no
		/// bitmap for display.
		/// </summary>
		private byte[][] _icon16;
		/// <summary>
		/// When null, the 16x16 bitmaps are scaled in its place, as with the 32x32 set.
		/// </summary>
		private byte[][] _icon24;
		private byte[][] _icon32;
		/// <summary>
		/// Holds the context menu entries that the plug-in control passes back as client actions.
		/// </summary>
		private Hashtable _contextMenu;
		/// <summary>
		/// Holds the possible states for items of this type; null until assigned, as nothing here
		/// creates it.
		/// </summary>
		private ArrayList _states;
		/// <summary>
		/// False by default, so the type is not shown at the root level unless set.
		/// </summary>
		private bool _topLevel;
		/// <summary>
		/// Replaces the default start and stop text when set; null leaves the default in place.
		/// </summary>
		private string _startStopText;

		/// <summary>
		/// The GUID for the plug in that implemented the type. There will be only one plug in
		/// for a type, but there can be multiple plugs for a server (i.e. data source) providing many different
		/// possible views from the same data source.
		/// </summary>
		public System.Guid PlugInGuid
		{
			get {return _plugin;}
			set {_plugin=value;}
		}

		/// <summary>
		/// The type as a GUID, the name is stored separately as the name of the plug-in type in the
		/// definition. In short the type is the ID and TYPE is the name - CONFUSING!
		/// </summary>
		public System.Guid Type
		{
			get {return _type;}
			set {_type=value;}
		}

		/// <summary>
		/// The name of the type, useful for displaying error messages etc.
		/// </summary>
		public string Name
		{
			get {return _name;}
			set {_name=value;}
		}

		/// <summary>
		/// The highest index for the icon that represents the item if it has multiple
		/// indexes available to represent it.
		/// </summary>
		public int MaxIconIndex
		{
			get {return _maxIconIndex;}
			set {_maxIconIndex=value;}
		}

		/// <summary>
		/// The default images to be used for this type, this assumes 16x16pixel bitmaps. All possible
		/// indexes of the icons must be included in this list. Each array entry must be the byte stream
		/// for the bitmap that was read in on the server. It can then be sent back over to the client
		/// to be presented. If null null bitmap will be used in display.
		/// </summary>
		public byte[][] Icon16x16
		{
			get {return _icon16;}
			set {_icon16=value;}
		}


		/// <summary>
		/// If avalable, the 24x24 bitmap can be passed to
		/// represent the object, if null the Icon16x16 scaled bitmap will be used.
		/// </summary>
		public byte[][] Icon24x24
		{
			get {return _icon24;}
			set {_icon24=value;}
		}


		/// <summary>
		/// If avalable, the 32x32 bitmap can be passed to
		/// represent the object, if null the Icon16x16 scaled bitmap will be used.
		/// </summary>
		public byte[][] Icon32x32
		{
			get {return _icon32;}
			set {_icon32=value;}
		}


		/// <summary>
		/// Context menu dependency the the plug-in control to pass a PlugInContextMenuClientAction.
		/// </summary>
		public Hashtable contextMenu
		{
			get { return _contextMenu;}
			set { _contextMenu=value; }
		}

		/// <summary>
		/// The possible states for the plug-in object single type.
		/// </summary>
		public ArrayList States
		{
			get { return _states;}
			set { _states=value; }
		}

		/// <summary>
		/// True if the view item shows at the root level
		/// </summary>
		public bool TopLevel
		{
			get { return _topLevel; }
			set { _topLevel = value; }
		}

		/// <summary>
		/// Override the default applied start - stop
		/// </summary>
		public string StartStopText
		{
			get { return _startStopText; }
			set { _startStopText = value; }
		}

		/// <summary>
		/// False for a type whose items are not shown for selection (the event server (026) sets it from the
		/// item node's Selectable).
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}
	}
}
