/*
 * Holds the cover-page content that FrontPage reads through IFrontpageData: title, image, filter
 * rows, an optional faulted-servers entry and downtime rows. The constructor stores each argument
 * as given, with no null checks and no copies of the sequences. Every property can later be
 * replaced through its setter. FrontPage skips the filter, faulted-server and downtime blocks when
 * their values are null, so null is accepted for those three.
 */
using System.Collections.Generic;
using System.Drawing;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;
using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{    
    public class FrontpageData : IFrontpageData
    {
        private Image _image; 
        private string _title;
        private IEnumerable<ExportFilterData> _filterData;
        private IEnumerable<ExportFilterData> _downtimeData;
        private ExportFilterData _faultedServers;
        
        public FrontpageData(string title, Image image, IEnumerable<ExportFilterData> filterData, ExportFilterData faultedServers, IEnumerable<ExportFilterData> downtimeData)
        {
            _image = image;
            _title = title;
            _filterData = filterData;
            _downtimeData = downtimeData;
            _faultedServers = faultedServers;
        }

        public Image Image { get { return _image; } set { _image = value; } }

        public string Title { get { return _title; } set { _title = value; } }

        public IEnumerable<ExportFilterData> FilterData { get { return _filterData; } set { _filterData = value; } }

        public IEnumerable<ExportFilterData> DowntimeData { get { return _downtimeData; } set { _downtimeData = value; } }

        public ExportFilterData FaultedServers { get { return _faultedServers; } set { _faultedServers = value; } }
    }
}
