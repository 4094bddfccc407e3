/*
 * Keeps, for each image viewer, the list of timeline sequence sources registered for it, guarded
 * by one lock. Register and unregister change the dictionary under the lock and raise
 * RegisteredTimelineSequenceSourcesChanged only after releasing it. Readers get a copy of a
 * viewer's list. A viewer's entry is removed as soon as its last source is unregistered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.ImageViewer;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{   
    /// <summary>
    /// Central storage that keeps track of all TimelineSequenceSources that have been registered for each IImageViewer
    /// </summary>
    public class RegisteredTimelineSequenceSourcesManager
    {
        /// <summary>
        /// A viewer key exists only while it has at least one source, and no list holds the same
        /// source twice.
        /// </summary>
        private Dictionary<IImageViewer, List<TimelineSequenceSource>> _registeredSources = new Dictionary<IImageViewer, List<TimelineSequenceSource>>();
        private object _dictionaryLock = new object();

        /// <summary>
        /// An event that is raised when the registered source changes
        /// </summary>
        public event EventHandler RegisteredTimelineSequenceSourcesChanged = (_, __) => { };

        internal void RegisterTimelineSequenceSource(IImageViewer imageViewer, TimelineSequenceSource timelineSequenceSource)
        {
            bool inform = false;
            lock (_dictionaryLock)
            {
                // A source that is already in the viewer's list is ignored and raises no event.
                if (_registeredSources.ContainsKey(imageViewer))
                {
                    // IImageViewer already exists..
                    if (!_registeredSources[imageViewer].Contains(timelineSequenceSource))
                    {
                        _registeredSources[imageViewer].Add(timelineSequenceSource);
                        inform = true;
                    }
                }
                else
                {
                    _registeredSources[imageViewer] = new List<TimelineSequenceSource>() { timelineSequenceSource };
                    inform = true; 
                }
            }

            // Raised outside the lock, so subscriber code never runs while the dictionary is
            // locked.
            if (inform)
            {
                RegisteredTimelineSequenceSourcesChanged(this, EventArgs.Empty);
            }
        }

        internal void UnregisterTimelineSequenceSource(IImageViewer imageViewer, TimelineSequenceSource timelineSequenceSource)
        {
            bool inform = false;
            lock (_dictionaryLock)
            {
                // The event is raised whenever the viewer is known, whether or not this source was
                // in its list.
                if (_registeredSources.ContainsKey(imageViewer))
                {
                    _registeredSources[imageViewer].Remove(timelineSequenceSource);
                    inform = true;
                    if (!_registeredSources[imageViewer].Any())
                    {
                        // Called while this thread already holds the lock, which a C# lock allows.
                        // Since the list is empty at that point, that call removes the key without
                        // raising its own event, so only one event results.
                        UnregisterImageViewer(imageViewer);
                    }
                }
            }

            if (inform)
            {
                RegisteredTimelineSequenceSourcesChanged(this, EventArgs.Empty);
            }
        }

        internal void UnregisterImageViewer(IImageViewer imageViewer)
        {
            bool inform = false;
            lock (_dictionaryLock)
            {
                if (_registeredSources.ContainsKey(imageViewer))
                {
                    // An event is raised only if the viewer still had sources; removing an empty
                    // entry raises none.
                    if(_registeredSources[imageViewer].Any())
                    {
                        inform = true;
                    }
                    _registeredSources.Remove(imageViewer);
                }
            }

            if (inform)
            {
                RegisteredTimelineSequenceSourcesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// For the specified IImageViewer: Get all registered TimelineSequenceSources that it has registered to the RegisteredTimelineSequenceSourcesManager
        /// </summary>
        public IEnumerable<TimelineSequenceSource> GetRegisteredTimelineSequenceSources(IImageViewer imageViewer)
        {
            // Copied under the lock, so the caller can enumerate it while other threads register
            // or unregister sources. An unknown viewer gives an empty list.
            List<TimelineSequenceSource> tempList = new List<TimelineSequenceSource>();
            lock (_dictionaryLock)
            {
                if (_registeredSources.ContainsKey(imageViewer))
                {
                    tempList.AddRange(_registeredSources[imageViewer]);
                }
            }
            return tempList;
        }
    }
}
