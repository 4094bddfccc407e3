using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;
using System;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Picker for archive storages.
    /// </summary>
    public class PickerArchives :
        IPicker
    {
        /// <summary>
        /// Bring on this in the interface along with the GetDisplayString.
        /// I still find it more tidy to have the choice, because I want a standardized
        /// way of calling the pickers - so I do not want to needlessly combine multiple
        /// activities in the same method call.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetChoice(string selection)
        {
            //Node input
            ArchiveStorage[] list = {};
            // An empty selection opens the dialog with nothing checked.
            if (!string.IsNullOrEmpty(selection))
            {
                SourcesHelper inputlist = ConvertFromXml(selection);

                if (inputlist.SourceList.Length > 0)
                {
                    // Storages are fetched by the GUIDs stored in the XML so that the dialog can
                    // check the ones already chosen.
                    list =
                        StaticApp.App.VmoClient.Repositories.GetObjectsByIds<ArchiveStorage>(
                            inputlist.SourceListAsGuids, false);
                }
            }

            using (DialogArchiveStorages dialogArchiveStorage = new DialogArchiveStorages())
            {
                dialogArchiveStorage.SelectedArchiveStorages.AddRange(list);
                if (dialogArchiveStorage.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // OK with nothing checked stores an empty string rather than XML holding an
                    // empty list.
                    if (dialogArchiveStorage.SelectedArchiveStorages.Count == 0)
                    {
                        selection = string.Empty;
                    }
                    else
                    {
                        selection = ConvertToXml(dialogArchiveStorage.SelectedArchiveStorages.ToArray());
                    }
                }
            }
            // Cancel returns the incoming selection unchanged.
            return selection;
        }

        /// <summary>
        /// Gets the display string.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public string GetDisplayString(string selection)
        {
            string display = string.Empty;
            //display the name
            SourcesHelper list = ConvertFromXml(selection);
            // Names are joined with ", " in stored order, and a missing storage keeps its place as
            // the deleted text. For example, two IDs with the second one deleted give "Archive A,
            // " followed by the deleted text.
            for (int i = 0; i < list.SourceList.Length; i++)
            {
                if (display.Length > 0)
                    display += ", ";
                // Each entry must be a GUID string. new Guid throws otherwise, and nothing here
                // catches it.
                var id = new System.Guid(list.SourceList[i]);
                var archive = StaticApp.App.VmoClient.Repositories.GetObjectById<ArchiveStorage>(id, false);
                if (archive != null)
                {
                    display += archive.Name;
                }
                else
                {
                    display += Properties.Pickers.DeletedArchive;
                }
            }
            return display;
        }

        /// <summary>
        /// Validates the selection exists.
        /// </summary>
        /// <param name="selection">The selection.</param>
        /// <returns></returns>
        public bool ValidateSelectionExists(string selection)
        {
            //check existence of input object
            SourcesHelper inputlist = ConvertFromXml(selection);
            for (int i = 0; i < inputlist.SourceList.Length; i++)
            {
                var id = new System.Guid(inputlist.SourceList[i]);
                var nodeType = StaticApp.App.VmoClient.Repositories.GetObjectById<ArchiveStorage>(id, false);
                // Returns false at the first missing storage. A list with no IDs counts as valid.
                if (nodeType == null)
                {
                    return false;
                }
            }
            //OK - all nodes found
            return true;
        }

        /// <summary>Convert XML to the SourcesHelper class Function.</summary>
        /// <param name="xml">The XML.</param>
        /// <returns></returns>
		private static SourcesHelper ConvertFromXml(string xml)
        {
            return RuleXmlHelper.SourceXmlToLists(xml);
        }

        /// <summary>Convert SourcesHelper class to XML.</summary>
        /// <param name="archives">The archives.</param>
        /// <returns></returns>
		private static string ConvertToXml(ArchiveStorage[] archives)
        {
			// Storage IDs go in the first list and the second list stays empty. GetChoice reads
			// back only SourceList.
			string[] sourceList = new string[archives.Length];
            for (int i = 0; i < archives.Length; i++)
            {
                sourceList[i] = archives[i].Id.ToString();
            }
			SourcesHelper sourcesHelper = new SourcesHelper(sourceList, new string[0]);

            //Node output
            return RuleXmlHelper.SourceListToXml(sourcesHelper);
        }
    }
}
