using System;
using System.Collections.Generic;

using VideoOS.Common.Integration.Threading;
using VideoOS.Management.Server.ApplicationServices;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    internal class Event
    {
        private const string CONFIG_KEY_MAX_THREADS = "VideoOS.Management.Server.Event.HighPriorityMaxThreads";
        private const int DEFAULT_MAX_THREADS = 10;

        /// <summary>
        /// Thread pool used by the event system. Events will pass through
        /// this serial 
        /// </summary>
        private static SmartThreadPool _eventProcessingThreadPoolThrottle;
        /// <summary>
        /// Thread pool used by the event system for high priority events. Events will pass through
        /// this concurrent 
        /// </summary>
        private static SmartThreadPool _eventProcessingHighPriorityThreadPoolThrottle;

        /// <summary>
        /// Both pools are built once per AppDomain, the first time Event is used; a throw here
        /// would leave the Event type unusable.
        /// </summary>
        static Event()
        {
            // create serial thread pool
            _eventProcessingThreadPoolThrottle = new SmartThreadPool(new SmartThreadPoolStartInfo
            {
                MinWorkerThreads = 0,
                MaxWorkerThreads = 3,
                ThreadPriority = System.Threading.ThreadPriority.BelowNormal
            })
            {
                Name = "Management.Server.Event (Low priority)"
            };

            // create concurrent thread pool
            SmartThreadPoolStartInfo poolStartInfo = new SmartThreadPoolStartInfo();
            poolStartInfo.MinWorkerThreads = 0;
            poolStartInfo.MaxWorkerThreads = DEFAULT_MAX_THREADS;
            try
            {
                // try to get config setting
                string maxThreadString = Config.Instance.GetAppSetting(CONFIG_KEY_MAX_THREADS, CONFIG_KEY_MAX_THREADS);
                if (!string.IsNullOrWhiteSpace(maxThreadString) && int.TryParse(maxThreadString, out int maxThreads))
                {
                    // No range check is applied; the parsed value goes to the pool as it is.
                    poolStartInfo.MaxWorkerThreads = maxThreads;
                    GeminiTrace.Info(FormattableString.Invariant($"{CONFIG_KEY_MAX_THREADS} set to {maxThreads}"));
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the message, and MaxWorkerThreads stays at
                // DEFAULT_MAX_THREADS.
                GeminiTrace.Warning(FormattableString.Invariant($"Error setting {CONFIG_KEY_MAX_THREADS}, using default value of {DEFAULT_MAX_THREADS}.{System.Environment.NewLine}{ex.StackTrace}"));
            }
            poolStartInfo.ThreadPriority = System.Threading.ThreadPriority.Normal;
            _eventProcessingHighPriorityThreadPoolThrottle = new SmartThreadPool(poolStartInfo)
            {
                Name = "Management.Server.Event (Normal priority)"
            };
        }


        /// <summary>
        /// Fire a new event without checking permissions. To be used at own risk.
        /// </summary>
        /// <param name="requestContext">Gemini context</param>
        /// <param name="eventTypeName">Event type</param>
        /// <param name="eventObjectId">Object id</param>
        /// <param name="action">Event action</param>
        public void FireAsyncEventNoPermissionCheck(IGeminiRequestContext requestContext, string eventTypeName, string eventObjectId, EventAction action)
        {
            FireAsyncEventNoPermissionCheck(requestContext, eventTypeName, eventObjectId, action, null);
        }

        /// <summary>
        /// Fire a new event without checking permissions. To be used at own risk.
        /// </summary>
        /// <param name="requestContext">Gemini context</param>
        /// <param name="eventTypeName">Event type</param>
        /// <param name="eventObjectId">Object id</param>
        /// <param name="action">Event action</param>
        /// <param name="data">Add event data to be accessed in the rules engine</param>
        public void FireAsyncEventNoPermissionCheck(IGeminiRequestContext requestContext, string eventTypeName, string eventObjectId, EventAction action, Dictionary<string, string> data, bool isHighPriority = false)
        {
            // Saving the event comes before queuing it, so an event is handed to a pool only after
            // SaveEvent has returned.
            try
            {
                GeminiTrace.Verbose("Processing asynchronous event of the following type: '{0}'.", eventTypeName);

                EventObject eventObject = CreateEventObject(requestContext, eventTypeName, eventObjectId, action, data);

                // save the valid event in the db
                SaveEvent(eventObject);

                //notify asynchronously that the event is currently stored
                Notify(eventObject, isHighPriority);
            }
            catch (Exception)
            {
                // Rethrows with the original stack; failures while creating or saving the event
                // reach the caller, while failures during notification do not.
                throw;
            }
        }

        /// <summary>
        /// Creates a new event object.
        /// </summary>
        /// <param name="eventTypeName"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static EventObject CreateEventObject(IGeminiRequestContext requestContext, string eventTypeName, string eventObjectId, EventAction action,  Dictionary<string, string> data)
        {
            return new EventObject(requestContext, eventTypeName, eventObjectId, action, data);
        }

        // save the event to the database
        private static int SaveEvent(EventObject eventObject)
        {
            // The argument is not used; the result comes from the static EventObject.Save.
            return EventObject.Save();
        }

        /// <summary>
        /// Queues the event on the thread pool matching its priority.
        /// </summary>
        private void Notify(EventObject eventObject, bool isHighPriority)
        {
            // High priority events go to the Normal-priority pool sized by config; all others
            // share the 3-thread BelowNormal pool.
            if (isHighPriority)
            {
                _eventProcessingHighPriorityThreadPoolThrottle.QueueWorkItem(DoNotification, eventObject);
            }
            else
            {
                _eventProcessingThreadPoolThrottle.QueueWorkItem(DoNotification, eventObject);
            }
        }

        /// <summary>
        /// Runs on a pool thread; every exception is caught and logged so that a failing
        /// notification cannot end the work item with an error.
        /// </summary>
        private object DoNotification(object theEvent)
        {
            // enter the thread and process the event
            EventObject eventObject = (EventObject)theEvent;

            try
            {
                NotificationManager.Notify(eventObject);
            }
            catch (Exception e)
            {
                // GeminiApplicationCore.LogException also automatically inserts more data in the message - we don't need to add it manually.
                if (e is VideoOS.Management.Common.VmoServiceException)
                {
                    // VmoServiceException is logged with the default event id and type; any other
                    // exception is logged as an unhandled error.
                    GeminiApplicationCore.LogException(
                        eventObject.RequestContext,
                        VmoResources.VMO63013, // paramter: $VMO63013$=63013 Errors occurred during handling of "{0}" event.
                        e);
                }
                else
                {
                    GeminiApplicationCore.LogException(
                        eventObject.RequestContext,
                        VmoResources.VMO63013, // paramter: $VMO63013$=63013 Errors occurred during handling of "{0}" event.
                        e,
                        GeminiEventId.UnhandledExceptionOccurred,
                        System.Diagnostics.EventLogEntryType.Error);
                }
            }

            return null;
        }
    }
}
