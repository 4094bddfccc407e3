/*
 * Command carrying media status per device and track status; either sequence may be null, because
 * neither is validated.
 */
using System.Collections.Generic;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ReportMediaStatusModel : CommandModelBase
    {
        public IEnumerable<MediaStatusEntryModel> MediaStatus { get; set; }

        public IEnumerable<TrackStatusEntryModel> TrackStatus { get; set; }
    }
}
