/*
 * Works out whether a device has recordings in an export interval and which time span the export
 * should cover. It opens a toolkit playback source for the device and reads the recording found
 * from the interval's start and the period found from its end. The overloads chain: the combined
 * one calls the controller-manager one for the device, then again for each related microphone or
 * speaker. That overload unpacks the application and server-command controllers into the one that
 * talks to the toolkit. The returned span never starts later or ends earlier than the requested
 * interval in UTC; it only widens to cover recordings that straddle the interval's edges.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    public static class MediaDataInspector
    {
        /// <summary>
        /// Result of one inspection. When ContainsData is false, BeginTime and EndTime still hold
        /// the requested interval in UTC.
        /// </summary>
        public class DataInformation
        {
            public bool ContainsData { get; set; }
            public DateTime BeginTime { get; set; }
            public DateTime EndTime { get; set; }
        }

        /// <summary>
        /// Includes camera and associated microphone and speaker
        /// </summary>
        public static DataInformation GetDataInformation([NotNull] IControllerManager controllerManager, Device device, DateTime exportStart, DateTime exportEnd, bool includeRelatedDevices)
        {
            // The device's own span is the starting point; related devices can only widen it and
            // turn ContainsData on, never shrink it or turn it off.
            DataInformation dataInformation = GetDataInformation(controllerManager, device, exportStart, exportEnd);

            if (includeRelatedDevices && device.RelatedDevices != null)
            {
                foreach (Device relatedDevice in device.RelatedDevices)
                {
                    // Only audio devices count. Other related devices are ignored, and so are all
                    // related devices when includeRelatedDevices is false or RelatedDevices is
                    // null.
                    if ((relatedDevice is Microphone) || (relatedDevice is Speaker))
                    {
                        DataInformation relatedInformation = GetDataInformation(controllerManager, relatedDevice, exportStart, exportEnd);
                        if (relatedInformation.ContainsData)
                        {
                            dataInformation.ContainsData = true;
                            // Example: a camera span of 10:00–11:00 and a microphone span of
                            // 09:55–10:40 merge to 09:55–11:00.
                            if (relatedInformation.BeginTime < dataInformation.BeginTime)
                                dataInformation.BeginTime = relatedInformation.BeginTime;
                            if (relatedInformation.EndTime > dataInformation.EndTime)
                                dataInformation.EndTime = relatedInformation.EndTime;
                        }
                    }
                }
            }

            return dataInformation;
        }

        public static DataInformation GetDataInformation([NotNull] IControllerManager controllerManager, Device device, DateTime exportStart, DateTime exportEnd)
        {
            // controllerManager must not be null, since both controllers are read from it.
            return GetDataInformation(controllerManager.ApplicationController, controllerManager.ServerCommandController, device, exportStart, exportEnd);
        }

        public static DataInformation GetDataInformation(IApplicationController applicationController, IServerCommandControllerInterface serverCommandController, Device device, DateTime exportStart, DateTime exportEnd)
        {
            // The defaults are the requested interval in UTC, so a device without recordings, or
            // one whose toolkit fails, still returns a usable span.
            DataInformation dataInformation = new DataInformation();
            dataInformation.ContainsData = false;
            dataInformation.BeginTime = exportStart.ToUniversalTime();
            dataInformation.EndTime = exportEnd.ToUniversalTime();

            // The factory is disposed at the end of this using block, after the finally below has
            // disposed the data and deleted the toolkit instance.
            using (ToolkitFactory toolkitFactory = new ToolkitFactory())
            {
                IToolkit toolkit = null;
                IData dataBefore = null;
                IData dataAfter = null;

                try
                {
                    // The source configuration carries the login token for the server the device
                    // belongs to.
                    string sourceConfig = applicationController.SystemInformation.BuildDeviceTrackXmlString(device, serverCommandController.GetLoginToken(device.ServerId));
                    toolkit = toolkitFactory.CreateInstance(sourceConfig);
                    if (toolkit != null)
                    {
                        ISourceToolkit sourceToolkit = toolkit as ISourceToolkit;
                        if (sourceToolkit != null)
                        {
                            bool recordingsFound = false;
                            // Connect asks for the Privacy_Mask property; the metadata stream
                            // names it returns are not used here.
                            ISet<string> properties = new HashSet<string>() { "Privacy_Mask" };
                            ISet<string> metadataStreams;
                            sourceToolkit.Connect(properties, out metadataStreams);

                            IPlaybackSourceToolkit playbackSourceToolkit = sourceToolkit as IPlaybackSourceToolkit;
                            // The four calls run in order and stop at the first one that does not
                            // return OK, so recordingsFound is true only when both the start
                            // lookup and the end lookup produced data.
                            if (playbackSourceToolkit != null
                                && playbackSourceToolkit.MoveTo(exportStart, IPlaybackSourceToolkit.SearchCriteria.PreviousRecordingsStart) == IPlaybackSourceToolkit.MoveStatus.OK
                                && playbackSourceToolkit.GetData(out dataBefore) == IPlaybackSourceToolkit.GetDataStatus.OK
                                && playbackSourceToolkit.MoveTo(exportEnd, IPlaybackSourceToolkit.SearchCriteria.PreviousNonEmptyPeriod) == IPlaybackSourceToolkit.MoveStatus.OK
                                && playbackSourceToolkit.GetData(out dataAfter) == IPlaybackSourceToolkit.GetDataStatus.OK)
                            {
                                recordingsFound = true;
                            }

                            // Data counts as present only when the start recording begins before
                            // the end period finishes; otherwise ContainsData stays false and the
                            // requested interval is returned.
                            if (recordingsFound
                                && dataBefore != null
                                && dataAfter != null
                                && dataBefore.BeginTimeStamp < dataAfter.EndTimeStamp)
                            {
                                dataInformation.ContainsData = true;

                                // The start is widened only when the found recording runs past
                                // exportStart. Example: exportStart 10:00 and a recording
                                // 09:55–10:05 give BeginTime 09:55, while a recording 09:00–09:30
                                // leaves 10:00.
                                if (dataBefore.EndTimeStamp > exportStart.ToUniversalTime())
                                    dataInformation.BeginTime = dataBefore.BeginTimeStamp;
                                // The end works the same way: exportEnd 11:00 and a period
                                // 10:50–11:10 give EndTime 11:10, while a period 10:20–10:40
                                // leaves 11:00.
                                if (dataAfter.EndTimeStamp > exportEnd.ToUniversalTime())
                                    dataInformation.EndTime = dataAfter.EndTimeStamp;
                            }

                            // Disconnect is reached only on the normal path; after an exception,
                            // the cleanup below still releases the data and the toolkit.
                            sourceToolkit.Disconnect();
                        }
                    }
                }

                catch (Exception e)
                {
                    // Exceptions are logged and swallowed, so the caller gets a DataInformation
                    // holding whatever was set before the failure instead of a toolkit exception.
                    VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogError(e, "Exception caught in GetExportCameraInformation. Message: {ExceptionMessage}", e.Message);
                }
                finally
                {
                    // Both data objects are released whether or not the lookups succeeded, because
                    // GetData may have filled dataBefore before a later step failed.
                    if (dataBefore != null)
                    {
                        dataBefore.Dispose();
                        dataBefore = null;
                    }

                    if (dataAfter != null)
                    {
                        dataAfter.Dispose();
                        dataAfter = null;
                    }

                    if (toolkit != null)
                    {
                        // The toolkit is handed back to the factory that created it rather than
                        // disposed directly.
                        toolkitFactory.DeleteInstance(toolkit);
                    }
                }
            }

            return dataInformation;
        }
    }
}
