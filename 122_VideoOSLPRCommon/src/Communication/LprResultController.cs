/*
 * Defines two result holders for license plate event queries. GetLicensePlateEventsResult carries
 * the events for one site plus an error flag. Each LicensePlateEvent bundles an event line with
 * its plate info, its list and its analytics event. Both expose only private setters, so their
 * properties keep the values given at construction.
 */
using System;
using System.Collections.Generic;
using VideoOS.LPR.Common.Communication.Info;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.LPR.Common.Communication
{
    public class GetLicensePlateEventsResult
    {
        public GetLicensePlateEventsResult(Guid siteId, IEnumerable<LicensePlateEvent> licensePlateEvents, bool errorOccurred)
        {
            SiteId = siteId;
            // Copies the input into a new list so later changes to the caller's sequence don't
            // show here. Null becomes an empty list, so LicensePlateEvents is never null.
            LicensePlateEvents = new List<LicensePlateEvent>(licensePlateEvents ?? new List<LicensePlateEvent>());
            ErrorOccurred = errorOccurred;
        }

        /// <summary>   Identifier for the site called. </summary>
        /// <value> The identifier of the site. </value>
        public Guid SiteId { get; private set; }

        /// <value> The license plate events. </value>
        public IList<LicensePlateEvent> LicensePlateEvents { get; private set; }

        public bool ErrorOccurred { get; private set; }
    }

    public class LicensePlateEvent
    {
        public LicensePlateEvent(EventLine eventLine, LicensePlateInfo licensePlateInfo, LicensePlateList licensePlateList, AnalyticsEvent analyticsEvent)
        {
            EventLine = eventLine;
            LicensePlateInfo = licensePlateInfo;
            LicensePlateList = licensePlateList;
            AnalyticsEvent = analyticsEvent;
        }

        public EventLine EventLine { get; private set; }
        public LicensePlateInfo LicensePlateInfo { get; private set; }
        public LicensePlateList LicensePlateList { get; private set; }

        public AnalyticsEvent AnalyticsEvent { get; private set; }
    }
}
