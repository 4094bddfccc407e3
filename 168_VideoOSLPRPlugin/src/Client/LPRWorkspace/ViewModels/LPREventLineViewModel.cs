/*
 * Wraps one LPR event line for display in the workspace's event list, exposing its plate number,
 * country, camera and list name as properties that raise change notifications. A line counts as
 * unlisted when its message id is the unregistered-plate constant, or when the id is empty and the
 * message equals the English unregistered-plate text. List properties are built from the cached
 * list definition in the constructor when plate info is given; otherwise GetListPropertiesAsync
 * fetches them once from the server and keeps them. The static OrderItems supplies the sort used
 * by the observable cache, and Update copies display fields from a newer instance of the same
 * line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Utils;
using VideoOS.Platform.Proxy.Alarm;
using SearchOrder = VideoOS.EventServer.Communication.AlarmClient.SearchOrder;
using Direction = VideoOS.EventServer.Communication.AlarmClient.Direction;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels
{
    public class LPREventLineViewModel : BaseViewModel, ISortedFilteredItem
    {
        private readonly EventLine _eventLine;
        private List<KeyValuePair<string, string>> _listProperties;
        private readonly Guid _siteId;
        private readonly ServerCommunication _serverCommunication;
        private VideoOS.Platform.Data.AnalyticsEvent _analyticsEvent;
        /// <summary>
        /// Resolved with the en-US culture, so the comparison in OnUnlistedList matches the fixed
        /// English text whatever the user's UI language is.
        /// </summary>
        static string _unregistredListMessage = ClientStrings.ResourceManager.GetString("UnregisteredPlate", new CultureInfo("en-US"));

        /// <summary>
        /// With no analytics event BoundingBox returns Rect.Empty, and with no plate info the list
        /// properties stay null until GetListPropertiesAsync fetches them.
        /// </summary>
        public LPREventLineViewModel(EventLine line, Guid siteId, ServerCommunication serverCommunication) : this(line, null, null, siteId, serverCommunication)
        {
        }
        public LPREventLineViewModel(EventLine line, VideoOS.Platform.Data.AnalyticsEvent analyticsEvent, LicensePlateInfo licensePlateInfo, Guid siteId, ServerCommunication serverCommunication)
        {
            _eventLine = line;
            _analyticsEvent = analyticsEvent;
            _siteId = siteId;
            _serverCommunication = serverCommunication;

            // Unlisted plates belong to no list, so an empty property list is stored up front and
            // GetListPropertiesAsync never queries the server for them.
            if (this.OnUnlistedList)
            {
                _listProperties = new List<KeyValuePair<string, string>>();
            }
            else if (licensePlateInfo != null)
            {
                var listModel = ListModel;
                if (listModel != null)
                {
                    // If no cached list matches, _listProperties stays null and is looked up later
                    // on demand.
                    _listProperties = ListPropertiesHelper.BuildPropertyKeyValuePairsForUI(listModel.PropertyDefinition, licensePlateInfo.Properties);
                }
            }
        }

        #region Bound UI Properties
        public string Number
        {
            get { return _eventLine.ObjectValue; }
            // Notifies only when the value differs, so an Update carrying unchanged data raises no
            // binding events; Country and Source follow the same rule.
            set
            {
                if (_eventLine.ObjectValue != value)
                {
                    _eventLine.ObjectValue = value;

                    OnPropertyChanged("Number");
                }
            }
        }

        public DateTime Timestamp
        {
            get { return _eventLine.Timestamp; }
        }

        public string Country
        {
            get { return _eventLine.CustomTag; }
            set
            {
                if (_eventLine.CustomTag != value)
                {
                    _eventLine.CustomTag = value;

                    OnPropertyChanged("Country");
                }
            }
        }

        public string Source
        {
            get { return _eventLine.SourceName; }
            set
            {
                if (_eventLine.SourceName != value)
                {
                    _eventLine.SourceName = value;

                    OnPropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// Unlisted lines show the localized unlisted caption rather than the stored message text.
        /// </summary>
        public string List
        {
            get
            {
                if (OnUnlistedList)
                {
                    return ClientStrings.ListUnlisted;
                }
                return _eventLine.Message;
            }
        }

        /// <summary>
        /// Matches by list id when the line carries one, else by list name held in Message;
        /// SingleOrDefault returns null when nothing matches and throws if more than one cached
        /// list matches.
        /// </summary>
        public ListModel ListModel
        {
            get
            {
                if (!OnUnlistedList)
                {
                    if (_eventLine.MessageId != Guid.Empty)
                    {
                        return ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListId == _eventLine.MessageId);
                    }
                    else
                    {
                        return ConfigurationSettingsCache.Instance.LicensePlateLists.SingleOrDefault(x => x.ListName == _eventLine.Message);
                    }
                }

                return null;
            }
        }
        #endregion

        #region Properties
        public Guid Id
        {
            get { return _eventLine.Id; }
        }

        public Guid CameraId
        {
            get { return _eventLine.SourceId; }
        }

        public Guid SiteId
        {
            get
            {
                return _siteId;
            }
        }

        public bool OnUnlistedList
        {
            get
            {
                if (this._eventLine.MessageId == Constants.UnregisteredPlateId ||
                    (this._eventLine.MessageId == Guid.Empty && this._eventLine.Message.Equals(_unregistredListMessage)))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Takes the first analytics object's polygon, finds the min and max X and Y over its
        /// points, clamps each to the 0 to 1 range and returns that rectangle. Example: points
        /// (0.2, -0.1) and (0.6, 0.4) give x 0.2 to 0.6 and y clamped to 0 to 0.4, so Rect(0.2, 0,
        /// 0.4, 0.4).
        /// </summary>
        public Rect BoundingBox
        {
            get
            {
                if (_analyticsEvent != null && _analyticsEvent.ObjectList != null && _analyticsEvent.ObjectList.Any())
                {
                    var analyticsObject = _analyticsEvent.ObjectList[0];
                    if (analyticsObject != null && analyticsObject.Polygon != null && analyticsObject.Polygon.PointList.Any())
                    {
                        // Bounds start at opposite extremes so the first point sets all four of
                        // them.
                        double x1 = double.MaxValue, x2 = double.MinValue, y1 = double.MaxValue, y2 = double.MinValue;
                        foreach (var point in analyticsObject.Polygon.PointList)
                        {
                            x1 = Math.Min(point.X, x1);
                            x2 = Math.Max(point.X, x2);
                            y1 = Math.Min(point.Y, y1);
                            y2 = Math.Max(point.Y, y2);
                        }
                        x1 = Math.Min(1, Math.Max(0, x1));
                        x2 = Math.Min(1, Math.Max(0, x2));
                        y1 = Math.Min(1, Math.Max(0, y1));
                        y2 = Math.Min(1, Math.Max(0, y2));
                        return new Rect(x1, y1, x2 - x1, y2 - y1);
                    }
                }
                return Rect.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Copies only Source, Country and Number from a newer view model with the same Id;
        /// Timestamp and list are not refreshed here.
        /// </summary>
        public void Update(ISortedFilteredItem item)
        {
            var eventline = item as LPREventLineViewModel;
            if (item != null)
            {
                Source = eventline.Source;
                Country = eventline.Country;
                Number = eventline.Number;
            }
        }

        /// <summary>
        /// Result is cached after the first call; when there is no list model or the server returns
        /// null an empty list is stored, so later calls return without another round trip.
        /// </summary>
        public async Task<List<KeyValuePair<string, string>>> GetListPropertiesAsync()
        {
            if (_listProperties == null)
            {
                var listModel = ListModel;

                if (listModel != null)
                {
                    _listProperties = await _serverCommunication.LookupLicensePlatesAsync(SiteId, Number, listModel.ListId);
                }

                if (_listProperties == null)
                {
                    _listProperties = new List<KeyValuePair<string, string>>();
                }
            }

            return _listProperties;
        }

        /// <summary>
        /// Maps a search order target, named after the EventLine field, onto the matching property.
        /// Country, number and source sorts break ties by ascending timestamp whatever the
        /// direction; timestamp and message sorts have no tie-breaker. An unknown target throws
        /// ArgumentException.
        /// </summary>
        static public IOrderedEnumerable<LPREventLineViewModel> OrderItems(IEnumerable<LPREventLineViewModel> items, SearchOrder orderBy)
        {
            switch (orderBy.Target)
            {
                case "CustomTag":
                    {
                        if (orderBy.Direction == Direction.Descending)
                        {
                            return items.OrderByDescending(item => item.Country).ThenBy(item => item.Timestamp);
                        }
                        else
                        {
                            return items.OrderBy(item => item.Country).ThenBy(item => item.Timestamp);
                        }
                    }
                case "ObjectValue":
                    {
                        if (orderBy.Direction == Direction.Descending)
                        {
                            return items.OrderByDescending(item => item.Number).ThenBy(item => item.Timestamp);
                        }
                        else
                        {
                            return items.OrderBy(item => item.Number).ThenBy(item => item.Timestamp);
                        }
                    }
                case "SourceName":
                    {
                        if (orderBy.Direction == Direction.Descending)
                        {
                            return items.OrderByDescending(item => item.Source).ThenBy(item => item.Timestamp);
                        }
                        else
                        {
                            return items.OrderBy(item => item.Source).ThenBy(item => item.Timestamp);
                        }
                    }
                case "Timestamp":
                    {
                        if (orderBy.Direction == Direction.Descending)
                        {
                            return items.OrderByDescending(item => item.Timestamp);
                        }
                        else
                        {
                            return items.OrderBy(item => item.Timestamp);
                        }
                    }
                // Sorting by Message uses List, so unlisted lines sort under the unlisted caption,
                // not their stored message.
                case "Message":
                    {
                        if (orderBy.Direction == Direction.Descending)
                        {
                            return items.OrderByDescending(item => item.List);
                        }
                        else
                        {
                            return items.OrderBy(item => item.List);
                        }
                    }
                default:
                    {
                        throw new ArgumentException("Invalid order target");
                    }
            }
        }
    }
}
