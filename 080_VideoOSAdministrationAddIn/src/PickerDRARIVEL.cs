/*
 * Picks DRARIVEL objects and object groups for a rule and stores them as rule source XML, with one
 * list for single-item GUIDs and one for group GUIDs. ConvertFromXml and ConvertToXml translate
 * between that XML and GUID sequences through RuleXmlHelper. Every public method parses the
 * selection first, then looks each GUID up with VmoDRARIVELHelper under the filters given at
 * construction. GetChoice drops IDs that no longer resolve before showing DialogDRARIVEL.
 * GetDisplayString labels each ID or marks it deleted, and ValidateSelectionExists fails on the
 * first ID that does not resolve.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class PickerDRARIVEL : IPicker
    {
        IEnumerable<DRARIVELFilter> _drarivelFilters;
        /// <summary>
        /// Passed to the dialog, and also chooses the lowercase word inserted into the deleted-item
        /// texts.
        /// </summary>
        bool _sourcePicker;
        private ImageList _imageList;

        public PickerDRARIVEL(IEnumerable<DRARIVELFilter> drarivelFilters, bool sourcePicker, ImageList imageList)
        {
            // A null filter set becomes an empty array, so lookups and the dialog always receive a
            // sequence.
            _drarivelFilters = drarivelFilters ?? new DRARIVELFilter[] { };
            _sourcePicker = sourcePicker;
            _imageList = imageList;
        }

        public string GetChoice(string selection)
        {
            using (var dialog = new DialogDRARIVEL())
            {
                IEnumerable<Guid> singleItems = new Guid[] { };
                IEnumerable<Guid> groupItems = new Guid[] { };

                // An empty selection opens the dialog with nothing selected and skips XML parsing.
                if (!String.IsNullOrEmpty(selection))
                {
                    ConvertFromXml(selection, out singleItems, out groupItems);

                    var newSingleItems = new List<Guid>();
                    var newGroupItems = new List<Guid>();

                    // Pruning keeps only IDs that still resolve under the current filters. For
                    // example, groups {A, B} where B was deleted open the dialog with only A
                    // selected.
                    foreach (var targetItem in groupItems)
                    {
                        if (VmoDRARIVELHelper.GetObjectGroup(targetItem, _drarivelFilters) != null)
                        {
                            newGroupItems.Add(targetItem);
                        }
                    }

                    foreach (var targetItem in singleItems)
                    {
                        if (VmoDRARIVELHelper.GetObject(targetItem, _drarivelFilters) != null)
                        {
                            newSingleItems.Add(targetItem);
                        }
                    }

                    singleItems = newSingleItems;
                    groupItems = newGroupItems;
                }

                dialog.SourcePicker = _sourcePicker;
                dialog.DRARIVELFilters = _drarivelFilters;
                dialog.ImageList = _imageList;
                dialog.SelectedSingleItems = singleItems;
                dialog.SelectedGroupItems = groupItems;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // OK with nothing selected stores an empty string rather than XML with empty
                    // lists. Cancel returns the selection unchanged, including any pruned IDs,
                    // because pruning only changed the dialog's input.
                    if (!dialog.SelectedSingleItems.Any() && !dialog.SelectedGroupItems.Any())
                    {
                        selection = string.Empty;
                    }
                    else
                    {
                        selection = ConvertToXml(dialog.SelectedSingleItems, dialog.SelectedGroupItems);
                    }
                }
            }

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            ConvertFromXml(selection, out var singleItems, out var groupItems);
            var displayStrings = new List<string>();

            // Groups are listed before single items, and all labels are joined with ", ".
            foreach (var groupItemId in groupItems)
            {
                var updatedObjectGroup = VmoDRARIVELHelper.GetObjectGroup(groupItemId, _drarivelFilters);

                if (updatedObjectGroup != null)
                {
                    displayStrings.Add(DRARIVELTree.BuildDrarivelObjectGroupNode(updatedObjectGroup).Text);
                }
                else
                {
                    // When _sourcePicker is true the deleted-group text gets the lowercase target
                    // word, and otherwise the source word.
                    displayStrings.Add(string.Format(CultureInfo.InvariantCulture, Pickers.DeletedDRARIVELGroup, _sourcePicker ? Pickers.TargetLowercase : Pickers.SourceLowercase));
                }
            }
            foreach (var singleId in singleItems)
            {
                var updatedObject = VmoDRARIVELHelper.GetObject(singleId, _drarivelFilters);

                if (updatedObject != null)
                {
                    displayStrings.Add(DRARIVELTree.BuildDrarivelObjectNode(updatedObject).Text);
                }
                else
                {
                    displayStrings.Add(string.Format(CultureInfo.InvariantCulture, Pickers.DeletedDRARIVELSingle, _sourcePicker ? Pickers.TargetLowercase : Pickers.SourceLowercase));
                }
            }
            return string.Join(", ", displayStrings);
        }

        public bool ValidateSelectionExists(string selection)
        {
            // With no parsed IDs both loops are skipped and the result is true.
            ConvertFromXml(selection, out var singleItems, out var groupItems);

            foreach (var item in groupItems)
            {
                if (VmoDRARIVELHelper.GetObjectGroup(item, _drarivelFilters) == null)
                {
                    return false;
                }
            }

            foreach (var item in singleItems)
            {
                if (VmoDRARIVELHelper.GetObject(item, _drarivelFilters) == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Entries that are not valid GUIDs are skipped without error, so a source list of "abc"
        /// plus one valid GUID yields one item. Duplicates are kept.
        /// </summary>
        private static void ConvertFromXml(string xml, out IEnumerable<Guid> singleItems, out IEnumerable<Guid> groupItems)
        {
            var singleitemList = new List<Guid>();
            var groupItemList = new List<Guid>();

            var sources = RuleXmlHelper.SourceXmlToLists(xml);
            foreach (var source in sources.SourceList)
            {

                Guid parsedGuid;
                if (Guid.TryParse(source, out parsedGuid))
                {
                    singleitemList.Add(parsedGuid);
                }
            }
            foreach (var source in sources.GroupList)
            {

                Guid parsedGuid;
                if (Guid.TryParse(source, out parsedGuid))
                {
                    groupItemList.Add(parsedGuid);
                }
            }
            singleItems = singleitemList;
            groupItems = groupItemList;
        }

        /// <summary>
        /// Guid.ToString writes the default hyphenated 36-character form, and the input order is
        /// kept in both lists.
        /// </summary>
        private static string ConvertToXml(IEnumerable<Guid> singleItems, IEnumerable<Guid> groupItems)
        {
            var filteredSingleItems = new List<string>();
            var filteredGroupItems = new List<string>();

            foreach (var singleItem in singleItems)
            {
                filteredSingleItems.Add(singleItem.ToString());
            }
            foreach (var groupItem in groupItems)
            {
                filteredGroupItems.Add(groupItem.ToString());
            }

            return RuleXmlHelper.SourceListToXml(new SourcesHelper(filteredSingleItems.ToArray(), filteredGroupItems.ToArray()));
        }
    }
}
