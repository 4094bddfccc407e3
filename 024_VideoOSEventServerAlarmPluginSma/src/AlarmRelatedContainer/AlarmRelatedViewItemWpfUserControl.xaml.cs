/*
 * Hosts a map control and a smart map control in one view item and wires them to the view model.
 * Init creates both controls and places them in their XAML content holders. Only then does it hand
 * their window ids, with a retriever id built from this window, to the view model; the ids exist
 * only after the controls are created. Close disposes the view model first, unregistering its
 * receivers before the map controls they post to are closed and released.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    /// <summary>
    ///     Interaction logic for AlarmRelatedViewItemWpfUserControl.xaml
    /// </summary>
    public partial class AlarmRelatedViewItemWpfUserControl : ViewItemWpfUserControl
    {
        private readonly IAlarmRelatedViewItemViewModel _alarmRelatedViewItemViewModel;
        private ViewControl _mapViewViewControl;
        private ViewControl _gisMapViewViewControl;
        public AlarmRelatedViewItemWpfUserControl(IAlarmRelatedViewItemViewModel alarmRelatedViewItemViewModel)
        {
            InitializeComponent();

            _alarmRelatedViewItemViewModel = alarmRelatedViewItemViewModel;
            DataContext = _alarmRelatedViewItemViewModel;
        }

        public override void Init()
        {
            base.Init();

            _mapViewViewControl = CreateRelatedControl(new MapViewControlItem(0, Guid.Empty)
            {
                AlarmAutoChange = true
            });
            MapContentHolder.Content = _mapViewViewControl;

            _gisMapViewViewControl = CreateRelatedControl(new GisMapViewControlItem(0)
            {
                IsLocationSelectorVisible = false,
                IsBackButtonVisible = false,
                IsHomeButtonVisible = false,
                IsReCenterButtonVisible = true,
            });
            GisMapContentHolder.Content = _gisMapViewViewControl;

            var retrieverId =
                AlarmManagementMessageRetriever.BuildRetrieverId(WindowInformation);

            _alarmRelatedViewItemViewModel.Init(retrieverId, _mapViewViewControl.WindowId, _gisMapViewViewControl.WindowId);
        }

        public override void Close()
        {
            _alarmRelatedViewItemViewModel.Dispose();
            _mapViewViewControl?.Close();
            _gisMapViewViewControl?.Close();
            
            _mapViewViewControl = null;
            _gisMapViewViewControl = null;
            // The holders are cleared after the controls close, so this control keeps no reference
            // to them.
            MapContentHolder = null;
            GisMapContentHolder = null;
            
            base.Close();
        }

        private ViewControl CreateRelatedControl(ViewControlItem instance)
        {
            // Each control is built as a single item in a 500 by 500 rectangle. It is bound to
            // this view item's WindowInformation, the same window the retriever id is built from.
            return ClientControl.Instance.GenerateViewControl(
                new List<ViewControlItem> { instance },
                new List<Rectangle> { new Rectangle(0, 0, 500, 500) }, WindowInformation);
        }
    }
}
