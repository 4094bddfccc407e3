// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using Microsoft.Win32;

namespace VideoOS.Diagnostics.Tools.Core
{
    /// <summary>Enum values and the texts of their Description attributes.</summary>
    public static class EnumHelper
    {
        public static string GetDescription(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description;
        }

        public static T GetValueFromDescription<T>(string description) where T : struct
        {
            foreach (T value in Enum.GetValues(typeof(T)))
                if (GetDescription((Enum)(object)value) == description)
                    return value;
            throw new ArgumentException("No value of " + typeof(T).Name + " has the description " + description, nameof(description));
        }
    }
}

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class ControlHelper
    {
        public const string NoInformationAvailable = "No information available";

        public static void DisplayNoInformationAvailable(IEnumerable<TextBlock> textBlocks)
        {
            foreach (var textBlock in textBlocks)
                textBlock.Text = NoInformationAvailable;
        }

        /// <summary>
        /// Hides the grid and disables the tab when there is nothing to show, and answers whether it
        /// did; otherwise shows them.
        /// </summary>
        public static bool DisableControl(TabControl tabControl, TabItem tabItem, Control control, IEnumerable items)
        {
            bool empty = items == null || !items.Cast<object>().Any();
            tabItem.IsEnabled = !empty;
            control.Visibility = empty ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            if (empty && tabControl.SelectedItem == tabItem)
                tabControl.SelectedIndex = 0;
            return empty;
        }

        /// <summary>Fills a grid with one column for each key of the rows.</summary>
        public static void FillDataGrid(DataGrid dataGrid, IEnumerable<Dictionary<string, string>> rows)
        {
            var list = rows.ToList();
            dataGrid.AutoGenerateColumns = false;
            dataGrid.Columns.Clear();
            foreach (var key in list.SelectMany(r => r.Keys).Distinct())
                dataGrid.Columns.Add(new DataGridTextColumn { Header = key, Binding = new Binding("[" + key + "]") });
            dataGrid.ItemsSource = list;
        }
    }

    public static class RegistryHelper
    {
        /// <summary>The product key the installer left in the registry, or empty.</summary>
        public static string GetProductKeyFromRegistry()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\VideoOS\Server\Common"))
                    return key?.GetValue("ProductKey") as string ?? string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
