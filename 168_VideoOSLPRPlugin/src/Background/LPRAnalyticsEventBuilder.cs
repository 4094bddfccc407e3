/*
 * Builds the platform analytics event posted when a detected plate matches a list. The header
 * carries the detection time, the list name as message, a fresh id, a mapped country code as
 * custom tag and the camera as source. Two rules record the list and the video source. `MessageId`
 * and `Data` are set through reflection only when the platform's types expose those properties,
 * and the expire time is copied only when the feature provider reports the feature. A single plate
 * object holds the registration number, the confidence, a plate outline and JSON with the plate
 * style and list item type.
 */
using Newtonsoft.Json;
using System;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Background
{
    public class LPRAnalyticsEventBuilder : ILPRAnalyticsEventBuilder
    {
        /// <summary>
        /// Decides whether the caller's expire timestamp is copied into the event header.
        /// </summary>
        private ILPRFeatureProvider _featureProvider;

        /// <summary>
        /// The default constructor reads the expire flag from the status monitor through
        /// `LPRFeatureProvider`.
        /// </summary>
        public LPRAnalyticsEventBuilder() : this(new LPRFeatureProvider()) {}

        public LPRAnalyticsEventBuilder(ILPRFeatureProvider featureProvider)
        {
            _featureProvider = featureProvider;
        }

        public AnalyticsEvent CreateEvent(DetectedLicensePlate detectionInfo, Guid listId, MatchListItemType matchListItemType, 
            string listName, Guid sourceId, string sourceName, DateTime expireTimestamp)
        {
            // Only `detectionInfo` itself is checked; its `LicensePlate`, `Country`,
            // `RegistrationNumber` and `Confidence` are read directly below and must be present.
            detectionInfo.NullCheck(nameof(detectionInfo));

            var analyticsEvent = new AnalyticsEvent
            {
                EventHeader = new EventHeader
                {
                    Timestamp = detectionInfo.Time,
                    Message = listName,
                    ID = Guid.NewGuid(),
                    CustomTag = GetMappedCountryCode(detectionInfo.LicensePlate.Country.CountryCode),
                    Source = new EventSource
                    {
                        Name = detectionInfo.CameraName,
                        FQID = detectionInfo.CameraId
                    },
                    Type = "LPR Event"
                },
                RuleList = new RuleList
                {
                    new Rule
                    {
                        ID = listId,
                        Name = listName,
                        Type = "LPR List"
                    },
                    new Rule
                    {
                        ID = sourceId,
                        Name = sourceName,
                        Type = "LPR Source"
                    }
                }
            };

            // Use the list id as the event's message id, where the platform supports it
            var messageIdProperty = analyticsEvent.EventHeader.GetType().GetProperty("MessageId");
            // When the platform's header type has no `MessageId` property, the event is posted
            // without it.
            if (messageIdProperty != null)
            {
                messageIdProperty.SetValue(analyticsEvent.EventHeader, listId, null);
            }

            // When the flag is off, `expireTimestamp` is ignored and the header keeps its default
            // expire value.
            if (_featureProvider.EventExpireFeature)
            {
                analyticsEvent.EventHeader.ExpireTimestamp = expireTimestamp;
            }

            var analyticsObject = new AnalyticsObject
            {
                Name = detectionInfo.LicensePlate.RegistrationNumber.Value,
                Value = detectionInfo.LicensePlate.RegistrationNumber.Value,
                Confidence = detectionInfo.LicensePlate.Confidence.Value,
                Type = "LPR Plate",
                AlarmTrigger = true,
                Polygon = GetLicensePlateBoundingBox(detectionInfo.LicensePlate.Location)
            };

            // The JSON payload is built only when the object type has a `Data` property to receive
            // it.
            var analyticsObjectData = analyticsObject.GetType().GetProperty("Data");
            if (analyticsObjectData != null)
            {
                // A plate without a style is serialized with an empty `PlateStyleId` rather than
                // null.
                var jsonObjectData = JsonConvert.SerializeObject(new LprAnalyticsObjectData
                {
                    PlateStyleId = detectionInfo.LicensePlate?.PlateStyle?.Value ?? string.Empty,
                    MatchListItemType = matchListItemType
                });

                analyticsObjectData.SetValue(analyticsObject, jsonObjectData, null);
            }

            analyticsEvent.ObjectList = new AnalyticsObjectList
            {
                analyticsObject
            };

            return analyticsEvent;
        }

        /// <summary>
        /// Trailing digits are stripped before the lookup, so "AB12" is looked up as "AB". A hit
        /// returns the mapped value, while a miss returns the untouched input "AB12" with its
        /// digits kept.
        /// </summary>
        private static string GetMappedCountryCode(string code)
        {
            char[] removeCharactersCaliforniaCountry = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
            string countryCode = code.TrimEnd(removeCharactersCaliforniaCountry);

            if (!Constants.CountryCodeMapping.ContainsKey(countryCode))
            {
                return code;
            }

            return Constants.CountryCodeMapping[countryCode];

        }

        /// <summary>
        /// Always returns a closed, opaque red polygon. Points are added only when a location
        /// exists, in upper-left, upper-right, lower-right, lower-left order, so closing the
        /// polygon traces the quadrangle's edge.
        /// </summary>
        private static TPolygon GetLicensePlateBoundingBox(Quadrangle location)
        {
            var licensePlatePolygon = new TPolygon
            {
                Closed = true,
                Color = new TColor { A = 255, R = 255, G = 0, B = 0 },
            };

            // Make sure it was analyzed to return bounding box
            if (location != null)
            {
                licensePlatePolygon.PointList = new PointList
                {
                    new TPoint { X = location.UpperLeft.X, Y = location.UpperLeft.Y },
                    new TPoint { X = location.UpperRight.X, Y = location.UpperRight.Y },
                    new TPoint { X = location.LowerRight.X, Y = location.LowerRight.Y },
                    new TPoint { X = location.LowerLeft.X, Y = location.LowerLeft.Y }
                };
            }

            return licensePlatePolygon;
        }
    }
}
