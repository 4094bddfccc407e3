/*
 * Builds an alarm record from an event, and returns null when the event is null. The fields it
 * copies depend on the event's runtime type. An EventData event supplies its header, its sequence
 * start and end times and its snapshots. Images are re-encoded as JPEG through ImageToBytes, raw
 * byte arrays are added as they are, and State is set to 1. An AnalyticsEvent has its fields
 * copied one to one. Any other event yields an alarm with only its header.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;

namespace VideoOS.Platform.Util
{
    internal static class AlarmBuilder
    {
        internal static VideoOS.Platform.Data.Alarm CreateAlarmFromEvent(VideoOS.Platform.Data.BaseEvent baseEvent)
        {
            // Stays null when baseEvent is null, so a null event produces a null alarm rather than
            // an exception.
            VideoOS.Platform.Data.Alarm ret = null;
            if (baseEvent != null)
            {
                if (baseEvent is VideoOS.Platform.Data.EventData)
                {
                    Data.EventData eventData = baseEvent as Data.EventData;
                    if (eventData != null)
                    {
                        ret = new Data.Alarm();
                        ret.EventHeader = eventData.EventHeader;
                        if (eventData.EventSequence != null)
                        {
                            ret.StartTime = eventData.EventSequence.StartDateTime;
                            ret.EndTime = eventData.EventSequence.EndDateTime;
                            // Snapshots built from images get Height and Width from the decoded
                            // image; the byte-array snapshots below are not given Height or Width.
                            if (eventData.EventSequence.SnapshotImages != null)
                            {
                                ret.SnapshotList = new Data.SnapshotList();
                                foreach (Image image in eventData.EventSequence.SnapshotImages)
                                {
                                    Data.Snapshot snapshot = new Data.Snapshot();
                                    snapshot.Height = (uint) image.Height;
                                    snapshot.Width = (uint) image.Width;
                                    // SizeInBytes is the length of the freshly encoded JPEG, not
                                    // of any original image data.
                                    snapshot.Image = ImageToBytes(image);
                                    snapshot.SizeInBytes = (uint) snapshot.Image.Length;
                                    ret.SnapshotList.Add(snapshot);
                                }
                            }

                            if (eventData.EventSequence.SnapshotJPEGs != null)
                            {
                                // Reuses the list filled from images, so both sources end up in
                                // one SnapshotList with images first; it is created here only when
                                // there were no images.
                                if (ret.SnapshotList == null)
                                {
                                    ret.SnapshotList = new Data.SnapshotList();
                                }

                                foreach (byte[] image in eventData.EventSequence.SnapshotJPEGs)
                                {
                                    Data.Snapshot snapshot = new Data.Snapshot();
                                    snapshot.Image = image;
                                    snapshot.SizeInBytes = (uint) image.Length;
                                    ret.SnapshotList.Add(snapshot);
                                }
                            }
                        }

                        // Set for every EventData alarm, even when EventSequence is null; the
                        // analytics and fallback branches leave State untouched.
                        ret.State = 1;
                    }
                }
                else if (baseEvent is Data.AnalyticsEvent)
                {
                    Data.AnalyticsEvent analytics = baseEvent as Data.AnalyticsEvent;
                    if (analytics != null)
                    {
                        // Copies the analytics fields directly; unlike the EventData branch,
                        // snapshots are taken as an existing SnapshotList and State is not set.
                        ret = new Data.Alarm
                              {
                                  EventHeader = analytics.EventHeader,
                                  Count = analytics.Count,
                                  Description = analytics.Description,
                                  EndTime = analytics.EndTime,
                                  Location = analytics.Location,
                                  ObjectList = analytics.ObjectList,
                                  ReferenceList = analytics.ReferenceList,
                                  RuleList = analytics.RuleList,
                                  SnapshotList = analytics.SnapshotList,
                                  StartTime = analytics.StartTime,
                                  Vendor = analytics.Vendor
                              };
                    }
                }
                else
                {
                    // Fallback for any other BaseEvent type: the alarm carries only the header.
                    ret = new Data.Alarm();
                    ret.EventHeader = baseEvent.EventHeader;
                }
            }

            return ret;
        }

        /// <summary>
        /// CA2000 concerns objects not disposed before they leave scope; here the stream is closed
        /// explicitly instead of through a using block.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        private static byte[] ImageToBytes(Image image)
        {
            if (image == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            image.Save(ms, ImageFormat.Jpeg);
            ms.Seek(0, SeekOrigin.Begin);
            // ToArray copies the stream contents into a new array, so the returned bytes stay
            // valid after the stream is closed.
            byte[] bytes = ms.ToArray();

            ms.Close();
            return bytes;
        }
    }
}
