/*
 * Converts auto-export rules to and from WinForms ListView rows. Each rule becomes one row whose
 * columns follow the SubItems enum order. The visible text is a display string, while the Tag
 * keeps the original value. FromListViewItem therefore rebuilds most fields from Tags; only Name
 * and Duration are read back from text. ToListView appends a row per rule and logs rules that fail
 * to convert, and FromListView turns every row back into a new ExportRules.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.Exports
{
    public static class ExportRuleExtensions
    {
        /// <summary>
        /// Column indexes: the row's Text is index 0 (Name), and the added sub-items follow in this
        /// order. ToListViewItem and FromListViewItem must change together.
        /// </summary>
        public enum SubItems
        {
            Name,
            EventItem,
            EventType,
            CameraItem,
            Duration,
            ExportType,
            MultipleEventsConfig
        }

        public static ListViewItem ToListViewItem(this ExportRule rule)
        {
            var listViewItem = new ListViewItem();
            return rule.ToListViewItem(ref listViewItem);
        }

        /// <summary>
        /// Refills the given item in place and returns that same item; clearing first removes old
        /// columns so the new ones land at the SubItems indexes.
        /// </summary>
        public static ListViewItem ToListViewItem(this ExportRule rule, ref ListViewItem listViewItem)
        {
            listViewItem.SubItems.Clear();
            listViewItem.Text = rule.Name;
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, rule.EventItem.Name)
            {
                Tag = rule.EventItem
            });
            // The display name depends on the event item's kind as well as the event type, while
            // the Tag keeps the raw type string.
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, AutoExportRuleForm.GetEventDisplayName(rule.EventItem.FQID.Kind, rule.EventType))
            {
                Tag = rule.EventType
            });
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, rule.CameraItem.Name)
            {
                Tag = rule.CameraItem
            });
            // Duration has no Tag; FromListViewItem parses this text back with Convert.ToInt32,
            // e.g. "30" gives 30.
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, rule.DurationSeconds.ToString()));
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, AutoExportRuleForm.GetExportTypeDisplayName(rule.ExportType))
            {
                Tag = rule.ExportType
            });
            listViewItem.SubItems.Add(new ListViewItem.ListViewSubItem(listViewItem, AutoExportRuleForm.GetMultipleEventsDisplayName(rule.MultipleEventsConfig))
            {
                Tag = rule.MultipleEventsConfig
            });
            return listViewItem;
        }

        /// <summary>
        /// Returns null for a null item. The casts expect a row built by ToListViewItem; other Tag
        /// types throw InvalidCastException.
        /// </summary>
        public static ExportRule FromListViewItem(this ListViewItem listViewItem)
        {
            ExportRule item = null;
            if (listViewItem != null)
            {
                item = new ExportRule
                {
                    Name = listViewItem.SubItems[(int)SubItems.Name].Text,
                    EventItem = (VideoOS.Platform.Item)listViewItem.SubItems[(int)SubItems.EventItem].Tag,
                    EventType = (string)listViewItem.SubItems[(int)SubItems.EventType].Tag,
                    CameraItem = (VideoOS.Platform.Item)listViewItem.SubItems[(int)SubItems.CameraItem].Tag,
                    DurationSeconds = Convert.ToInt32(listViewItem.SubItems[(int)SubItems.Duration].Text),
                    ExportType = (string)listViewItem.SubItems[(int)SubItems.ExportType].Tag,
                    MultipleEventsConfig = (ExportMultipleEventsConfigTypes)listViewItem.SubItems[(int)SubItems.MultipleEventsConfig].Tag
                };
            }
            return item;
        }

        public static void ToListView(this ExportRules rules, ListView listView)
        {
            if (rules.Rules != null)
            {
                foreach (var rule in rules.Rules)
                {
                    // A rule that throws while being converted is logged and left out, so the
                    // remaining rules are still listed.
                    try
                    {
                        listView.Items.Add(rule.ToListViewItem());
                    }
                    catch (Exception e)
                    {
                        MobileDefinition.Log.Error("ExportRulesExtensions.ToListView", e.Message, null, true);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the row order of the ListView; each row goes through FromListViewItem.
        /// </summary>
        public static ExportRules FromListView(this ListView listView)
        {
            var rules = new List<ExportRule>();

            foreach (ListViewItem item in listView.Items)
            {
                rules.Add(FromListViewItem(item));
            }

            return new ExportRules
            {
                Rules = rules
            };
        }
    }
}
