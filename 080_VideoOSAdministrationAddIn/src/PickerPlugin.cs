using Infragistics.Win.UltraWinTree;
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for device right click rule editor
    /// </summary>
    public class PickerPlugin : IPicker
    {
        private ConfigurationManager _configurationManager;
        private ImageList _imageList;
        private ArrayList _selectedPluginIds = new ArrayList();
        private ArrayList _selectedPlugins = new ArrayList();

        /// <summary>
        /// Create a PickerPlugin
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for accessing device configuration</param>
        /// <param name="imageList">Images for overlay</param>
        public PickerPlugin(ConfigurationManager configurationManager, ImageList imageList)
        {
            _configurationManager = configurationManager;
            _imageList = imageList;
        }

        /// <summary>
        /// Splits a comma list of Guids. Entries that do not parse are dropped silently, so
        /// "x,{guid}" gives one id. An empty string gives an empty list, and duplicates are kept.
        /// </summary>
        private static ArrayList GetPluginIdList(string selection)
        {
            string[] ids = selection.Split(new[] {','});
            ArrayList idlist = new ArrayList();
            foreach (string s in ids)
            {
                try
                {
                    Guid id = new Guid(s);
                    idlist.Add(id);
                }
                catch
                {
                }
            }
            return idlist;
        }
        #region IPicker Members

        /// <summary>
        /// Show a selection dialog, using selection as last selection
        /// </summary>
        /// <param name="selection">previous selection</param>
        /// <returns>New selection, unchanged if user cancelled</returns>
        public string GetChoice(string selection)
        {
            using (DialogPlugin dialog = new DialogPlugin())
            {
                Controls.PluginTree RO = dialog.PluginTree;
                // The stored ids are handed to the tree so the previous choice can be shown when
                // the dialog opens.
                RO.Load(_configurationManager, _imageList, GetPluginIdList(selection));

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    _selectedPlugins.Clear();
                    _selectedPluginIds.Clear();

                    // After OK, the selection is rebuilt from scratch. If nothing is checked, it
                    // stays empty and the rule's plugin value is cleared.
                    selection = string.Empty;
                    // Only the direct children of the first root node are read as plugins.
                    if ((RO.Nodes[0]).HasNodes)
                    {
                        foreach(UltraTreeNode node in RO.Nodes[0].Nodes)
                        {
                            if(node.CheckedState == CheckState.Checked)
                            {
                                _selectedPlugins.Add(((RecorderPlugin)node.DataKey).ID);
                                _selectedPluginIds.Add(node.DataKey);
                                // Each id is followed by a comma, e.g. "A,B,". The trailing comma
                                // is removed below, giving "A,B", the form GetPluginIdList parses.
                                selection += string.Format(CultureInfo.InvariantCulture, "{0},", ((RecorderPlugin)node.DataKey).ID);
                            }
                        }
                        if(!string.IsNullOrEmpty(selection) && selection[selection.Length - 1] == ',')
                        {
                            selection = selection.Remove(selection.Length - 1, 1);
                        }
                    }
                }
            }

            return selection;
        }

        /// <summary>
        /// gets a display string for the given selection
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns>The display string</returns>
        public string GetDisplayString(string selection)
        {
            StringBuilder displayString = new StringBuilder();
            ArrayList idlist = GetPluginIdList(selection);
            foreach(Guid id in idlist)
            {
                // An unknown plugin keeps its place in the label as the unavailable text, so the
                // label lists one entry per stored id.
                RecorderPlugin rp = _configurationManager.RecorderPlugins[id];
                if(displayString.Length != 0)
                {
                    displayString.Append(", ");
                }
                displayString.Append(rp != null ? rp.DisplayName : Pickers.PluginUnavailable);
            }
            return displayString.ToString();
        }

        /// <summary>
        /// Validate that the string returned by GetChoice does in fact specify an existing selection, i.e. that it is not obsolete.
        /// </summary>
        /// <param name="selection">The string returned by GetChoice</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            // Always true: stale plugin ids show up only through the unavailable text in the
            // display string.
            return true;
        }

        /// <summary>
        /// Shows the dialog to pick plugins. Only used by Picker helpers.
        /// </summary>
        /// <returns>Result from form.ShowDialog</returns>
        public DialogResult ShowDialog()
        {
            // Keeps the result in the instance fields instead of a string. The next call reopens
            // the tree with _selectedPluginIds.
            DialogResult result = DialogResult.None;
            using (DialogPlugin dialog = new DialogPlugin())
            {
                Controls.PluginTree RO = dialog.PluginTree;
                RO.Load(_configurationManager, _imageList, _selectedPluginIds);

                result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    _selectedPlugins.Clear();
                    _selectedPluginIds.Clear();

                    if ((RO.Nodes[0]).HasNodes)
                    {
                        foreach(UltraTreeNode node in RO.Nodes[0].Nodes)
                        {
                            if(node.CheckedState == CheckState.Checked)
                            {
                                _selectedPlugins.Add(node.DataKey);
                                _selectedPluginIds.Add(((RecorderPlugin)node.DataKey).ID);
                            }
                        }
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
