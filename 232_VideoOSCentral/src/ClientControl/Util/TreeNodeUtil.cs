/*
 * Helpers for a WinForms TreeNode tree whose folders are addressed by dot-separated paths of node
 * texts. Paths are walked one segment at a time over direct children, either creating missing
 * folders or returning null. Each folder node carries a TagInfo whose ItemID supplies the type and
 * ID used by the ID search, by the saving and restoring of expanded state through a Hashtable, and
 * by the pruning of empty folders whose paths are not in a given list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using VideoOS.Central.Shared.Info;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.ClientControl.Controls.General;

namespace VideoOS.Central.ClientControl.Util
{
	public class TreeNodeUtil
	{

		/// <summary>
		/// For "A.B.C", this finds or creates child "A" under node, then "B" under it, then "C",
		/// and returns C. Matching is by Text among direct children only.
		/// </summary>
		public static TreeNode MakeOrGetNode(TreeNode node, SharedGUIdata sharedGUIdata, string path, 
			ContextMenu folderContextMenu, ItemType type)
		{   // Path indicates a folder structure
			// Only a dot after the first character splits the path; ".x" or a path with no dot is
			// treated as one name.
			int ix = path.IndexOf('.');
			if (ix > 0)
			{ // more to go
				string first = path.Substring(0,ix);
				string rest = path.Substring(ix+1);
				TreeNode tn = FindTreeNodeName(node,first, false);
				if (tn == null) // Create new if not exists
					tn = MakeFolder(node, sharedGUIdata, first, folderContextMenu, type);
				return MakeOrGetNode(tn,sharedGUIdata, rest, folderContextMenu, type);
			}
			else
			{   // last item in path is most likely itemID
				TreeNode tn = FindTreeNodeName(node,path, false);
				if (tn == null) // Create new if not exists
					tn = MakeFolder(node, sharedGUIdata, path, folderContextMenu, type);
				return tn;
			}
		}

		/// <summary>
		/// Same walk as MakeOrGetNode, starting from a root collection such as a TreeView's Nodes,
		/// but returns null at the first missing segment instead of creating it.
		/// </summary>
		public static TreeNode GetNode(TreeNodeCollection nodes, string path)
		{   // Path indicates a folder structure
			int ix = path.IndexOf('.');
			if (ix > 0)
			{ // more to go
				string first = path.Substring(0,ix);
				string rest = path.Substring(ix+1);
				TreeNode tn = FindTreeNodeName(nodes,first, false);
				if (tn == null) 
					return null;
				return GetNode(tn,rest);
			}
			else
			{   // last item in path is most likely itemID
				return FindTreeNodeName(nodes,path, false);
			}
		}

		/// <summary>
		/// Node-based form of the walk above; the collection overload hands off to this one after
		/// the first segment.
		/// </summary>
		public static TreeNode GetNode(TreeNode node, string path)
		{   // Path indicates a folder structure
			int ix = path.IndexOf('.');
			if (ix > 0)
			{ // more to go
				string first = path.Substring(0,ix);
				string rest = path.Substring(ix+1);
				TreeNode tn = FindTreeNodeName(node,first, false);
				if (tn == null) 
					return null;
				return GetNode(tn,rest);
			}
			else
			{   // last item in path is most likely itemID
				return FindTreeNodeName(node,path, false);
			}
		}

		/// <summary>
		/// New folders get an ItemID built from the given type and the name, and the closed-folder
		/// icon for both the normal and the selected state.
		/// </summary>
		public static TreeNode MakeFolder(TreeNode parent, SharedGUIdata sharedGUIdata, string name, 
			ContextMenu folderContextMenu, ItemType type)
		{
			TreeNode newtn = parent.Nodes.Add(name);
			newtn.Tag = new TagInfo(new ItemID(type, name), folderContextMenu);
			newtn.SelectedImageIndex = sharedGUIdata.folderClosedIx; 
			newtn.ImageIndex = sharedGUIdata.folderClosedIx;
			return newtn;
		}

		/// <summary>
		/// Only expanded nodes are recorded and descended into. A node's key is its ItemID.ID, or
		/// the type name when the ID is empty.
		/// </summary>
		public static void GetOpenItems(TreeNode node, ref Hashtable openItems)
		{
			foreach (TreeNode tn in node.Nodes)
			{
				if (tn.IsExpanded)
				{
					TagInfo ti = (TagInfo)tn.Tag;
					string opt = ti.itemID.ID == ""? ti.itemID.TypeOfID.ToString():ti.itemID.ID;
					// Hashtable.Add throws on a duplicate key; the empty catch keeps the first
					// entry and continues.
					try {openItems.Add(opt,"");}
					catch {}
					GetOpenItems(tn,ref openItems);
				}
			}
		}

		/// <summary>
		/// Reverses GetOpenItems: expands children whose key is present and descends only into
		/// those.
		/// </summary>
		public static void OpenItems(TreeNode node, Hashtable items)
		{
			foreach (TreeNode tn in node.Nodes)
			{
				TagInfo ti = (TagInfo)tn.Tag;
				string opt = ti.itemID.ID == ""? ti.itemID.TypeOfID.ToString():ti.itemID.ID;
				// The stored value is "" rather than null, so a missing key (null from the
				// indexer) is told apart from a present one.
				if (items[opt] != null)
				{
					tn.Expand();
					OpenItems(tn,items);
				}
			}
		}

		/// <summary>
		/// Depth-first search of all descendants, excluding node itself, for a matching ItemID.ID;
		/// every child is expected to carry a TagInfo.
		/// </summary>
		public static TreeNode FindTreeNode(TreeNode node, string ID)
		{   // Only searches child branch
			if (node != null && node.Nodes != null)
			{

				foreach (TreeNode tn in node.Nodes)
				{
					TagInfo ti = (TagInfo)tn.Tag;
					if (ti.itemID.ID == ID)
						return tn;
					if (tn.Nodes.Count > 0)
					{ // Search children
						TreeNode n = FindTreeNode(tn, ID);
						if (n != null)
							return n;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches node Text among the children; deeper levels are searched only when checkChilds
		/// is true.
		/// </summary>
		public static TreeNode FindTreeNodeName(TreeNode node, string name, bool checkChilds)
		{   // Only searches child branch
			if (node != null && node.Nodes != null)
			{
				foreach (TreeNode tn in node.Nodes)
				{
					if (tn.Text == name)
						return tn;
					if (checkChilds && tn.Nodes.Count > 0)
					{ // Search children
						TreeNode n = FindTreeNodeName(tn, name, checkChilds);
						if (n != null)
							return n;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Collection form of the same search, for starting at a tree's root nodes.
		/// </summary>
		public static TreeNode FindTreeNodeName(TreeNodeCollection nodes, string name, bool checkChilds)
		{   // Only searches child branch
			if (nodes != null)
			{
				foreach (TreeNode tn in nodes)
				{
					if (tn.Text == name)
						return tn;
					if (checkChilds && tn.Nodes.Count > 0)
					{ // Search children
						TreeNode n = FindTreeNodeName(tn, name, checkChilds);
						if (n != null)
							return n;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Walks up to, but not including, the root. For root &gt; A &gt; B &gt; C, all of the
		/// given type, this builds "A.B.C." and trims it to "A.B.C"; nodes of other types are
		/// skipped.
		/// </summary>
		public static string GetFolderPath(TreeNode tn, ItemType foldersToCheck)
		{
			string path = "";
			while (tn.Parent != null)
			{
				TagInfo ti = (TagInfo)tn.Tag;
				if (ti.itemID.TypeOfID == foldersToCheck)
					path = tn.Text + "." + path;
				tn = tn.Parent;
			}
			return path.Trim('.');
		}

		/// <summary>
		/// Includes every ancestor, root included, so the example above gives "root.A.B.C".
		/// </summary>
		public static string GetFolderPath(TreeNode tn)
		{
			string path = "";
			while (tn != null)
			{
				path = tn.Text + "." + path;
				tn = tn.Parent;
			}
			return path.Trim('.');
		}

		/// <summary>
		/// Among direct children of the given type, it recurses into non-empty folders and collects
		/// empty folders whose GetFolderPath is not in definedFolders. Untagged children are
		/// skipped.
		/// </summary>
		public static void RemoveUndefinedFolders(TreeNode node, ItemType foldersToCheck, ArrayList definedFolders)
		{
			ArrayList remove = new ArrayList();
			foreach (TreeNode tn in node.Nodes)
			{
				TagInfo ti = (TagInfo)tn.Tag;
				if (ti != null && ti.itemID.TypeOfID == foldersToCheck)
				{ // This is a folder
					if (tn.Nodes.Count > 0)
						RemoveUndefinedFolders(tn, foldersToCheck, definedFolders);
					else if (!definedFolders.Contains(GetFolderPath(tn,foldersToCheck)))
						remove.Add(tn);
				}
			}
			// Removal is deferred until after the loop, so node.Nodes is not changed while it is
			// being enumerated.
			foreach (TreeNode tn in remove)
			{
				node.Nodes.Remove(tn);
			}
		}
	}
}
