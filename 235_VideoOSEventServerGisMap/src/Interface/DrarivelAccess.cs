/*
 * Declares the host-side contract through which map logic reads Drarivel layers, QuadaRo plugin
 * data and item menu actions, and triggers plugin actions on behalf of a set of user ids. A host
 * subclass assigns Instance through the protected setter, and Instance stays null until then.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;

namespace VideoOS.EventServer.GisMap.Interface
{
    /// <summary>
    /// Abstract class that shall be implemented by the host in order to de-couple the map logic from the host implementation.
    /// The host can obtain the singleton by calling <see cref="Instance"/> at the host implementation level.
    /// </summary>
    public abstract class DrarivelAccess
    {
        private static DrarivelAccess _instance;
        public static DrarivelAccess Instance
        {
            get => _instance;
            protected set => _instance = value;
        }

        /// <summary>
        /// The constructor is protected, so only subclasses can be created.
        /// </summary>
        protected DrarivelAccess()
        {
        }

        public abstract IEnumerable<DrarivelLayer> GetDrarivelLayers(UserId[] userIds, string language);

        public abstract IEnumerable<DrarivelPluginData> GetQuadaRo();
        public abstract IEnumerable<DrarivelPluginData> GetQuadaRo(UserId[] userIds, string language, bool onlyGisMapEnabled);

        public abstract IEnumerable<DrarivelItemMenuActionsData> GetDrarivelItemMenuActions(UserId[] userIds, Guid itemId, Guid kind, string language);

        public abstract void ActivatePluginAction(UserId[] userIds, Guid itemId, Guid kind, string actionId);
    }
}
