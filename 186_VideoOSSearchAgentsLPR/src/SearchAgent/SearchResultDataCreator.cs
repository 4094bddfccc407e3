/*
 * Turns LPR event lines into search results. Lines are grouped by camera, and recording sequences
 * spanning each camera's earliest to latest timestamp are fetched up front. Then one task per
 * camera builds result objects, adjusts their times against that camera's sequences and appends
 * them to a shared list under a lock. Results whose padded end is not after their padded begin are
 * dropped. One alarm command client and one plate-style alias provider are created per call and
 * shared by all results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.SearchAgents;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.LPR.Common.Communication;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.Platestyles;
using VideoOS.LPR.Common.VehicleProperties;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Search;
using VideoOS.Platform.Util;

namespace VideoOS.SearchAgents.LPR.SearchAgent
{
  internal class SearchResultDataCreator : ISearchResultDataCreator<EventLine>
  {
    /// <summary>
    /// Serializes the AddRange calls from the concurrent per-camera tasks into the shared result
    /// list.
    /// </summary>
    private readonly object _listLock = new object();
    private readonly ISearchResultTimeUpdater _searchResultTimeUpdater;

    public SearchResultDataCreator(ISearchResultTimeUpdater searchResultTimeUpdater)
    {
      _searchResultTimeUpdater = searchResultTimeUpdater;
    }

    public IEnumerable<SearchResultData> Create(EventLine[] lines, IEnumerable<Item> camerasGuid, ManagementServerSettings server)
    {
      // Materialized once, because both GetSequences and the task loop enumerate the groups.
      var eventLinesByCamera = lines.GroupBy(a => a.CameraId).ToList();
      var cameraSequences = GetSequences(eventLinesByCamera, camerasGuid);
      var collection = new List<SearchResultData>();
      var alarmClient = new AlarmCommandClientManager().GetAlarmCommandClient(server.ServerId);
      var plateStyleAliasProvider = new PlateStyleAliasProvider(ConfigurationSettingsCache.Instance.LicensePlateStyles
                                                                                       .SelectMany(x => x.LicensePlateStyles)
                                                                                       .ToList());
      // Blocks until every camera's task finishes; a failure in any task surfaces as an
      // AggregateException from WaitAll.
      Task.WaitAll(eventLinesByCamera.Select(eventLine =>
        Task.Factory.StartNew(() =>
        {
          // GetSequences added one entry per group key, so this lookup finds a match.
          var sequence = cameraSequences.First(s => s.Key.Equals(eventLine.Key));

          var searchResults = eventLine.Select(line =>
          {
            LprAnalyticsObjectData analyticsObjectData = LprAnalyticsObjectDataLoader.LoadAnalyticsObjectData(line);
            // The model text is filled only when both make and model are non-empty; otherwise it
            // stays empty.
            string vehicleModel = "";
            if (!string.IsNullOrEmpty(analyticsObjectData.VehicleMake?.Value))
            {
              if (!string.IsNullOrEmpty(analyticsObjectData.VehicleModel?.Value))
              {
                vehicleModel = Constants.GetVehiclePropertyValueModel((analyticsObjectData.VehicleMake?.Value, analyticsObjectData.VehicleModel?.Value));
              }
            }
            
            // Begin, end and trigger times all start at the line's timestamp before the time
            // updater processes the batch. Item is null when the camera is not in the given list.
            return (new LPRSearchResultData(line.Id, alarmClient, plateStyleAliasProvider)
            {
              Title = line.ObjectValue,
              BeginTime = line.Timestamp,
              EndTime = line.Timestamp,
              TriggerTime = line.Timestamp,
              Item = camerasGuid.FirstOrDefault(c => c.FQID.ObjectId.Equals(line.CameraId)),
              RelatedItems = Enumerable.Empty<Item>(),
              CountryCode = line.CustomTag,
              LicencePlate = line.ObjectValue,
              MatchList = line.Message,
              PlateStyle = analyticsObjectData.PlateStyleId ?? string.Empty,
              VehicleType = Constants.GetVehiclePropertyValue(analyticsObjectData.VehicleType?.Value, Constants.VehiclePropertyCategory.Type),
              VehicleMake = Constants.GetVehiclePropertyValue(analyticsObjectData.VehicleMake?.Value, Constants.VehiclePropertyCategory.Make),
              VehicleModel = vehicleModel, 
              VehicleColor = Constants.GetVehiclePropertyValue(analyticsObjectData.VehicleColor?.Value, Constants.VehiclePropertyCategory.Color),
              VehicleSide = Constants.GetVehiclePropertyValue(analyticsObjectData.VehicleSide?.Value, Constants.VehiclePropertyCategory.Side)
            });
          }).ToList();
          // Each camera's results are adjusted only against the sequences fetched for that camera.
          _searchResultTimeUpdater.Update(searchResults, sequence.Value.ToArray());
          lock (_listLock)
          {
            collection.AddRange(searchResults);
          }
        })).ToArray());
      // The Where is lazy, but the list is complete here because WaitAll has returned.
      return collection.Where(c => c.EndTimeWithPadding > c.BeginTimeWithPadding);
    }

    /// <summary>
    /// Example: a camera with lines at 10:00:00 and 10:05:00 is queried from 10:00:00 over a
    /// five-minute span; a camera with a single line gets a zero span.
    /// </summary>
    private static Dictionary<Guid, IEnumerable<SequenceEntry>> GetSequences(IEnumerable<IGrouping<Guid, EventLine>> eventLinesByCamera, IEnumerable<Item> cameras)
    {
      var result = new Dictionary<Guid, IEnumerable<SequenceEntry>>();

      foreach (var eventLine in eventLinesByCamera)
      {
        var fqid = GetCameraFqid(cameras, eventLine.Key);
        var start = eventLine.Min((a) => a.Timestamp);
        var stop = eventLine.Max((a) => a.Timestamp);

        var sequences = InternalCommandService.Instance.SequencesGetAroundWithSpan(fqid,
          DataType.SequenceTypeGuids.RecordingSequence,
          start,
          TimeSpan.Zero,
          0,
          stop - start,
          int.MaxValue,
          true);

        result.Add(eventLine.Key, sequences);
      }

      return result;
    }

    /// <summary>
    /// Returns null when no camera's ObjectId matches the identifier.
    /// </summary>
    private static FQID GetCameraFqid(IEnumerable<Item> cameras, Guid cameraIdentifier)
    {
      var camera = cameras.FirstOrDefault(camera => camera.FQID.ObjectId.Equals(cameraIdentifier));

      return camera?.FQID;
    }
  }
}
