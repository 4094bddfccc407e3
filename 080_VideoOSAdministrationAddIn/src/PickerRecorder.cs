/*
 * Lets a rule editor pick either all recording servers or a set of individual recorders, and
 * stores the pick as rule source XML built through RuleXmlHelper. Picking all servers is written
 * as a group list holding only the tree root's key, with an empty source list. Individual picks
 * are written as a source list of recorder IDs with an empty group list. All three public methods
 * first test for a single group equal to RecorderGroupings.AllRecordingServers, and only otherwise
 * read source ids. An empty string, not empty XML, stands for no recorder chosen.
 */
using System;
using Infragistics.Win.UltraWinTree;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Controls;
using System.Collections.Generic;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for device right click rule editor
    /// </summary>
    public class PickerRecorder : IPicker
    {
        /// <summary>
        /// Resolves recorder Guids to Recorder objects for preselection, display text and
        /// validation.
        /// </summary>
        ConfigurationManager configurationManager;
        ImageList imageList;

        /// <summary>
        /// Create a Picker for selecting Recorder or groups of Recorders
        /// </summary>
        /// <param name="configurationManager">ConfigurationManager for accessing recorder configuration</param>
        /// <param name="imageList">Images for overlay</param>
        public PickerRecorder(ConfigurationManager configurationManager, ImageList imageList)
        {
            this.imageList = imageList;
            this.configurationManager = configurationManager;
        }

        
        #region IPicker Members

        /// <summary>
        /// Show a selection dialog, using selection as last selection
        /// </summary>
        /// <param name="selection">previous selection</param>
        /// <returns>New selection, unchanged if user cancelled</returns>
        public string GetChoice(string selection)
        {
            using(DialogRecorders dialog = new DialogRecorders())
            {
                // The tree is loaded before any preselection, so the recorder nodes exist when
                // CheckRecorderNode is called.
                Controls.RecorderOnlyTree RO = dialog.RecorderOnlyTree;
                RO.Load(configurationManager, imageList);

                if (!string.IsNullOrEmpty(selection))
                {
                    SourcesHelper helper = ConvertFromXml(selection);
                    // The all-servers form is a group list with exactly one entry equal to
                    // AllRecordingServers. Guid.Parse throws if that single entry is not a Guid.
                    if (helper.GroupList.Length == 1 &&
                        RecorderGroupings.AllRecordingServers == Guid.Parse(helper.GroupList[0]))
                    {
                        RO.CheckRecorderNode(null);
                    }
                    else
                    {
                        foreach (Guid id in helper.SourceListAsGuids)
                        {
                            // A recorder deleted since yields null from this lookup and is
                            // skipped.
                            Recorder r = configurationManager.Recorders[id];
                            if (r != null)
                                RO.CheckRecorderNode(r);
                        }
                    }
                }

                if(dialog.ShowDialog() == DialogResult.OK )
                {
                    ArrayList recorders = new ArrayList();
                    // A checked root wins. The method returns at once with group XML built from
                    // the root key, and the child check states are ignored.
                    if(RO.Nodes[0].CheckedState == CheckState.Checked)
                    {
                        return ConvertAllRecordersGroupToXml(RO.Nodes[0].Key);
                    }
                    else
                    {
                        foreach(UltraTreeNode node in RO.Nodes[0].Nodes)
                        {
                            if(node.CheckedState == CheckState.Checked)
                            {
                                // The Tags collected here must be Recorder objects, because
                                // ToArray(typeof(Recorder)) below needs every element to be of
                                // that type.
                                recorders.Add(node.Tag);
                            }
                        }
                    }
                
                    // With no recorder checked the result is an empty string, so the rule holds no
                    // source XML at all.
                    if(recorders.Count > 0)
                    {
                        selection = ConvertToXml((Recorder[])recorders.ToArray(typeof(Recorder)));
                    }
                    else
                    {
                        selection = string.Empty;
                    }
                }
            }
            // Reached on cancel with the incoming selection unchanged, or on OK with the new XML
            // or an empty string.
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
            SourcesHelper helper = ConvertFromXml(selection);
            // The all-servers form is handled before the source list, so its display text is a
            // single fixed string.
            if (helper.GroupList.Length == 1 &&
                RecorderGroupings.AllRecordingServers == Guid.Parse(helper.GroupList[0]))
                return Pickers.AllRecordingServers;

            // Names are joined with ", ". For example, recorders A and B with B deleted display as
            // "A, " followed by the DeletedRecorder text.
            for (int i = 0; i < helper.SourceList.Length; i++)
            {
                if(displayString.Length != 0)
                {
                    displayString.Append(", ");
                }
                // new Guid throws if a source entry is not Guid text.
                Recorder recorder = configurationManager.Recorders[new Guid(helper.SourceList[i])];
                if (recorder != null)
                {
                    displayString.Append(recorder.Name);
                }
                else
                {
                    displayString.Append(Pickers.DeletedRecorder);
                }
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
            SourcesHelper helper = ConvertFromXml(selection);
            if (helper.GroupList.Length == 1 &&
                RecorderGroupings.AllRecordingServers == Guid.Parse(helper.GroupList[0]))
            {
                return true;
            }

            // Any one missing recorder makes the whole selection invalid. An empty source list,
            // with no all-servers group, still returns true.
            for (int i = 0; i < helper.SourceList.Length; i++)
            {
                Recorder recorder = configurationManager.Recorders[new Guid(helper.SourceList[i])];
                if (recorder == null) return false;
            }
            
            return true;
        }

        #endregion

        #region Private Methods

        static private SourcesHelper ConvertFromXml(string xml)
        {
            return RuleXmlHelper.SourceXmlToLists(xml);
        }

        /// <summary>
        /// The source list keeps the array order, which is the order of the checked tree children,
        /// and the group list is left empty.
        /// </summary>
        static private string ConvertToXml(Recorder[] recorders)
        {
            string[] sourcelist = new string[recorders.Length];
            string[] grouplist = new string[]{};

            for(int i = 0; i < recorders.Length; i++)
            {
                sourcelist[i] = recorders[i].ID.ToString();
            }

            return RuleXmlHelper.SourceListToXml(new SourcesHelper(sourcelist, grouplist));
        }
        /// <summary>
        /// Builds XML with an empty source list and a one-entry group list holding the given root
        /// node key.
        /// </summary>
        static private string ConvertAllRecordersGroupToXml(string allRecordersGroup)
        {
            string[] sourcelist = new string[] { };
            var gp = new List<string>{ allRecordersGroup };

            return RuleXmlHelper.SourceListToXml(new SourcesHelper(sourcelist, gp.ToArray()));
        }
        #endregion

    }
}
