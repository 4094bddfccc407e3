using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.MetadataSearch.Plugin.Data;
using VideoOS.MetadataSearch.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using Results = VideoOS.Platform.Search.Results;

namespace VideoOS.MetadataSearch.Plugin.SearchAgent
{
    internal class MetadataSearchResultData : SearchResultData
    {
        private readonly IMetadataBoundingShape _boundingShape;
        private readonly string _objectId;
        private readonly Item _metadataPlaybackSource;

        public MetadataSearchResultData(Guid id, string objectId, Item item, IMetadataBoundingShape boundingShape, DateTime startTime, DateTime endTime, Item metadataPlaybackSource) : base(id)
        {
            // The titles' arguments: {0} the category (none here), {1} the object, {2} the camera,
            // {3} the date and {4} the time of the hit.
            var localStart = startTime.ToLocalTime();
            if (objectId == null)
            {
                Title = string.Format(CultureInfo.CurrentUICulture, Strings.MetadataSearchResultTitleWithoutObjectID, null, null, item?.Name, localStart.ToShortDateString(), localStart.ToLongTimeString());
            }
            else
            {
                Title = string.Format(CultureInfo.CurrentUICulture, Strings.MetadataSearchResultTitleWithoutCategory, null, objectId, item?.Name, localStart.ToShortDateString(), localStart.ToLongTimeString());
                _objectId = objectId;
            }

            Item = item ?? throw new ArgumentNullException(nameof(item));

            // Two seconds on each side give playback context around the hit; the padded span is
            // also what the object track query uses.
            BeginTimeWithPadding = startTime.AddSeconds(-2);
            BeginTime = startTime;
            EndTime = endTime;
            EndTimeWithPadding = endTime.AddSeconds(2);
            TriggerTime = startTime;

            _boundingShape = boundingShape;
            _metadataPlaybackSource = metadataPlaybackSource;
        }

        protected override Task<System.Collections.Generic.ICollection<Results.BoundingShape>> GetBoundingShapesAsync(DateTime time, CancellationToken cancellationToken)
        {
            ICollection<Results.BoundingShape> result = new List<Results.BoundingShape>();

            //If it's an object ID it's meaningless to show the bounding shape, as it won't be displayed. So just return empty list.
            //Empty lists will cause client period calls to GetBoundingShapesAsync, as it assums there are bounding shapes to be found at each interval. 
            //This statement breaks that long-going bug problem on the client, since the client assumes a non-empty list of bounding shapes since we add at least one Object ID to the list of MetdataObjects.
            if (int.TryParse(_objectId, NumberStyles.Integer, CultureInfo.InvariantCulture, out int _))
            {
                return Task.FromResult(result);
            }

            // The outline is only known for the trigger moment, so any other time returns an empty
            // list.
            if (time == TriggerTime)
            {
                Results.BoundingShape tmp;

                // A polygon takes precedence over a rectangle when both are present.
                if (_boundingShape?.BoundingPolygon is Results.PolygonBoundingShape polygon)
                {
                    tmp = polygon;
                }
                else if (_boundingShape?.BoundingRectangle is Results.RectangleBoundingShape rectangle)
                {
                    tmp = rectangle;
                }
                else
                {
                    return Task.FromResult(result);
                }

                result.Add(tmp);
            }

            return Task.FromResult(result);
        }

        protected override Task<ICollection<SearchResultDataMetadataObjects>> GetMetadataObjectsAsync(CancellationToken cancellationToken)
        {
            // Track data needs a numeric object ID and a playback source; otherwise the base
            // behaviour is used.
            if (!cancellationToken.IsCancellationRequested && int.TryParse(_objectId, NumberStyles.Integer, CultureInfo.InvariantCulture, out int objectId) && _metadataPlaybackSource != null)
            {
                SearchResultDataMetadataObjects metadataObjectList = new SearchResultDataMetadataObjects(_metadataPlaybackSource, new List<int>{ objectId }, BeginTimeWithPadding, EndTimeWithPadding);
                return Task.FromResult((ICollection<SearchResultDataMetadataObjects>)new List<SearchResultDataMetadataObjects> { metadataObjectList });
            }
            return base.GetMetadataObjectsAsync(cancellationToken);
        }
    }
}
