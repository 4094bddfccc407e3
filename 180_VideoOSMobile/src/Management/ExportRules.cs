/*
 * Holds a list of export rules with an automatic-export flag and moves them to and from a property
 * dictionary. FillContent reads "ExportRulesCount" and builds that many ExportRule objects. Each
 * rule is filled from its own index and is given this object's ItemGetter, which must therefore be
 * set first. UpdateProperties writes the flag, the count and each rule at indexes 0 to n-1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Platform;

namespace VideoOS.Mobile.Management
{
    public class ExportRules
    {
        public const string MotionDetected = "Motion Detected";
        public const string MotionEnd = "Motion End";
        public const string ExternalEvent = "External Event";
        public const string OutputActivated = "Output Activated";
        public const string OutputDeactivated = "Output Deactivated";
        public const string InputActivated = "InputActivated";
        public const string InputDeactivated = "InputDeactivated";
        public const string InputActivatedXPCO = "Input Activated";
        public const string InputDeactivatedXPCO = "Input Deactivated";

        public const string DataBase = "DataBase";
        public const string AviFile = "AviFile";
        public const string MkvFile = "MkvFile";

        public ExportRule.ItemGetterDelegate ItemGetter;

        public IEnumerable<ExportRule> Rules { get; set; }

        public bool Enabled { get; set; }

        public ExportRules()
        {
        }

        public void FillContent(Dictionary<string, string> properties)
        {
            try
            {
                // A missing key leaves Enabled unchanged. Any value other than exactly "True"
                // gives false.
                Enabled = (properties["ExportAutomaticEnabled"] == "True");
            }
            catch { }

            try
            {
                List<ExportRule> rules = new List<ExportRule>();
                // A missing or non-numeric count throws, and Rules becomes an empty array. A
                // negative count is clamped, so "-3" yields no rules.
                int count = Convert.ToInt32(properties["ExportRulesCount"]);
                if (count < 0)
                {
                    count = 0;
                }
                // The indexes run from 0 to count-1, matching the order in which UpdateProperties
                // writes them.
                for (int i = 0; i < count; i++)
                {
                    ExportRule rule = new ExportRule()
                    {
                        ItemGetter = this.ItemGetter
                    };
                    rule.FillContent(properties, i);
                    rules.Add(rule);
                }
                Rules = rules;
            }
            catch (Exception)
            {
                Rules = new ExportRule[0];
            }
        }

        public void FillContent(Item item)
        {
            if (item != null)
            {
                FillContent(item.Properties);
            }
        }

        public void UpdateProperties(Dictionary<string, string> properties)
        {
            properties["ExportAutomaticEnabled"] = (Enabled ? "True" : "False");

            // Rules must be non-null. Keys for indexes at or beyond the new count are not removed,
            // but FillContent never reads them.
            properties["ExportRulesCount"] = Rules.Count().ToString();
            int i = 0;
            foreach (ExportRule rule in Rules)
            {
                rule.UpdateItem(properties, i);
                i++;
            }
        }

        public void UpdateItem(Item item)
        {
            UpdateProperties(item.Properties);
        }
    }
}
