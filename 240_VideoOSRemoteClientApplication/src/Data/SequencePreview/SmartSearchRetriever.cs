/*
 * Sets up a sequence retriever for smart search on one camera. The constructor gives the base
 * retriever a SmartSearchLoader and a ThumbLoader built with a smart-search image exporter
 * factory. Initialize packs the time window, motion level, view item and controller manager into a
 * SmartSearchLoaderFilter keyed by the camera id, then hands that to the base Initialize.
 * SmartSearchLoaderFilter only carries these values, and only its constructor sets them.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    class SmartSearchRetriever : SequenceRetriever
    {
        /// <summary>
        /// Each retriever gets its own loader and thumbnail loader; the thumbnail loader shares the
        /// settings passed to the base.
        /// </summary>
        public SmartSearchRetriever(ISettings settings)
            : base(settings, new SmartSearchLoader(), new ThumbLoader(settings, new ImageExporterFactorySmartSearch()))
        { }

        public void Initialize(DateTime centerTimeUtc, int startIndex, int endIndex, Guid cameraId, DateTime minTime, DateTime maxTime, int motionLevel, VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem viewItem, IControllerManager controllerManager)
        {
            Dictionary<Guid, ISequenceLoaderFilter> sequenceLoaderFilters = new Dictionary<Guid, ISequenceLoaderFilter>();
            // The dictionary holds a single entry keyed by cameraId, so the base retriever sees
            // exactly one camera. All search parameters travel inside that filter rather than as
            // separate arguments.
            sequenceLoaderFilters.Add(cameraId, new SmartSearchLoaderFilter(minTime, maxTime, motionLevel, viewItem, controllerManager));
            // The cursor parameters are built with a zero span and passed along with the index
            // range unchanged.
            base.Initialize(centerTimeUtc, sequenceLoaderFilters, startIndex, endIndex, CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero));
        }
    }

    public class SmartSearchLoaderFilter : ISequenceLoaderFilter
    {
        public DateTime MinTime { get; private set; }
        public DateTime MaxTime { get; private set; }
        public int MotionLevel { get; private set; }

        public VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem ViewItem { get; private set; }

        public IControllerManager ControllerManager { get; private set; }

        public SmartSearchLoaderFilter(DateTime minTime, DateTime maxTime, int motionLevel, VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem viewItem, IControllerManager controllerManager)
        {
            MinTime = minTime;
            MaxTime = maxTime;
            MotionLevel = motionLevel;
            ViewItem = viewItem;
            ControllerManager = controllerManager;
        }
    }
}
