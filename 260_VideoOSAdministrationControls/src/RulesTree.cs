using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Tree with one root node and one child per visible rule. Each child's Tag holds its Rule.
    /// </summary>
    public class RulesTree : TreeBase
	{
		private Image ruleIcon;
		private Image ruleDisabledIcon;
		private Guid m_rootRulesNodeGuid = Guid.Empty;
		private bool labelEdit;

        public RulesTree()
		{
		}

		#region Load, initialize methods

		/// <summary>
		/// Load the tree with top node and all rules
		/// </summary>
		public void Load(ConfigurationManager configurationManager, bool labelEdit)
		{
			this.labelEdit = labelEdit;
			ruleIcon = ImageList.Images[11];
			// The overlay's white pixels are made transparent so that only its mark is drawn over
			// the rule icon.
			Bitmap ruleDisabledOverlay = new Bitmap(ImageList.Images[33]);
			ruleDisabledOverlay.MakeTransparent(Color.White);
			ruleDisabledIcon = new Bitmap(ruleIcon);			// Create a disabled rule icon
			Graphics g = Graphics.FromImage(ruleDisabledIcon);	
			g.DrawImage(ruleDisabledOverlay, 0, 0);				// Overlay with disabled icon
			// Graphics is disposed here; the bitmap itself is kept as ruleDisabledIcon and
			// disposed with the control.
			g.Dispose();

			BeginUpdate();
			Nodes.Clear();

			// Create the root node of the tree
			m_rootRulesNodeGuid = Guid.NewGuid();
			UltraTreeNode pt = new UltraTreeNode(m_rootRulesNodeGuid.ToString(), Properties.Forms.TopNodeInTreeRules);
			pt.Override.NodeAppearance.Image = ruleIcon;
			Nodes.Add(pt);

			// Get all rules and create nodes for these rules
			foreach (Rule rule in configurationManager.Rules.Values)
			{
				if (StaticApp.App.RuleVisible(rule.ID))
				{
					UltraTreeNode childNode = CreateRuleNode(rule);
					pt.Nodes.Add(childNode);
				}
			}

			ExpandAll();
			EndUpdate();
			Update();
			// Passing null selects the root node.
			SelectRuleNode(null);
		}

		private UltraTreeNode CreateRuleNode(Rule rule)
		{
			UltraTreeNode childNode = new UltraTreeNode(rule.ID.ToString(), rule.Name);
			childNode.Override.NodeAppearance.Image = rule.Enabled ? ruleIcon : ruleDisabledIcon;
			if (labelEdit)
			{
				childNode.Override.LabelEdit = DefaultableBoolean.True;
			}
			childNode.Tag = rule;
			return childNode;
		}

		#endregion

		#region AlarmRule Tree Methods

		/// <summary>
		/// Retrieve TreeNode based on Rule Key
		/// </summary>
		/// <param name="ruleGuid"></param>
		/// <returns>Matched Node or NULL</returns>
		private UltraTreeNode GetTreeNode(string ruleGuid)
		{
			return GetNodeByKey(ruleGuid);
		}

		/// <summary>
		/// Select a rule node based on rule
		/// </summary>
		/// <param name="rule"></param>
		public void SelectRuleNode(Rule rule)
		{
			UltraTreeNode n;
			if (rule == null)
			{
				// The root key is a new Guid created on every Load, so after a reload the old key
				// no longer matches.
				n = GetTreeNode(m_rootRulesNodeGuid.ToString());
			}
			else
			{
				n = GetTreeNode(rule.ID.ToString());
			}
			if (n != null)
			{
				// The node is deselected first, so selecting it again raises selection events even
				// if it was already selected.
				if (n.Selected)
					n.Selected = false;
				n.Selected = true;
				if (ActiveNode != n)
					ActiveNode = n;
				n.BringIntoView();
			}
		}

		public void UpdateRuleNode(Rule rule)
		{
			if (rule == null)
			{
				throw new ArgumentNullException(nameof(rule));
			}

			// A rule that was hidden when the tree was loaded has no node here and is ignored.
			UltraTreeNode n = GetTreeNode(rule.ID.ToString());
			if (n != null)
			{
				n.Text = rule.Name;
				n.Override.NodeAppearance.Image = rule.Enabled ? ruleIcon : ruleDisabledIcon;
			}
		}

		#endregion

		#region Dispose and initialization code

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
			// Both icons are disposed even when disposing is false. ruleIcon is the image taken
			// from the shared ImageList.
			if (ruleIcon != null)
				ruleIcon.Dispose();
			if (ruleDisabledIcon != null)
				ruleDisabledIcon.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
		}

		#endregion
	}
}
