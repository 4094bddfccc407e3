/*
 * Modal dialog shown when the target map already has devices placed. It lists their names as
 * numbered entries and lets the user choose Keep or Update. Names come from the name attribute of
 * each given XElement and go into IndexValueList with 1-based indices for the view. As in the
 * other flow dialogs, the system menu is removed and every close is cancelled until a button is
 * pressed. Keep gives the caller true from ShowDialog and Update gives false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Xml.Linq;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using static VideoOS.RemoteClient.Application.UI.Common.MessageBoxWithList.ViewModels.MessageBoxWithListViewModel;
using VideoOS.RemoteClient.Plugin.GisMap.resources;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow
{
    public partial class PositionMapAlreadyHasDevices : VideoOSDialog
    {
        private const int GWL_STYLE = -0x10;

        private const int WS_SYSMENU = 0x00080000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Filled once in the constructor. Each entry pairs a 1-based position with a device name,
        /// in the order the elements were given.
        /// </summary>
        public List<IndexValue> IndexValueList { get; } = new();

        private bool _validateClosing = true;

        internal PositionMapAlreadyHasDevices(IList<XElement> devicesOnMap)
        {
            InitializeComponent();
            Closing += OnClosing;
            Loaded += OnLoaded;
            Owner = System.Windows.Application.Current.MainWindow;

            // Runs after InitializeComponent, because EnumerateDevicesAlreadyPlacedOnMap sets
            // BlockHeader1, which exists only once the XAML is loaded.
            List<string> itemNames = EnumerateDevicesAlreadyPlacedOnMap(devicesOnMap);
            FillIndexValueList(itemNames);
        }

        private void OnClosing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_validateClosing)
            {
                e.Cancel = true;
            }
        }

        //Keep this otherwise its behaviors makes horizonatal size smaller that the content
        void OnLoaded(object sender, RoutedEventArgs e)
        {
            var handle = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU hides the system menu and title-bar close button.
            SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);

            Window.Measure(new Size(double.PositiveInfinity, Height));
            Window.Measure(new Size(Width, double.PositiveInfinity));
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            // Cleared before DialogResult, since setting DialogResult closes the window and
            // OnClosing would cancel that close.
            _validateClosing = false;
            // False here means Update was chosen, not a cancel.
            DialogResult = false;
        }

        private void KeepButton_Click(object sender, EventArgs e)
        {
            _validateClosing = false;
            DialogResult = true;
        }

        private void GuideLink_Click(object sender, EventArgs e)
        {
            //Analytics
            ClientControl.Instance.TelemetryClient.TrackEvent("LegacyMapMigration Position map already has devices help clicked");

            ApplicationController.ShowHelp(68);
        }

        private List<string> EnumerateDevicesAlreadyPlacedOnMap(IList<XElement> devicesOnMap)
        {
            List<string> itemNames = new();
            foreach (var d in devicesOnMap)
            {
                // Every element must carry a name attribute, or the null-forgiving access throws a
                // NullReferenceException.
                itemNames.Add(d.Attribute("name")!.Value);
            }

            // The header comes from a fixed resource string and does not depend on the device
            // list.
            BlockHeader1.Text = Strings.AddLegacyMapFlowDialogPositionMapAlreadyHasDevicesTitle;

            return itemNames;
        }

        private void FillIndexValueList(IEnumerable<string> items)
        {
            // Example: names X and Y give entries 1 X and 2 Y. An empty list leaves IndexValueList
            // empty.
            for (int i = 0; i < items.Count(); i++)
            {
                IndexValueList.Add(new IndexValue { Index = i + 1, Value = items.ElementAt(i) });
            }
        }
    }
}
