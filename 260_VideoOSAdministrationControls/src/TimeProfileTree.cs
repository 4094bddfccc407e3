/*
 * Fills a tree with a root node and one child per calendar or sun-clock time profile from the
 * management server, and keeps a hashtable from profile Id to node so later calls can select,
 * rename or remove a node without searching the tree. Load must run before the other public
 * methods, since selection and neighbour lookup read the root at Nodes[0]. Removing a node also
 * drops its map entry, so the tree and the map stay in step.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.Controls
{
	public class TimeProfileTree : TreeBase
	{
		/// <summary>
		/// Keys are profile Ids and values are the matching UltraTreeNode; it is refilled by Load
		/// and trimmed by RemoveTimeProfileNode.
		/// </summary>
		private Hashtable TimeProfileToTreeNode = new Hashtable();

		private bool labelEdit;
		private Image timeProfileIcon;

		public TimeProfileTree()
		{
		}

		#region Load, initialize methods

		/// <summary>
		/// Load the tree with top node and all profiles
		/// </summary>
		public void Load(ManagementServer managementServer, bool labelEdit)
		{
			if (managementServer == null)
			{
				throw new ArgumentNullException(nameof(managementServer));
			}

			this.labelEdit = labelEdit;
			timeProfileIcon = ImageList.Images[12];

			// Without this clear, a second Load would fail, because CreateTimeProfileNode uses
			// Hashtable.Add, which throws on a key that is already present.
			TimeProfileToTreeNode.Clear();

			BeginUpdate();
			Nodes.Clear();

			// Create the root node of the tree
			UltraTreeNode pt = new UltraTreeNode(Guid.NewGuid().ToString(), Properties.Forms.TopNodeInTimeProfiles);
			pt.Override.NodeAppearance.Image = timeProfileIcon;
			Nodes.Add(pt);

			// Get all profiles and create nodes for these profiles
			managementServer.TimeProfiles.Refresh(true);
			foreach (TimeProfile profile in managementServer.TimeProfiles)
			{
				// Other TimeProfile kinds get no node and no map entry, so the lookups below treat
				// them as absent.
				if (profile is CalendarTimeProfile || profile is SunClockTimeProfile)
				{
					UltraTreeNode childNode = CreateTimeProfileNode(profile);
					pt.Nodes.Add(childNode);
				}
			}

			ExpandAll();
			EndUpdate();
			Update();
			// Passing null selects the root node.
			SelectTimeProfileNode(null);
		}

		private UltraTreeNode CreateTimeProfileNode(TimeProfile TimeProfile)
		{
			UltraTreeNode childNode = new UltraTreeNode(TimeProfile.Id.ToString(), TimeProfile.Name);
			childNode.Override.NodeAppearance.Image = timeProfileIcon;
			if (labelEdit)
			{
				childNode.Override.LabelEdit = DefaultableBoolean.True;
			}
			childNode.Tag = TimeProfile;
			// Add throws if two profiles share an Id.
			TimeProfileToTreeNode.Add(TimeProfile.Id, childNode);
			return childNode;
		}

		#endregion

		#region TimeProfile Tree Methods

		/// <summary>
		/// Select a profile node based on profile
		/// </summary>
		/// <param name="timeProfile"></param>
		public void SelectTimeProfileNode(TimeProfile timeProfile)
		{
			UltraTreeNode node;
			// A null profile, or one with no mapped node because it was filtered out or removed,
			// falls back to the root node.
			if (timeProfile == null)
			{
				node = Nodes[0];
			}
			else if (!TimeProfileToTreeNode.ContainsKey(timeProfile.Id))
			{
				node = Nodes[0];
			}
			else
			{
				node = (UltraTreeNode)TimeProfileToTreeNode[timeProfile.Id];
			}
			if (node.Selected)
				node.Selected = false;
			node.Selected = true;
			if (ActiveNode != node)
				ActiveNode = node;
			node.BringIntoView();
		}

		public void UpdateTimeProfileNode(TimeProfile timeProfile)
		{
			if (timeProfile == null)
			{
				throw new ArgumentNullException(nameof(timeProfile));
			}

			if (TimeProfileToTreeNode.ContainsKey(timeProfile.Id))
			{
				UltraTreeNode node = (UltraTreeNode)TimeProfileToTreeNode[timeProfile.Id];
				node.Text = timeProfile.Name;
				node.Override.NodeAppearance.Image = timeProfileIcon;
			}
		}

		public void RemoveTimeProfileNode(TimeProfile timeProfile)
		{
			if (timeProfile == null)
			{
				throw new ArgumentNullException(nameof(timeProfile));
			}

			if (TimeProfileToTreeNode.ContainsKey(timeProfile.Id))
			{
				((UltraTreeNode)TimeProfileToTreeNode[timeProfile.Id]).Remove();
				TimeProfileToTreeNode.Remove(timeProfile.Id);
			}
		}

		/// <summary>
		/// Returns the profile after the given one, or the one before it when it is last, or null
		/// when it is missing or the only child. With children A, B, C: B gives C, C gives B, and a
		/// lone A gives null.
		/// </summary>
		public TimeProfile GetNextOrPreviousTimeProfileNode(TimeProfile timeProfile)
		{
			if (timeProfile == null)
			{
				throw new ArgumentNullException(nameof(timeProfile));
			}

			NodeEnumerator nodes = Nodes[0].Nodes.GetEnumerator();

			bool foundit = false;
			TimeProfile previously = null;
			TimeProfile before = null;
			TimeProfile atend = null;

			while (nodes.MoveNext())
			{
				if (nodes.Current != null)
				{
					// before trails previously by one node, so when the match is found it holds
					// the preceding profile.
					before = previously;
					previously = (TimeProfile)nodes.Current.Tag;
					if (foundit)
					{
						atend = previously;
						break;
					}
					// Node keys are the Id strings set in CreateTimeProfileNode, so parsing the
					// key gives the profile Id back.
					if (new Guid(nodes.Current.Key) == timeProfile.Id)
					{
						foundit = true;
					}
				}
			}

			// If we never found the time profile
			if (!foundit)
				return null;

			// If we did find the time profile - see if there is next
			if (atend != null)
				return atend;

			// If we did find the time profile - see if there is previous
			if (before != null)
				return before;

			return null;
		}


		#endregion

		#region Dispose and initialization methods

		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		///     Required method for Designer support - do not modify
		///     the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
		}

		#endregion
	}
}
