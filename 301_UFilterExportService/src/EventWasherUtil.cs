/*
 * Turns one UFilterConfig into the EventWasherConfig for a given camera. Per-class confidence
 * thresholds come from a sensitivity lookup table and the size filter comes from the config. Areas
 * and optional size overrides come from that camera's stream entry. Camera.AppendConfig calls
 * Convert once per appended config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UFilterCommon;

namespace UFilterExportService
{
    public class EventWasherUtil
    {
        /// <summary>
        /// The row is the ClassType's integer value and the column is the sensitivity level read
        /// from the config. Column 0 is null in every row, so sensitivity 0 leaves that class out.
        /// </summary>
        public static readonly double?[][] ConfidenceThresholds =
        {
            new double?[] { null, 0.82, 0.685, 0.56, 0.510, 0.480 },
            new double?[] { null, 0.71, 0.49, 0.415, 0.400, 0.390 },
            new double?[] { null, 0.81, 0.655, 0.58, 0.500, 0.475 },
            new double?[] { null, 0.785, 0.62, 0.46, 0.425, 0.410 },
            new double?[] { null, 0.74, 0.560, 0.48, 0.435, 0.420 },
            new double?[] { null, 0.885, 0.815, 0.615, 0.565, 0.550 },
            new double?[] { null, 0.68, 0.465, 0.41, 0.405, 0.400 },
            new double?[] { null, 0.875, 0.740, 0.635, 0.570, 0.530 },
            new double?[] { null, 0.835, 0.790, 0.735, 0.720, 0.710 }
        };
            
        /// <summary>
        /// converts configuration to EventWasherStreamConfiguration
        /// <br/>
        /// removes ignores
        /// <br/>
        /// keeps already initialised sizes
        /// </summary>
        public static EventWasherConfig Convert(Guid cameraGuid, UFilterConfig uFilterConfig)
        {
            var result = new EventWasherConfig();

            // Sensitivities and ExcludeStoppedObjects are indexed by the enum's integer value, so
            // each needs an entry for every ClassType. A class at sensitivity 2 gets the value in
            // column 2 of its row.
            foreach (var e in Enum.GetValues(typeof(ClassType)))
            {
                var idx = (int) uFilterConfig.Sensitivities[(int) e];
                var confidenceTreshold = ConfidenceThresholds[(int) e][idx];
                if (confidenceTreshold == null)
                    continue;
                result.ClassInfo.Add(e.ToString().ToLowerInvariant(), new ClassInfo()
                {
                    Confidence = (double)confidenceTreshold,
                    Motion = uFilterConfig.ExcludeStoppedObjects[(int) e]
                });
            }

            result.SizeFilter = new SizeFilter()
            {
                Min = uFilterConfig.MinSize,
                Max = uFilterConfig.MaxSize
            };

            // Without a non-null stream entry for this camera, Rois stays null and the config-wide
            // size limits stand.
            if (!uFilterConfig.StreamConfigurations.TryGetValue(cameraGuid, out var stream) || stream == null)
                return result;

            result.Rois = new Rois()
            {
                PositiveAreas = _convertAreas(stream.ConfigData.PositiveAreas),
                NegativeAreas = _convertAreas(stream.ConfigData.NegativeAreas),
            };

            // Each stream bound overrides only when it is set, so a stream that sets only Min
            // keeps the config's Max.
            if (stream.Size == null)
                return result;
            if (stream.Size.Min != null)
                result.SizeFilter.Min = (long) stream.Size.Min;
            if (stream.Size.Max != null)
                result.SizeFilter.Max = (long)stream.Size.Max;

            return result;
        }
        
        private static Area[] _convertAreas(IEnumerable<UFilterCommon.Area> sourceAreas)
        {
            return sourceAreas?.Select(source => new Area() { Poly = source.Points}).ToArray();
        }
    }
}
