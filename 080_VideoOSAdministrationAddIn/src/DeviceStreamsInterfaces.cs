/*
 * Declares the contracts for a device streams editor split into model, view, presenter and query,
 * plus grid, row, cell and plain control abstractions that the view exposes. The view hands out
 * its grid and error label only through these interfaces, so code written against them never
 * touches a concrete grid control. Commands join ICommand with INotifyPropertyChanged so that
 * changes to their Enabled and Visible state can be observed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    internal interface IControlView
    {
        /// <summary>
        /// Both members are set-only, so a caller can show, hide or relabel the control but cannot
        /// read either value back.
        /// </summary>
        bool Visible { set; }
        string Text { set; }
    }

    internal interface IDeviceStreamsCommand : ICommand, INotifyPropertyChanged
    {
        bool Enabled { get; }
        bool Visible { get; }
    }

    internal interface IDeviceStreamsModel
    {
        int MaxNoDevicesInCommonDisplay { get; }
        bool IsDirty { get; }
        Device[] Devices { get; set; }
        bool IsTabVisibleByProfile { get; }
        IFeatureManager FeatureManager { get; }
        Keys ModifierKeys { get; }
        void CheckServerGenericReadPermission();
        void EnsureDataLoadedByDevices(IEnumerable<Device> devices);
        void SetDirty();
    }

    internal interface IDeviceStreamsPresenter
    {
        /// <summary>
        /// Takes the layout event arguments as object, the same untyped value that
        /// IDeviceStreamsView.SetColumnHidden receives.
        /// </summary>
        void InitializeStreamGridLayout(object initializeLayoutEventArgs);
        void Init();
        bool AcceptControls(Device[] devices, IPHardware[] hardware, Recorder[] recorders, DeviceGroup[] deviceGroups);
        void Activate();
        void Deactivate();
        void RefreshData();
        bool ValidateAndSave();
        /// <summary>
        /// Identifies the changed cell by row index and column name, matching IGridRowView.Index
        /// and IGridCellView.ColumnName.
        /// </summary>
        void StreamGridCellChange(int rowIndex, string columnName);
        void SelectedStreamChanged();
        IDeviceStreamsCommand AddStreamCommand { get; }
        IDeviceStreamsCommand DeleteStreamCommand { get; }
        IDeviceStreamsCommand ShowStreamsXmlCommand { get; }
    }

    internal interface IDeviceStreamsQuery
    {
        DeviceStreams[] GetDeviceStreams();
        /// <summary>
        /// Takes DeviceStreams such as GetDeviceStreams returns and gives
        /// UserControlDeviceStreams.StreamRowData rows, the type RefreshStreamGridDataSource
        /// accepts and GetStreamGridDataSourceRows returns.
        /// </summary>
        UserControlDeviceStreams.StreamRowData[] GetAllStreams(DeviceStreams[] deviceStreams);
        bool RecordingTo(IEnumerable<UserControlDeviceStreams.StreamRowData> streams, string wellKnownRecordTo);
        bool MayHaveOldData();
        DateTime UtcNow { get; }
    }

    internal interface IDeviceStreamsView
    {
        void SetColumnHidden(string columnName, bool hidden, object initializeLayoutEventArgs);
        void RefreshStreamGridDataSource(IEnumerable<UserControlDeviceStreams.StreamRowData> streams);
        IEnumerable<UserControlDeviceStreams.StreamRowData> GetStreamGridDataSourceRows();
        void ShowMessageAsWarning(string text);
        DialogResult ShowMessageYesNoCancelButtons(string text);
        IGridControlView StreamsGrid { get; }
        IControlView ErrorLabel { get; }
    }

    /// <summary>
    /// Adds lookup by column name on top of the positional access by index from IReadOnlyList.
    /// </summary>
    internal interface IGridCellCollection : IReadOnlyList<IGridCellView>
    {
        IGridCellView this[string name] { get; }
    }

    internal interface IGridCellView
    {
        string ColumnName { get; }
        object Value { get; set; }
        object EditorValue { get; }
        string EditorText { get; }
        bool EditorEnabled { get; set; }
        int SelectedListItemIndex { get; }
        IEnumerable<string> ValueListTexts { get; }
    }

    internal interface IGridControlView
    {
        bool Enabled { set; }
        IReadOnlyList<IGridRowView> Rows { get; }
        bool HasSingleRowSelected { get; }
        /// <summary>
        /// Value lists are addressed by name; RefreshValueList takes key/value pairs, while
        /// GetValueListItems returns them as tuples of two strings.
        /// </summary>
        void RefreshValueList(string valueListName, IEnumerable<KeyValuePair<string, string>> items);
        IEnumerable<ValueTuple<string, string>> GetValueListItems(string valueListName);
        IGridRowView AddNewRow();
        void ExitEditMode();
        void DeleteSelectedRows();
    }

    internal interface IGridRowView
    {
        int Index { get; }
        IGridCellCollection Cells { get; }
    }
}
