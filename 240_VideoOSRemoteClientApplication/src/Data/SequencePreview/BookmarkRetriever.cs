/*
 * Configures a sequence retriever for bookmarks, pairing a BookmarkLoader with a thumbnail loader.
 * Initialize groups the requested cameras by the server that owns them. It then gives the base
 * retriever one bookmark filter per server, all sharing the same time window, users and search
 * text.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Data;
using VideoOS.UI.Common.Data.SequenceRetriever;

namespace VideoOS.RemoteClient.Application.Data.SequencePreview
{
    public class BookmarkRetriever : VideoOS.UI.Common.Data.SequenceRetriever.SequenceRetriever
    {
        public BookmarkRetriever(ISettings settings)
            : base(settings, new BookmarkLoader(), new ThumbLoader(settings, new ImageExporterFactory()))
        {
        }

        public void Initialize(DateTime baseTimeUtc, int startIndex, int endIndex, Guid[] cameraIds, DateTime minTime, DateTime maxTime, string[] users, string searchString)
        {
            // Cameras not found in the server configuration are dropped; a camera id listed twice
            // is added twice to its server's list.
            Dictionary<Guid, List<Guid>> serverCamIdToCamId = new Dictionary<Guid, List<Guid>>();
            foreach (Guid camId in cameraIds)
            {
                Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camId);
                if (camera != null)
                {
                    if (!serverCamIdToCamId.ContainsKey(camera.ServerId))
                    {
                        serverCamIdToCamId.Add(camera.ServerId, new List<Guid>());
                    }
                    serverCamIdToCamId[camera.ServerId].Add(camId);
                }
            }
            Dictionary<Guid, ISequenceLoaderFilter> filterContainer = new Dictionary<Guid, ISequenceLoaderFilter>();
            foreach (KeyValuePair<Guid, List<Guid>> kvPair in serverCamIdToCamId)
            {
                // Each filter's device list holds only that server's cameras, and the filter is
                // keyed by server id.
                filterContainer.Add(kvPair.Key, new BookmarkLoaderFilter(minTime, maxTime, kvPair.Value.ToArray(), users, searchString));
            }

            // The cursor parameters are fixed here rather than supplied by the caller.
            base.Initialize(baseTimeUtc, filterContainer, startIndex, endIndex, CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero));
        }
    }
}
