/*
 * A tree node for one custom alarm filter, whose header shows the filter name followed by the
 * alarm count summed across the filter's servers, or just the name in event mode. The constructor
 * records the filter's server ids, picks an icon for the current theme and builds the first
 * header. UpdateStatistics drops reports from servers outside the filter and stores each server's
 * value in a per-server map. It then rebuilds the header from that map, and ThemeChange swaps the
 * icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class FilterItemData : ItemData
    {
        /// <summary>
        /// Chooses which statistic is counted: 0 takes the Total statistic, and any other value
        /// takes the State statistic whose Number equals it.
        /// </summary>
        private int _state;
        private CustomAlarmFilter _filter;
        /// <summary>
        /// Guids of the servers the filter covers; reports from any server not in this set are
        /// ignored.
        /// </summary>
        private HashSet<Guid> _serverIds = new HashSet<Guid>();
        private string _name;
        private string _filterDetails = "";
        private ModeController.ViewMode _mode;
        
        // ServerId -> statistics value
        Dictionary<ServerId, int> _statistics = new Dictionary<ServerId, int>();

        public FilterItemData(int state, CustomAlarmFilter filter, string name, ModeController.ViewMode mode)
        {
            _mode = mode;
            _state = state;
            _filter = filter;
            _name = name;

            // Null entries in the filter's server list are skipped, so only real servers are
            // added.
            foreach (ServerId serverId in filter.Servers.Where(id => id != null))
            {
                _serverIds.Add(serverId.Id);
            }

            // The header needs _name and _mode, which are assigned above; with no statistics yet,
            // a count of 0 is shown.
            SetFilterImage();
            SetHeader();
        }

        public string Name
        {
            get {
                return _name;
            }
        }

        public CustomAlarmFilter Filter
        {
            get {
                return _filter;
            }
        }

        public Guid Id {
            get {
                return _filter.Id;
            }
        }

        public string FilterDetails
        {
            get
            {
                return _filterDetails;
            }
            set
            {
                _filterDetails = value;
                NotifyPropertyChanged("FilterDetails");
            }
        }

        /// <summary>
        /// Change to another theme
        /// </summary>
        public override void ThemeChange()
        {
            base.ThemeChange();
            SetFilterImage();
        }

        public void UpdateStatistics(ServerId serverId, VideoOS.Platform.Proxy.Alarm.Statistic[] stats)
        {

            if (stats != null)
            {
                if (!_serverIds.Contains(serverId.Id))
                {
                    return;
                }

                // In total mode the header is rebuilt for every Total statistic received, even
                // when the value has not changed.
                if (_state == 0)
                {
                    // default display of Nr of Alarms 
                    foreach (VideoOS.Platform.Proxy.Alarm.Statistic stat in stats)
                    {
                        if (stat.Type == VideoOS.Platform.Proxy.Alarm.StatisticType.Total)
                        {
                            // This branch stores the value and rebuilds the header with the new sum.
                            _statistics[serverId] = stat.Value;
                            SetHeader();
                        }
                    }
                }  
                else
                {
                    foreach (VideoOS.Platform.Proxy.Alarm.Statistic stat in stats)
                    {
                        // Returns after the first matching statistic that is new or changed; a
                        // match with the same value keeps the loop going and leaves the header
                        // alone.
                        if (stat.Type == VideoOS.Platform.Proxy.Alarm.StatisticType.State && stat.Number == _state)
                        {
                            if (!_statistics.ContainsKey(serverId))
                            {
                                _statistics.Add(serverId, stat.Value);
                                SetHeader();
                                return;
                            }
                            else
                            {
                                // Example: a stored 5 and a reported 5 change nothing, while a
                                // reported 6 replaces the value and rebuilds the header.
                                if (_statistics[serverId] != stat.Value)
                                {
                                    _statistics[serverId] = stat.Value;
                                    SetHeader();
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void SetFilterImage()
        {
            if (ClientControl.Instance.Theme.ThemeType == VideoOS.Platform.Client.ThemeType.Dark)
            {
                Image = LoadBitmap("alarm-filter-dark-16x16.png");
            }
            else
            {
                Image = LoadBitmap("alarm-filter-light-16x16.png");
            }
        }

        private void SetHeader()
        {
            // In event mode the header is the bare name without a count, since there are no
            // alarm statistics for events.
            if (_mode == ModeController.ViewMode.Event)
            {
                Header = _name;
            }
            else
            {
                int sum = 0;

                // Example: server A reporting 3 and server B reporting 4 give a sum of 7.
                foreach (int counter in _statistics.Values)
                {
                    sum += counter;
                }

                // The format string comes from the resources and receives the name and the sum.
                Header = String.Format(StringResources.FilterItemData_ItemNodeFormat, _name, sum);
            }
        }
    }
}
