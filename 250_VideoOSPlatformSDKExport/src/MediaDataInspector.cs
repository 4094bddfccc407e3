/*
 * Finds the recorded data around an export period for one device, so that the caller can tell
 * whether the recorder responded, whether any data exists, and what the UTC bounds are. It opens a
 * playback connection and reads the record at or before the start, then the record at or after the
 * end. The period is widened to the edges of those records when they overlap its ends. A
 * DataInformation carries all three answers back, and the records and connection are released on
 * every path.
 */
using System;
using VideoOS.Toolkit;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Export
{
    internal static class MediaDataInspector
    {
        internal static DataInformation TrimStartAndEndTime(FQID deviceFQID, DateTime exportStart, DateTime exportEnd)
        {
            // Defaults mean that a failed move or read that does not throw reports an online
            // recorder holding no data.
            DataInformation result = new DataInformation();
            result.ContainsData = false;
            result.RecorderOnline = true;

            // The caller's times are converted to UTC and are returned as they are unless snapped
            // to a record edge.
            result.StartTime = exportStart.ToUniversalTime();
            result.EndTime = exportEnd.ToUniversalTime();

            IData dataStart = null;
            IData dataEnd = null;
            bool online = false;

            IPlaybackSourceToolkit connection = null;
            InternalCommandService infoCommandService = InternalCommandService.Instance;
            try
            {
                //get underlying DeviceItem and data
                connection = infoCommandService.ImageExporterConnect(deviceFQID) as IPlaybackSourceToolkit;
                // The && chain stops at the first failure, so online is set only when both
                // boundary records were read.
                if (connection != null
                    && connection.MoveTo(exportStart, IPlaybackSourceToolkit.SearchCriteria.BeforeOrEqual) == IPlaybackSourceToolkit.MoveStatus.Positioned
                    && connection.GetData(out dataStart) == IPlaybackSourceToolkit.GetDataStatus.Success
                    && connection.MoveTo(exportEnd, IPlaybackSourceToolkit.SearchCriteria.AfterOrEqual) == IPlaybackSourceToolkit.MoveStatus.Positioned
                    && connection.GetData(out dataEnd) == IPlaybackSourceToolkit.GetDataStatus.Success)
                {
                    online = true;
                }

                if (online && dataStart != null && dataEnd != null && dataStart.BeginTimeStamp < dataEnd.EndTimeStamp)
                {
                    result.ContainsData = true;

                    // For an export from 10:00:05 with a start record spanning 10:00:00–10:00:10,
                    // StartTime becomes 10:00:00.
                    if (dataStart.EndTimeStamp > exportStart.ToUniversalTime())
                    {
                        result.StartTime = dataStart.BeginTimeStamp;
                    }

                    if (dataEnd.BeginTimeStamp < exportEnd.ToUniversalTime())
                    {
                        result.EndTime = dataEnd.EndTimeStamp;
                    }
                }

                connection.Disconnect();
            }
            catch (Exception ex)
            {
                // Any exception marks the recorder offline. The finally block still disposes the
                // records and the connection.
                VideoOS.Platform.EnvironmentManager.Instance.Log(true, "VideoOS.Platform.SDK.Export.MediaDataInspector.TrimStartAndEndTime", ex.Message, ex);
                result.RecorderOnline = false;
                return result;
            }
            finally
            {
                if (dataStart != null)
                {
                    dataStart.Dispose();
                    dataStart = null;
                }
                if (dataEnd != null)
                {
                    dataEnd.Dispose();
                    dataEnd = null;
                }

                if (connection != null && infoCommandService != null)
                    infoCommandService.ImageExporterDisconnect(connection);
            }
            return result;
        }

        internal class DataInformation
        {
            public bool ContainsData { get; set; }
            public bool RecorderOnline { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime EndTime { get; set; }
        }
    }
}
