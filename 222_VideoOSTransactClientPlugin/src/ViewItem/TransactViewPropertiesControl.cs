/*
 * Shows a view item's settings as a stacked form and writes every change straight back to the
 * TransactViewItemManager. The constructor lays out the labelled controls. Init then loads the
 * sources and copies the manager's current values into the controls. It attaches the change
 * handlers only after that, so loading writes nothing back, and each call to Init attaches them
 * again. Changing the source stores its object id and refills both camera lists from that source's
 * related cameras, reselecting the manager's stored camera ids.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Transact.ClientPlugin.Resources;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;

namespace VideoOS.Transact.ClientPlugin.ViewItem
{
    /// <summary>
    /// The view item's setup panel: its transaction source, whether and where its cameras show, and
    /// which of the source's related cameras they are. Each choice is written to the view item manager.
    /// </summary>
    public class TransactViewPropertiesControl : UserControl
    {
        /// <summary>
        /// The form's one layout container, which AddRow and the constructor append to, so the
        /// constructor's call order is the order shown on screen.
        /// </summary>
        private readonly StackPanel _panel = new StackPanel { Margin = new Thickness(4) };
        private readonly ComboBox _sourceComboBox = new ComboBox { DisplayMemberPath = nameof(Item.Name) };
        private readonly CheckBox _showCamerasCheckBox = new CheckBox { Content = Strings.TransactViewPropertiesControl_ShowCameras };
        /// <summary>
        /// The alignment and camera lists hold key/value options made by Option: the text shown is
        /// Value, and SelectedValue yields Key, a boxed Dock or Guid.
        /// </summary>
        private readonly ComboBox _alignmentComboBox = new ComboBox { DisplayMemberPath = "Value", SelectedValuePath = "Key" };
        private readonly ComboBox _firstCameraComboBox = new ComboBox { DisplayMemberPath = "Value", SelectedValuePath = "Key" };
        private readonly ComboBox _secondCameraComboBox = new ComboBox { DisplayMemberPath = "Value", SelectedValuePath = "Key" };
        private TransactViewItemManager _viewItemManager;

        public TransactViewPropertiesControl()
        {
            AddRow(Strings.TransactViewPropertiesControl_Source, _sourceComboBox);
            _panel.Children.Add(_showCamerasCheckBox);
            AddRow(Strings.TransactViewPropertiesControl_Alignment, _alignmentComboBox);
            AddRow(Strings.TransactViewPropertiesControl_FirstCamera, _firstCameraComboBox);
            AddRow(Strings.TransactViewPropertiesControl_SecondCamera, _secondCameraComboBox);
            _alignmentComboBox.ItemsSource = new[]
            {
                Option(Dock.Top, Strings.TransactViewPropertiesControl_AlignmentTop),
                Option(Dock.Bottom, Strings.TransactViewPropertiesControl_AlignmentBottom),
                Option(Dock.Left, Strings.TransactViewPropertiesControl_AlignmentLeft),
                Option(Dock.Right, Strings.TransactViewPropertiesControl_AlignmentRight),
            };
            Content = _panel;
        }

        public void Init(TransactViewItemManager viewItemManager, TransactSourceItemManager itemManager)
        {
            _viewItemManager = viewItemManager;
            // Sources are sorted by name with the platform's numeric string comparison, which the
            // nested Comparer class wraps as an IComparer.
            _sourceComboBox.ItemsSource = itemManager.GetItems().OrderBy(i => i.Name, Comparer.NumericStrings).ToList();
            // The stored source id may match no item. The selection is then null, no source shows,
            // and FillCameras gets null, which leaves both camera lists without cameras.
            _sourceComboBox.SelectedItem = itemManager.GetItems().FirstOrDefault(i => i.FQID.ObjectId == viewItemManager.SelectedSource);
            _showCamerasCheckBox.IsChecked = viewItemManager.ShowCameras;
            _alignmentComboBox.SelectedValue = viewItemManager.CameraPosition;
            FillCameras(_sourceComboBox.SelectedItem as TransactSourceItem);

            _sourceComboBox.SelectionChanged += (s, e) => SourceChanged();
            _showCamerasCheckBox.Click += (s, e) => _viewItemManager.ShowCameras = _showCamerasCheckBox.IsChecked == true;
            _alignmentComboBox.SelectionChanged += (s, e) => _viewItemManager.CameraPosition = (Dock)_alignmentComboBox.SelectedValue;
            // No selection gives a null SelectedValue, which is stored as Guid.Empty.
            _firstCameraComboBox.SelectionChanged += (s, e) => _viewItemManager.FirstCameraSelection = (Guid?)_firstCameraComboBox.SelectedValue ?? Guid.Empty;
            _secondCameraComboBox.SelectionChanged += (s, e) => _viewItemManager.SecondCameraSelection = (Guid?)_secondCameraComboBox.SelectedValue ?? Guid.Empty;
        }

        private void SourceChanged()
        {
            var source = _sourceComboBox.SelectedItem as TransactSourceItem;
            // Clearing the source stores Guid.Empty as the source id.
            _viewItemManager.SelectedSource = source?.FQID.ObjectId ?? Guid.Empty;
            FillCameras(source);
        }

        private void FillCameras(TransactSourceItem source)
        {
            // Each related camera id is looked up in the configuration as a camera, and ids that
            // return null are dropped, so a camera that cannot be found never appears. With no
            // source the list is empty.
            var cameras = (source?.RelatedCameras ?? Enumerable.Empty<Guid>().ToList().AsReadOnly())
                .Select(id => Platform.Configuration.Instance.GetItem(id, Kind.Camera))
                .Where(camera => camera != null)
                .Select(camera => Option(camera.FQID.ObjectId, camera.Name))
                .ToList();
            _firstCameraComboBox.ItemsSource = cameras;
            _firstCameraComboBox.SelectedValue = _viewItemManager.FirstCameraSelection;
            // The second list starts with a no-second-camera entry keyed Guid.Empty, so a stored
            // Guid.Empty selects it. The first list has no such entry, so Guid.Empty there leaves
            // nothing selected.
            _secondCameraComboBox.ItemsSource = new[] { Option(Guid.Empty, Strings.TransactViewPropertiesControl_NoSecondCamera) }.Concat(cameras).ToList();
            _secondCameraComboBox.SelectedValue = _viewItemManager.SecondCameraSelection;
        }

        private void AddRow(string label, Control control)
        {
            _panel.Children.Add(new Label { Content = label });
            _panel.Children.Add(control);
        }

        private static System.Collections.Generic.KeyValuePair<object, string> Option(object key, string text)
        {
            return new System.Collections.Generic.KeyValuePair<object, string>(key, text);
        }

        private static class Comparer
        {
            public static readonly System.Collections.Generic.IComparer<string> NumericStrings = System.Collections.Generic.Comparer<string>.Create(VideoOS.Platform.Util.Sort.NumericStringCompare);
        }
    }
}
