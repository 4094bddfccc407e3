/*
 * Builds a new Platform Alarm from an incoming event and an optional matched alarm definition.
 * Priority, category and state are resolved through the settings repository, and fixed defaults
 * are used when there is no definition or a lookup returns nothing. Header fields are copied from
 * the event. Then up to three helpers add data specific to the event's runtime type: event
 * sequences, analytics or access control. Finally the definition's link sources and its own rule
 * entry are appended.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using VideoOS.EventServer.Alarms.Domain.Configuration;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain.RuleEngine
{
    /// <summary>
    /// Helper class for the RuleEngine. Used to create a VideoOS.Platform.Data.Alarm based on an event
    /// and an (optional) alarm definition
    /// </summary>
    internal sealed class AlarmCreator
    {
        /// <summary>
        /// Settings repository that supplies priority, category and state lookups by key.
        /// </summary>
        private readonly IAlarmSettingsRepository _alarmDataSettingsManager;
        /// <summary>
        /// Turns link source id strings from a definition into FQIDs for alarm references.
        /// </summary>
        private readonly IFullyQualifiedIdentifierProvider _typeConverter;

        internal AlarmCreator(IAlarmSettingsRepository alarmDataSettingsManager, IFullyQualifiedIdentifierProvider typeConverter)
        {
            this._alarmDataSettingsManager = alarmDataSettingsManager;
            this._typeConverter = typeConverter;
        }

        /// <summary>
        /// Create a new alarm instance based on the alarm definition and event
        /// </summary>
        /// <param name="baseEvent">The event causing the alarm</param>
        /// <param name="alarmDef">The alarm definition connected to the event</param>
        /// <returns>Newly created alarm based on an alarm definition and event</returns>
        internal Alarm Create(BaseEvent baseEvent, ConfigAlarmDetail alarmDef)
        {
            // With no definition the lookup is skipped, and a lookup that returns null is also
            // replaced by the default High priority with number 1.
            AlarmPriority priority = alarmDef != null
                ? _alarmDataSettingsManager.LookupPriority(alarmDef.Priority)
                : null;

            // if the priority could not be found, create a dummy priority
            priority ??= new AlarmPriority
            {
                Number = 1,
                Name = @"High",
                Id = VideoOS.Central.Util.Constants.PriorityHigh,
                IsRepeatedSound = false,
                AllowDesktopNotifications = false,
            };

            // Without a definition, or when the lookup finds nothing, the alarm gets a placeholder
            // category with number 0, an empty name and an empty id.
            AlarmCategory category = alarmDef != null ? _alarmDataSettingsManager.LookupCategory(alarmDef.Category) : null;
            category ??= new AlarmCategory(0, @"", Guid.Empty);

            // The state is always looked up as New, whether or not there is a definition; the
            // fallback uses number 1 and the name "New".
            AlarmState state = _alarmDataSettingsManager.LookupState(VideoOS.Central.Util.Constants.StateNew);

            // if the state could not be found, create a dummy state
            state ??= new AlarmState(1, @"New", VideoOS.Central.Util.Constants.StateNew);

            // The alarm gets a fresh header ID rather than the event's. The definition's name,
            // when a definition is given, replaces the event name, and the type "System Event"
            // becomes "System Alarm"; every other type is kept as it is.
            var alarm = new Alarm
            {
                EventHeader = new EventHeader
                {
                    ID = Guid.NewGuid(),
                    Class = baseEvent.EventHeader.Class,
                    CustomTag = baseEvent.EventHeader.CustomTag,
                    Message = baseEvent.EventHeader.Message,
                    MessageId = baseEvent.EventHeader.MessageId,
                    Name = alarmDef != null ? alarmDef.Name : baseEvent.EventHeader.Name,
                    Priority = (ushort)priority.Number,
                    PriorityName = priority.Name,
                    Source = new EventSource
                    {
                        Description = baseEvent.EventHeader.Source.Description,
                        FQID = baseEvent.EventHeader.Source.FQID.Clone(),
                        Name = baseEvent.EventHeader.Source.Name
                    },
                    Timestamp = baseEvent.EventHeader.Timestamp,
                    Type = baseEvent.EventHeader.Type == @"System Event" ? @"System Alarm" : baseEvent.EventHeader.Type,
                    Version = baseEvent.EventHeader.Version,
                    ZoneList = baseEvent.EventHeader.ZoneList
                },
                AssignedTo = alarmDef != null ? alarmDef.Operators : "",
                Category = (ushort)category.Number,
                CategoryName = category.Name,
                State = (ushort)state.Number,
                StateName = state.Name,
                Description = alarmDef != null ? alarmDef.Description : ""
            };

            // Each as-cast yields null when the event is not of that type, and the matching helper
            // then does nothing. Order matters: the analytics step replaces reference, rule and
            // snapshot lists with new ones, and the access control step appends to whatever
            // reference list exists.
            InsertEventData(alarm, baseEvent as EventData);
            InsertAnalyticsData(alarm, baseEvent as AnalyticsEvent);
            InsertAccessControlData(alarm, baseEvent as AccessControlEvent);

            // Definition data is added last, so link references and the definition's rule entry
            // are appended after any lists that were filled from the event.
            if (alarmDef != null)
            {
                // Add automatic link sources as links
                if (alarmDef.LinkSources != null)
                {
                    alarm.ReferenceList ??= new ReferenceList();
                    // Only the dictionary keys are used; each key is a source id string resolved
                    // to an FQID.
                    foreach (string sourceIdString in alarmDef.LinkSources.Keys)
                    {
                        alarm.ReferenceList.Add(new Reference
                        {
                            FQID = _typeConverter.GetFQID(sourceIdString)
                        });
                    }
                }

                // The definition's rule is appended to any rules copied from an analytics event,
                // so such an alarm can list several rules.
                alarm.RuleList ??= new RuleList();
                alarm.RuleList.Add(new Rule
                {
                    ID = alarmDef.Id,
                    Name = alarmDef.Name,
                    Type = VideoOS.Central.Util.Constants.AlarmRuleType_AlarmDefinition.ToString()
                });
            }

            return alarm;
        }

        /// <summary>
        /// Acts only when the event carries a sequence. The start and end times come from that
        /// sequence. Decoded images are encoded to JPEG, and the width, height and encoded size are
        /// recorded for each.
        /// </summary>
        private static void InsertEventData(Alarm alarm, EventData eventData)
        {
            if (eventData is { EventSequence: not null })
            {
                alarm.StartTime = eventData.EventSequence.StartDateTime;
                alarm.EndTime = eventData.EventSequence.EndDateTime;

                if (eventData.EventSequence.SnapshotImages != null)
                {
                    alarm.SnapshotList = new SnapshotList();
                    foreach (Image image in eventData.EventSequence.SnapshotImages)
                    {
                        var snapshot = new Snapshot
                        {
                            Height = (uint)image.Height,
                            Width = (uint)image.Width,
                            Image = ImageToBytes(image),
                        };
                        // The size is taken from the encoded JPEG bytes, not from the in-memory
                        // image.
                        snapshot.SizeInBytes = (uint)snapshot.Image.Length;
                        alarm.SnapshotList.Add(snapshot);
                    }
                }

                if (eventData.EventSequence.SnapshotJPEGs != null)
                {
                    // ??= keeps the list filled from decoded images, so both kinds can be
                    // combined, with decoded images first. Ready-made JPEGs are stored as they
                    // are, and their width and height are left unset.
                    alarm.SnapshotList ??= new SnapshotList();
                    foreach (byte[] image in eventData.EventSequence.SnapshotJPEGs)
                    {
                        var snapshot = new Snapshot { Image = image, SizeInBytes = (uint)image.Length };
                        alarm.SnapshotList.Add(snapshot);
                    }
                }
            }
        }

        /// <summary>
        /// Copies analytics fields onto the alarm. Start and end times overwrite any values set
        /// from an event sequence. Each list replaces the alarm's list only when the event's list
        /// is non-null.
        /// </summary>
        private static void InsertAnalyticsData(Alarm alarm, AnalyticsEvent analyticsEvent)
        {
            if (analyticsEvent != null)
            {
                alarm.Count = analyticsEvent.Count;
                if (string.IsNullOrEmpty(alarm.Description))
                {
                    alarm.Description = analyticsEvent.Description;
                }
                else
                {
                    // The analytics description is appended after a blank line, so a definition
                    // description "Door" and an analytics description "Person detected" become
                    // "Door", an empty line, then "Person detected".
                    alarm.Description = alarm.Description + Environment.NewLine + Environment.NewLine + analyticsEvent.Description;
                }

                alarm.EndTime = analyticsEvent.EndTime;
                alarm.Location = analyticsEvent.Location;
                if (analyticsEvent.ObjectList != null)
                {
                    alarm.ObjectList = new AnalyticsObjectList();
                    alarm.ObjectList.AddRange(analyticsEvent.ObjectList);
                }

                if (analyticsEvent.ReferenceList != null)
                {
                    alarm.ReferenceList = new ReferenceList();
                    alarm.ReferenceList.AddRange(analyticsEvent.ReferenceList);
                }

                if (analyticsEvent.RuleList != null)
                {
                    alarm.RuleList = new RuleList();
                    alarm.RuleList.AddRange(analyticsEvent.RuleList);
                }

                if (analyticsEvent.SnapshotList != null)
                {
                    alarm.SnapshotList = new SnapshotList();
                    alarm.SnapshotList.AddRange(analyticsEvent.SnapshotList);
                }
                alarm.StartTime = analyticsEvent.StartTime;
                alarm.Vendor = analyticsEvent.Vendor;
            }
        }

        /// <summary>
        /// Adds each related surveillance item as a reference to the alarm. It then replaces the
        /// CustomTag copied from the event with a JSON object holding only the access control
        /// system event id, for example {"AccessControlSystemEventId":"42"} when the id is the
        /// string "42".
        /// </summary>
        private static void InsertAccessControlData(Alarm alarm, AccessControlEvent accessControlEvent)
        {
            if (accessControlEvent != null)
            {
                if (accessControlEvent.RelatedSurveillanceItems != null)
                {
                    alarm.ReferenceList ??= new ReferenceList();
                    foreach (var fqid in accessControlEvent.RelatedSurveillanceItems)
                    {
                        alarm.ReferenceList.Add(new Reference { FQID = fqid });
                    }
                }

                // To allow subscribers to the Alarms API aware about the Access Control System event id of an alarm,
                // we need to place that id in the alarm. Because there is no official field we are supposed to use
                // we decided to use an element of the JSON-serialized CustomTag field for that.
                alarm.EventHeader.CustomTag = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    AccessControlSystemEventId = accessControlEvent.AccessControlSystemEventId
                });
            }
        }

        /// <summary>
        /// Encodes the image as JPEG regardless of its original format and returns the whole
        /// encoded buffer.
        /// </summary>
        private static byte[] ImageToBytes(Image image)
        {
            using var stream = new MemoryStream();
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            stream.Seek(0, SeekOrigin.Begin);
            byte[] bytes = stream.ToArray();
            stream.Close();
            return bytes;
        }
    }
}
