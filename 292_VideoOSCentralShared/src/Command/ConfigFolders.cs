using System;
using System.Collections;
using VideoOS.Central.Shared.Config;

namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Summary description for ConfigFolders.
	/// </summary>
	[Serializable]
	public class ConfigFolders
	{
		public Hashtable FolderByNode;

		public ConfigFolders() 
		{
			FolderByNode = new Hashtable();
		}

		/// <summary>
		/// Copying the keys gives a snapshot that can be enumerated while the table changes.
		/// </summary>
		public ArrayList NodeNames() 
		{
			// The keys must be cloned here or the enumerator will throw an exception
			return new ArrayList(FolderByNode.Keys);
		}

		public ArrayList FolderNodes(string nodeName) 
		{
			// Reading a node creates an empty list for it, so even lookups add keys.
			lock(this)
			{
				ArrayList folders = (ArrayList)FolderByNode[nodeName];
				if (folders == null) 
				{
					folders = new ArrayList();
					FolderByNode[nodeName] = folders;
				}
				return folders;
			}
		}

		public void AddFolder(string nodeName, string path) 
		{
			lock(this)
			{
				// The lock is reentrant, so the nested lock in FolderNodes is fine.
				ArrayList folders = FolderNodes(nodeName);
				if (!folders.Contains(path))
					folders.Add(path);
			}
		}
		public void RemoveFolder(string nodeName, string path) 
		{
			lock(this)
			{
				ArrayList folders = FolderNodes(nodeName);
				if (folders.Contains(path))
					folders.Remove(path);
			}
		}
		public void RenameFolder(string nodeName, string oldPath, string path) 
		{
			lock(this)
			{
				ArrayList folders = FolderNodes(nodeName);
				// The keys must be cloned here or the enumerator will throw an exception when we modify the collection
				ArrayList foldersClone = (ArrayList) folders.Clone();

				foreach (string folder in foldersClone) 
				{
					// Only the folder itself and its children match: renaming "a" to "b" turns
					// "a.x" into "b.x" and leaves "ab.x" alone.
					if (folder == oldPath || folder.StartsWith(oldPath + ".")) 
					{
						string newName = path + folder.Substring(oldPath.Length);
						// A renamed entry is added at the end, so the list order changes.
						folders.Remove(folder);
						if (!folders.Contains(newName))
							folders.Add(newName);
					}
				}
			}
		}
	}
}
