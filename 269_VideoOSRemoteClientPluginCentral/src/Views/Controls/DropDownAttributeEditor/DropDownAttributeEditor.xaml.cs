/*
 * Edits a search attribute value inside a drop-down. The IsEditing dependency property drives the
 * control. Setting it to true builds an edit control for the bound ISearchAttributeViewModel and
 * opens the drop-down; setting it to false closes the control and the drop-down and clears the
 * hosted content. IsEditing becomes false when the popup closes, when a closeable edit control
 * requests it, or when it is set from outside. It becomes true after load when the view model asks
 * to edit newly added attributes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Criteria;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.UI.Common.WPF.CustomControls;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.DropDownAttributeEditor
{
    /// <summary>
    /// Interaction logic for DropDownAttributeEditor.xaml
    /// </summary>
    public partial class DropDownAttributeEditor : UserControl
    {
        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true twice does not
        /// rebuild the control; any new value other than true calls CloseEdit.
        /// </summary>
        public static readonly DependencyProperty IsEditingProperty = DependencyProperty.Register(nameof(IsEditing), typeof(bool), typeof(DropDownAttributeEditor), new PropertyMetadata(false, (o, args) =>
        {
            if (Equals(true, args.NewValue))
            {
                ((DropDownAttributeEditor)o).OpenEdit();
            }
            else
            {
                ((DropDownAttributeEditor)o).CloseEdit();
            }
        }));

        public bool IsEditing
        {
            get => (bool)GetValue(IsEditingProperty);
            set => SetValue(IsEditingProperty, value);
        }

        private SearchFilterEditControl _editControl;

        /// <summary>
        /// Set by OpenEdit; it is null when the resolver found no editor for the attribute.
        /// </summary>
        [CanBeNull]
        public SearchFilterEditControl EditControl
        {
            get => _editControl;
            set
            {
                _editControl = value;
            }
        }

        public DropDownAttributeEditor()
        {
            InitializeComponent();
            // The drop-down closes itself on a click outside it, which ends the editing too.
            ((Popup)_editAttributeDropDown.Child).Closed += (sender, args) => IsEditing = false;
            // The DataContext must implement ISearchAttributeViewModel here, or the cast throws.
            Loaded += (sender, args) =>
            {
                var viewModel = (ISearchAttributeViewModel)DataContext;
                if (viewModel.AutoEditAttributeValueWhenAdded)
                {
                    // Posted through the dispatcher so the drop-down opens only after the Loaded
                    // handlers have returned.
                    Dispatcher.BeginInvoke(new Func<bool>(() => IsEditing = true));
                }
            };
        }

        private void CloseEdit()
        {
            EditControl?.Close();
            _editAttributeDropDown.IsDropDownOpen = false;

            // Clearing the content detaches the edit control from the drop-down so the next
            // OpenEdit can host a new one.
            _editContentControl.Content = null;
        }

        private void OpenEdit()
        {
            ISearchAttributeViewModel viewModel = DataContext as ISearchAttributeViewModel;

            // With no attribute view model as DataContext nothing opens, although IsEditing stays
            // true.
            if (viewModel != null)
            {
                var filterConfiguration = viewModel.SearchAttribute.GetFilterConfiguration();
                EditControl = SearchUserControlResolver.Instance.CreateSearchFilterEditControl(
                    filterConfiguration,
                    viewModel.SearchAttribute,
                    viewModel.AttributeValue,
                    viewModel.SearchDefinition.SearchScope);

                // No edit control exists for this configuration, so a placeholder view is shown
                // instead, and none of the sizing or wiring below applies.
                if (EditControl == null)
                {
                    _editContentControl.Content = new MissingSearchAttributeEditControlView();
                    _editAttributeDropDown.IsDropDownOpen = true;
                    return;
                }

                // Initialized before its display mode is read and before it is placed in the
                // drop-down.
                EditControl.Init();

                // Controls in FixedSizeExtended mode are stretched to the width available inside the drop down.
                if (EditControl.FilterConfiguration.DisplayMode == VideoOS.Platform.Search.FilterConfigurations.EditControlDisplayMode.FixedSizeExtended)
                {
                    // Example: a drop-down 300 wide, with borders of 1 and 1 and margins of 4 and
                    // 4, gives 300 - 8 - 2 = 290; a negative result, such as when ActualWidth is
                    // still 0, is clamped to 0.
                    var borderThickness = _editAttributeContainerBorder.BorderThickness.Left + _editAttributeContainerBorder.BorderThickness.Right;
                    var containerMargins = _editAttributeContainer.Margin.Left + _editAttributeContainer.Margin.Right;

                    var newControlWidth = _editAttributeDropDown.ActualWidth - containerMargins - borderThickness;
                    EditControl.Width = newControlWidth >= 0 ? newControlWidth : 0;
                }

                (EditControl as IWorkroomInjector)?.Initialize(viewModel.Workroom);

                if (EditControl is ICloseableFilterEditControl closeableEditControl)
                {
                    // A close request from the control goes through IsEditing, so the same
                    // CloseEdit path runs as for any other way of ending the edit.
                    closeableEditControl.CloseRequested += (sender, args) => IsEditing = false;
                }

                _editContentControl.Content = EditControl;
                // Passes false for disableVerticalScroll, so the scroll bar of a
                // multiple-selection control keeps its setting here.
                ApplyTypeSpecificProperties(EditControl, false);
                _editAttributeDropDown.IsDropDownOpen = true;
            }
        }

        /// <summary>
        /// Editor for attribute values of catalog type is placed inside a drop down menu, and sometimes requires special overrides to handle the vertical space limitations of the drop down menu
        /// </summary>
        internal static void ApplyTypeSpecificProperties(SearchFilterEditControl searchAttributeEditControl, bool disableVerticalScroll)
        {
            // Only MultipleSelectionAttributeEditControl gets special handling, and only when
            // disableVerticalScroll is true; every other control passes through unchanged.
            switch (searchAttributeEditControl)
            {
                case MultipleSelectionAttributeEditControl multiEditControl:
                    if (disableVerticalScroll)
                    {
                        multiEditControl.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
                    }

                    break;
                default:
                    break;
            }
        }
    }
}
