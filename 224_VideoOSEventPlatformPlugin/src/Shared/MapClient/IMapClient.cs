/*
 * Declares a map client that is opened, queried for objects of a type and relation as tree
 * entries, then closed.
 */
using System;
using System.ServiceModel;
using VideoOS.Event.PlatformPlugin.MapClient;

namespace VideoOS.Event.PlatformPlugin.Shared.MapClient
{
    public interface IMapClient
    {
        #region Get specific data

        TypeForTree[] GetAllObjectsOfType(Guid type, Guid relationType, string ID, int maxLevels, bool includeRoot);
   
        /// <summary>
        /// The standard WCF channel state, so callers can check for Opened or Faulted before a
        /// query.
        /// </summary>
        CommunicationState State { get; }
        #endregion

        #region Open and Close

        void Open();
        void Close();
        #endregion
    }
}
