/*
 * Saves the images from an SMTP event attachment into the Edge track of a device in the media
 * database. Execute checks the command. ProcessCommand reads the attachment location and source
 * device ID from the trigger event's metadata and looks the attachment up in AttachmentManager.
 * WriteImageAttachmentDataToDatabase then decodes the attachment frame by frame, groups the frames
 * into GOPs and writes them through a TableDatabaseWriter. A table that received data is archived
 * and an empty one is deleted, and the response is a success only when some data was written.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Integration.Threading;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Command class for <see cref="SaveSMTPImagesCommandHandler"/>.
    /// </summary>
    internal sealed class SaveSMTPImagesCommand : CommandBase
    {
        /// <summary>
        /// Only carries the trigger event; the handler reads its metadata.
        /// </summary>
        public SaveSMTPImagesCommand(TriggerEvent triggerEvent)
        {
            TriggerEvent = triggerEvent;
        }


        public TriggerEvent TriggerEvent { get; private set; }
    }


    /// <summary>
    /// The handler is able to save SMTP images to the DB.
    /// </summary>
    internal sealed class SaveSMTPImagesCommandHandler : CommandHandlerBase, IAdvancedThreadPoolCommandHandler
    {
        #region Private fields
        private SmartThreadPool localThreadPool;
        private IRecorderEnvironment environment;
        #endregion


        #region Construction
        public SaveSMTPImagesCommandHandler(IRecorderEnvironment environment)
        {
            // The pool is exposed through the explicit
            // IAdvancedThreadPoolCommandHandler.ThreadPool property below.
            localThreadPool = new SmartThreadPool(60000, 5, 0, 262144);

            this.environment = environment;
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Rejects any other command type and a null sink with exceptions. Otherwise the response
        /// is produced synchronously and added to the sink before returning.
        /// </summary>
        public override void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            SaveSMTPImagesCommand saveSMTPImagesCommand = command as SaveSMTPImagesCommand;
            if (saveSMTPImagesCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }
            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }
            ResponseBase response = ProcessCommand(saveSMTPImagesCommand);

            responseSink.AddResponse(response);
        }


        #endregion


        #region Private methods
        /// <summary>
        /// A missing piece of metadata, or an attachment that is unregistered or already deleted,
        /// is logged and answered with a FailResponse before any database work starts.
        /// </summary>
        private ResponseBase ProcessCommand(SaveSMTPImagesCommand cmd)
        {
            #region Get image attachment and source Id (device Id) from event.
            EventMetaData imageAttachmentLocationMetaData;
            if (cmd.TriggerEvent.MetaData.TryGetValue(WellKnownMetaDataNames.ImageAttachmentLocation, out imageAttachmentLocationMetaData) == false)
            {
                environment.EngineLogger.LogWarning("No image attachment location for event processed by SaveSMTPImagsCommandHandler.");
                return new FailResponse();
            }
            Uri imageAttachmentLocation = new Uri(imageAttachmentLocationMetaData.Value);

            Attachment attachment = AttachmentManager.Instance.GetAttachment(imageAttachmentLocation);
            if (attachment == null)
            {
                environment.EngineLogger.LogWarning("Unable to retrieve event attachment from AttachmentManager. Uri: {0}", imageAttachmentLocation.LocalPath);
                return new FailResponse();
            }

            EventMetaData imageAttachmenSourceMetaData;
            if (cmd.TriggerEvent.MetaData.TryGetValue(WellKnownMetaDataNames.ImageAttachmentSource, out imageAttachmenSourceMetaData) == false)
            {
                environment.EngineLogger.LogWarning("No image attachment source for event processed by SaveSMTPImagsCommandHandler.");
                return new FailResponse();
            }
            Guid deviceId = imageAttachmenSourceMetaData.GetValueAsGuid();
            #endregion

            // The finally releases one attachment reference whether writing returns or throws; if
            // that was the last reference, the attachment deletes its data.
            try
            {
                return WriteImageAttachmentDataToDatabase(attachment, deviceId);
            }
            finally
            {
                // Decrement attachment ref. count. Event attachment will be deleted when ref. count. = 0.
                attachment.DecrementReferenceCount();
            }
        }


        /// <summary>
        /// Returns FailResponse when the device is unknown, when the writer cannot be initialized,
        /// or when decoding produced no data. Exceptions other than the three decoder ones caught
        /// below propagate to the caller.
        /// </summary>
        private ResponseBase WriteImageAttachmentDataToDatabase(Attachment attachment, Guid deviceId)
        {
            #region Validation
            var device = environment.DeviceProvider.GetDevice(deviceId);

            if (device == null)
            {
                string message = $"The device with the id '{deviceId}' could not be found in the DriverManager while writing SMTP images.";
                environment.EngineLogger.LogWarning(message);
                return new FailResponse();
            }

            // Single throws unless the device has exactly one Edge track, so a device with none or
            // with several aborts the whole save.
            var trackId = device.Tracks.Single(t => t.Kind == TrackType.Edge).Id;

            // Get table configuration information
            var storageConfigurationInfo = device.CheckForDeviceStorageInfoUpdates();
            // The track's table is created and configured first only when the device reports new
            // storage information.
            if (storageConfigurationInfo != null)
            {
                Recorder.Instance.MediaDbManager.MediaDb.CreateAndConfigureTableFull(trackId.ToString(), "EDGE", true, storageConfigurationInfo);
            }
            var databaseWriter = new TableDatabaseWriter(environment, device.Log);
            #endregion

            if (databaseWriter.Initialize(deviceId, trackId, "SMTP", device.LastDeviceStorageInfo))
            {
                #region Decode image attachment and write it to the database
                // Of the failures in this block, only proxy-unavailable, driver-not-found and SEH
                // exceptions are swallowed and logged. The writer is still closed below, and GOPs
                // already written count as data, so a partial save can still succeed.
                try
                {
                    string nativeDriversPath;
                    try
                    {
                        nativeDriversPath = environment.DriverFactory.NativeDriversPath;
                    }
                    catch (InvalidRecordingServerSetupException ex)
                    {
                        // Rewrapped so the caller sees a FileNotFoundException; it is not among
                        // the exceptions caught below.
                        throw new FileNotFoundException("Unable to locate attachment processor path.", ex);
                    }

                    using (var driverEventDataDecoder = environment.DriverFactory.CreateDriverAttachmentDecoder())
                    {
                        driverEventDataDecoder.Initialize(attachment.Location, nativeDriversPath);
                        driverEventDataDecoder.Open();
                        using (var frameCollector = FrameCollectorFactory.CreateFrameCollector(device.DeviceType))
                        {
                            List<GenericFrame> singleFrameList = new List<GenericFrame>();
                            List<GenericGop>  completedFrameGroups = new List<GenericGop>();
                            ReadOnlySharedBuffer readOnlySharedBuffer;
                            // The decoder returns null after the last frame. Each buffer is
                            // disposed in the finally even when AddFrame throws, and completed
                            // GOPs are written right after each frame so they do not pile up.
                            while ((readOnlySharedBuffer = driverEventDataDecoder.GetNextFrame()) != null)
                            {
                                try
                                {
                                    frameCollector.AddFrame(readOnlySharedBuffer,  (ICollection<GenericFrame>) singleFrameList, (ICollection<GenericGop>)completedFrameGroups);
                                    HandleCompletedFrameGroups(databaseWriter, completedFrameGroups);
                                }
                                finally
                                {
                                    readOnlySharedBuffer.Dispose();
                                    readOnlySharedBuffer = null;
                                }
                            }
                            // Flush turns the frames still held by the collector into final GOPs,
                            // which would otherwise never be written.
                            frameCollector.Flush((ICollection<GenericGop>)completedFrameGroups);
                            HandleCompletedFrameGroups(databaseWriter, completedFrameGroups);
                        }
                        driverEventDataDecoder.Close();
                    }

                }
                catch (DriverProxyServerUnavailableException ex)
                {
                    device.Log.LogException(ex, "An error occurred in the DriverEventDataDecoder during save of SMTP images");
                }
                catch (DriverNotFoundApplicationException ex)
                {
                    device.Log.LogException(ex, "An error occurred in the DriverEventDataDecoder during save of SMTP images");
                }
                catch (SEHException ex)
                {
                    device.Log.LogException(ex, "An error occurred in the DriverEventDataDecoder during save of SMTP images");
                }
                #endregion

                databaseWriter.Close();

                // A table with data is turned into an archive table, and a failure there is only
                // logged; a table left empty is deleted.
                if (databaseWriter.AnyDataWritten)
                {
                    if (databaseWriter.MakeTableArchiveOfOtherTable() == false)
                        device.Log.LogError("Error when calling 'MakeTableArchiveOfOtherTable' during save of SMTP images");
                }
                else
                    databaseWriter.DeleteTable();
            }


            // Success depends only on whether data was written, not on whether the archive step
            // succeeded.
            if (databaseWriter.AnyDataWritten)
                return new SuccessResponse();

            return new FailResponse();
        }


        /// <summary>
        /// Writes each completed GOP and then drops this method's reference to it. The list is
        /// cleared so that the next AddFrame call starts empty and no GOP is written twice.
        /// </summary>
        private static void HandleCompletedFrameGroups(TableDatabaseWriter databaseWriter, List<GenericGop> completedFrameGroups)
        {
            foreach (var completedFrameGroup in completedFrameGroups)
            {
                databaseWriter.WriteGop(completedFrameGroup);

                // We wrote using the ref. count. inside ITableWriter.WriteGop
                completedFrameGroup.DecrementReferenceCount();
            }
            completedFrameGroups.Clear();
        }
        #endregion


        #region Properties
        SmartThreadPool IAdvancedThreadPoolCommandHandler.ThreadPool
        {
            get { return localThreadPool; }
        }
        #endregion
    }
}
