using System;
using Infragistics.Win.UltraWinTree;

namespace VideoOS.Administration.Client
{
	/// <summary>
	/// Class containing information for each entry in the navigation tree
	/// </summary>
	public class NavigationItem
	{
		private string _Text;
		private string _NavigationId;
		private string _Description;
		private int _ImageCollapsed;
		private int _ImageExpanded;
		/// <summary>
		/// Null while the item is not on the navigation tree.
		/// </summary>
		private UltraTreeNode _TreeNode;
		private AddIn _AddIn;
		private string _AddInData;
		private object _Tag;

		/// <summary>
		/// String containing the name
		/// </summary>
		public string Text
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Text; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _Text = value; }
		}

		/// <summary>
		/// Navigation Id containing a string representation to make it unique in the navigation system and be easily serialized to and from the configuration
		/// </summary>
		public string NavigationId
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _NavigationId; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _NavigationId = value; }
		}


		/// <summary>
		/// Description containing an explanation of the item when activated
		/// </summary>
		public string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Description; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _Description = value; }
		}

		/// <summary>
		/// Get/set Index in the list of images (tree view) that will be used when collapsed
		/// </summary>
		public int ImageCollapsed
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ImageCollapsed; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _ImageCollapsed = value; }
		}

		/// <summary>
		/// Get/set Index in the list of images (tree view) that will be used when expanded
		/// </summary>
		public int ImageExpanded
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _ImageExpanded; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _ImageExpanded = value; }
		}

		/// <summary>
		/// A reference to the actual UltraWinTreeNode.
		/// If the node is currently not on the navigation tree then this parameter is null.
		/// This parameter is set by the Navigation system.
		/// </summary>
		public UltraTreeNode TreeNode
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _TreeNode; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _TreeNode = value; }
		}

		/// <summary>
		/// AddIn specified as the data source for this item
		/// </summary>
		public AddIn AddIn
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _AddIn; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _AddIn = value; }
		}

		/// <summary>
		/// The element Id for the node for the actual view of the control within the item
		/// </summary>
		public string AddInData
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _AddInData; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _AddInData = value; }
		}

		/// <summary>
		/// Optional tag which can be added to the item
		/// </summary>
		public Object Tag
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _Tag; }
			[System.Diagnostics.DebuggerStepThrough]
			set { _Tag = value; }
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public NavigationItem() { }

		/// <summary>
		/// Clone this object
		/// </summary>
		/// <returns>New object with same contents as this one</returns>
		public NavigationItem Clone()
		{
			// AddIn is copied as a new AddIn with the same id, assembly and class, so it starts
			// without its own control but finds the registered one by id. TreeNode and Tag are
			// shared by reference. A null AddIn throws.
			return new NavigationItem
			{
				Text = this.Text,
				AddIn = this.AddIn.Clone(),
				Description = this.Description,
				AddInData = this.AddInData,
				NavigationId = this.NavigationId,
				ImageCollapsed = this.ImageCollapsed,
				ImageExpanded = this.ImageExpanded,
				TreeNode = this.TreeNode,
				Tag = this.Tag
			};
		}
	}
}
