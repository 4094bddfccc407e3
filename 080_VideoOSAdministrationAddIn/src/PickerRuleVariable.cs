using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Picker for a rule variable.
	/// </summary>
	public class PickerRuleVariable : IPicker
	{
        private ConfigurationManager configurationManager;
        private ImageList imageList;

        public PickerRuleVariable(ConfigurationManager configurationManager, ImageList imageList)
        {
            this.imageList = imageList;
            this.configurationManager = configurationManager;
        }

        /// <summary>
		/// Bring on this in the interface along with the GetDisplayString.
		/// I still find it more tidy to have the choice, because I want a standardized
		/// way of calling the pickers - so I do not want to needlessly combine multiple
		/// activities in the same method call.
		/// </summary>
		/// <param name="selection">Current selected GUID"</param>
		/// <returns></returns>
		public string GetChoice(string selection)
		{
            // Cancel, or OK on a node that is not a rule variable, returns the incoming selection
            // unchanged.
            using (DialogGenericTree treeForm = new DialogGenericTree(imageList, Pickers.PickRuleVariable, "DialogPatrollingSchema"))
            {
                // The tree is filled before preselection because SelectNodeByKey finds nodes by
                // key.
                FillTree(treeForm.Tree);
                if (!String.IsNullOrEmpty(selection))
                {
                    // A stored variable that no longer exists is simply not preselected.
                    RuleVariable ruleVariable = configurationManager.RuleVariables[new Guid(selection)];
                    if (ruleVariable != null)
                    {
                        treeForm.SelectNodeByKey(ruleVariable.ID.ToString());
                    }
                }
            
			    if (treeForm.ShowDialog() == DialogResult.OK)
			    {
			        if (treeForm.Tree.SelectedNodes.Count > 0 && treeForm.Tree.SelectedNodes[0].Tag is RuleVariable)
			        {
			            selection = ((RuleVariable) treeForm.Tree.SelectedNodes[0].Tag).ID.ToString();
			        }
			    }
			}

			return selection;
		}

		/// <summary>
		/// Gets the display string.
		/// </summary>
		/// <param name="selection">The selected GUID.</param>
		/// <returns></returns>
		public string GetDisplayString(string selection)
		{
			string display = "";
			// selection must be a GUID string. A null lookup result shows the deleted placeholder.
			RuleVariable ruleVariable = this.configurationManager.RuleVariables[new Guid(selection)];
			if (ruleVariable != null)
			{
				display = ruleVariable.Name;
			}
			else
			{
				display = Pickers.DeletedRuleVariable;
			}
			return display;
		}

        //Check the existence of the rule variable
        public bool ValidateSelectionExists(string selection)
        {
            return !(this.configurationManager.RuleVariables[new Guid(selection)] == null);
        }

        private void FillTree(UltraTree tree)
        {
            tree.BeginUpdate();
            // Cleared first so that filling again does not duplicate nodes. BeginUpdate and
            // EndUpdate avoid a repaint for each node.
            tree.Nodes.Clear();
            foreach (RuleVariable ruleVariable in configurationManager.RuleVariables.Values)
            {
                tree.Nodes.Add(CreateNode(ruleVariable));
            }
            tree.EndUpdate();
            tree.Update();
        }
        private static UltraTreeNode CreateNode(RuleVariable ruleVariable)
        {
            // The key is the ID string, which is what GetChoice passes to SelectNodeByKey.
            UltraTreeNode node = new UltraTreeNode(ruleVariable.ID.ToString(), ruleVariable.Name);
            node.Tag = ruleVariable;
            int image = 104;
            node.Override.NodeAppearance.Image = image;
            node.Override.ExpandedNodeAppearance.Image = image;
            return node;
        }

	}
}
