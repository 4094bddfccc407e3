/*
 * Event arguments pairing a custom alarm filter with a list of server ids, both set at
 * construction and exposed read-only.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class FilterChangedArgs : EventArgs
    {
        #region Private fields

        List<ServerId> _servers;
        CustomAlarmFilter _filter;

        #endregion

        #region Constructor

        public FilterChangedArgs(CustomAlarmFilter filter, List<ServerId> servers)
        {
            _filter = filter;
            // The list reference is stored as passed, so later changes by the caller show through
            // Servers.
            _servers = servers;
        }
        #endregion

        #region public properties

        public CustomAlarmFilter Filter
        {
            get { return _filter; }
        }

        public List<ServerId> Servers
        {
            get { return _servers; }
        }

        #endregion
    }
}
