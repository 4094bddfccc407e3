/*
 * Lets a rule editor pick an audio message from the management server, or, when metadata use is
 * enabled, a fixed GUID that stands for a file taken from metadata. GetChoice may first ask
 * through DialogFileMetadata which kind of file is wanted. Choosing metadata returns the fixed
 * GUID at once. Cancelling returns the old selection. Otherwise GetChoice falls through to a tree
 * of audio messages built by FillTree. GetDisplayString and ValidateSelectionExists resolve a
 * selection the same way: they test for the metadata case first, then look the GUID up in
 * StaticApp.App.VmoClient. A VmoException becomes an error message or a fallback result.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class PickerAudioMessage : IPicker
    {
        private ImageList imageList;
        /// <summary>
        /// When false, the metadata question is skipped and only the audio message tree is offered.
        /// </summary>
        private bool useMetadata;

        public PickerAudioMessage(ImageList imageList, bool useMetadata)
        {
            this.imageList = imageList;
            this.useMetadata = useMetadata;
        }
    
        #region IPicker
        public string GetChoice(string selection)
        {
            string id = selection;

            // Evaluated on the incoming selection, before id can be changed, and reused both here
            // and to preselect the option in the metadata dialog.
            var filesInMetadata = RuleXmlHelper.SelectionIsFileFromMetadata(id);
            if (!String.IsNullOrEmpty(id) && !useMetadata)
            {
                if (filesInMetadata)
                    id = string.Empty;
            }

            // Cleared when metadata is chosen or the first dialog is cancelled, so the tree dialog
            // only opens for a fresh file selection.
            var showDialog = true;
            if (useMetadata)
            {
                using (var dialog = new DialogFileMetadata())
                {
                    if (!String.IsNullOrEmpty(id))
                    {
                        // With an existing selection, the option matching it is preselected; with
                        // none, the dialog keeps its default first option.
                        dialog.Choice = filesInMetadata ? FileChoice.FileFromMetadata : FileChoice.SelectFile;
                    }
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        if (dialog.Choice == FileChoice.FileFromMetadata)
                        {
                            id = "11111111-1111-1111-1111-111111111111";
                            showDialog = false;
                        }
                    }
                    else
                    {
                        // Cancelling leaves id equal to the incoming selection, so the method
                        // returns the selection unchanged.
                        showDialog = false;
                    }
                }
            }

            if (showDialog)
            {
                using (var dialog = new DialogGenericTree(imageList, Pickers.PickFile, "DialogFile"))
                {
                    FillTree(dialog.Tree);
                    // Preselects the node of the current audio message by its key, which
                    // CreateNode sets to the message Id string.
                    if (!String.IsNullOrEmpty(selection))
                    {
                        try
                        {
                            AudioMessage item = StaticApp.App.VmoClient.ManagementServer.AudioMessages[new Guid(selection)];
                            if (item != null)
                            {
                                dialog.SelectNodeByKey(item.Id.ToString());
                            }
                        }
                        catch (VmoException ex)
                        {
                            // A lookup failure is only reported; the tree dialog is still shown
                            // without a preselected node.
                            Utils.ShowMessageAsError(
                                OemResources.Instance.Manager.ApplicationName, ex);
                        }
                    }
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // Only a node tagged with an AudioMessage counts; OK with nothing selected
                        // leaves id as it was.
                        if (dialog.Tree.SelectedNodes.Count > 0 && dialog.Tree.SelectedNodes[0].Tag is AudioMessage)
                        {
                            id = ((AudioMessage) dialog.Tree.SelectedNodes[0].Tag).Id.ToString();
                        }
                    }
                }
            }

            // An empty id means nothing new was chosen, so the incoming selection is returned as
            // given; for example, an empty selection with a cancelled tree dialog returns an empty
            // string.
            if (!string.IsNullOrEmpty(id))
            {
                selection = id;
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            string displayNameResult = "";
            // The metadata case is tested first. An empty selection returns an empty string, a
            // GUID with no message returns the deleted-file text, and a server error returns the
            // exception text.
            if (RuleXmlHelper.SelectionIsFileFromMetadata(selection))
            {
                displayNameResult = Properties.Pickers.FileFromMetadata;
            }
            else if (!String.IsNullOrEmpty(selection))
            {
                try
                {
                    AudioMessage item = StaticApp.App.VmoClient.ManagementServer.AudioMessages[new Guid(selection)];
                    displayNameResult = item != null ? item.Name : Properties.Pickers.DeletedFile;
                }
                catch (VmoException)
                {
                    return Properties.Pickers.VmoException;
                }
            }
            return displayNameResult;
        }

        public bool ValidateSelectionExists(string selection)
        {
            // The metadata placeholder always counts as existing; otherwise a null lookup or a
            // VmoException gives false.
            if (RuleXmlHelper.SelectionIsFileFromMetadata(selection))
                return true;

            try
            {
                return StaticApp.App.VmoClient.ManagementServer.AudioMessages[new Guid(selection)] != null;
            }
            catch (VmoException)
            {
                return false;
            }
        }

        private static void FillTree(UltraTree tree)
        {
            // BeginUpdate and EndUpdate bracket the rebuild, and EndUpdate also runs after a
            // caught VmoException.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            try
            {
                foreach (AudioMessage audioMessage in StaticApp.App.VmoClient.ManagementServer.AudioMessages)
                {
                    tree.Nodes.Add(CreateNode(audioMessage));
                }
            }
            catch (VmoException ex)
            {
                // A failure part-way through the enumeration clears the partial list, so the tree
                // shows either every message or none.
                tree.Nodes.Clear();
                Utils.ShowMessageAsError(
                    OemResources.Instance.Manager.ApplicationName, ex);
            }
            tree.EndUpdate();
            tree.Update();
        }

        private static UltraTreeNode CreateNode(AudioMessage audioMessage)
        {
            // The key is the Id string that GetChoice passes to SelectNodeByKey, and the Tag
            // carries the AudioMessage that GetChoice reads back after OK.
            UltraTreeNode node = new UltraTreeNode(audioMessage.Id.ToString(), audioMessage.Name);
            node.Tag = audioMessage;

            const int imageIndex = 162;
            // The same image index is applied to collapsed and expanded appearance, so the icon
            // does not change when a node is expanded.
            node.Override.NodeAppearance.Image = imageIndex;
            node.Override.ExpandedNodeAppearance.Image = imageIndex;
            return node;
        }
        #endregion
    }
}
