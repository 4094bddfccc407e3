using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// RestrictedMediaService for managing Restricted media and Restricted media live
    /// </summary>
    public class RestrictedMediaService
    {
        private static RestrictedMediaService _instance = null;

        /// <summary>
        /// Singleton for RestrictedMediaService.
        /// </summary>
        public static RestrictedMediaService Instance
        {
            get
            {
                // Created on first read, so an instance set earlier is kept.
                if (_instance == null)
                    _instance = new RestrictedMediaService();

                return _instance;
            }
            set
            {
                // Setting null makes the next read create a fresh default instance.
                _instance = value;
            }
        }

        // The service of a connected environment overrides these; the base has no server to ask and
        // returns null, like BookmarkService.

        /// <summary>
        /// Restricts playback of the devices' recordings between timeStart and timeEnd.
        /// </summary>
        public virtual RestrictedMediaResult RestrictedMediaCreate(ServerId serverId, IEnumerable<FQID> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        /// <summary>
        /// All playback restrictions of a server.
        /// </summary>
        public virtual RestrictedMedia[] RestrictedMediaQueryAll(ServerId serverId)
        {
            return null;
        }

        /// <summary>
        /// Changes the devices, texts or period of a playback restriction.
        /// </summary>
        public virtual RestrictedMediaResult RestrictedMediaUpdate(FQID restrictedMediaFqid, IEnumerable<FQID> devicesToAdd, IEnumerable<FQID> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        /// <summary>
        /// Removes a playback restriction.
        /// </summary>
        public virtual RestrictedMediaResult RestrictedMediaDelete(FQID restrictedMediaFqid)
        {
            return null;
        }

        /// <summary>
        /// Restricts the devices' live video from timeStart.
        /// </summary>
        public virtual RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
        {
            return null;
        }

        /// <summary>
        /// Ends the live restriction of the devices and restricts their recordings of the period.
        /// </summary>
        public virtual RestrictedMediaResult RestrictedMediaLiveModeExit(ServerId serverId, IEnumerable<FQID> devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            return null;
        }

        /// <summary>
        /// All live restrictions of a server.
        /// </summary>
        public virtual RestrictedMediaLive[] RestrictedMediaLiveQueryAll(ServerId serverId)
        {
            return null;
        }

        /// <summary>
        /// Changes the start of the devices' live restriction.
        /// </summary>
        public virtual RestrictedMediaLiveResult RestrictedMediaLiveUpdate(ServerId serverId, IEnumerable<FQID> devices, DateTime timeStart)
        {
            return null;
        }

        /// <summary>
        /// Removes the devices' live restriction.
        /// </summary>
        public virtual RestrictedMediaLiveResult RestrictedMediaLiveDelete(ServerId serverId, IEnumerable<FQID> devices)
        {
            return null;
        }
    }
}
