using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.Transact.Cache;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// The container class used for holding matches. 
    /// 
    /// @remarks This class is used by classes external to the plugin.
    /// </summary>
    public class SearchMatchListItem
    {
        internal TransactionLine Line { get; private set; }
        internal IApplicationController ApplicationController { get; private set; }
        // This override is for the displaying the item in the combobox
        public override string ToString()
        {
            // Shows the line's timestamp in the client's selected time zone, day first with
            // milliseconds, so entries sort and read alike in the combo box.
            return TimeZoneInfo.ConvertTime(Line.TimeStamp, ApplicationController.TimeZoneManager.SelectedTimeZone).ToString("dd-MM-yyyy HH:mm:ss.fff");
        }

        /// <summary>
        /// Both arguments are stored as given; ToString dereferences both, so neither may be null.
        /// </summary>
        internal SearchMatchListItem(IApplicationController applicationController, TransactionLine line)
        {
            ApplicationController = applicationController;
            Line = line;
        }
    }
}
