/*
 * Sets up the base security communication with the read action id and a table mapping six device
 * kinds to namespace ids. The base class uses this table to choose the namespace for each kind it
 * queries.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Security
{
    internal class VmoItemReadSecurityCommunication : VmoSecurityCommunication
    {
        #region Const

        private const string AuthorizationActionId = "GENERIC_READ";

        #endregion Const

        #region Fields

        /// <summary>
        /// The base copies this table. Any kind missing from it gets no namespace id and is
        /// reported as no access without a server call.
        /// </summary>
        private static readonly Dictionary<Guid, Guid> NamespaceIds = new Dictionary<Guid, Guid>{
                      {Kind.Camera, new Guid("623D03F8-C5D5-46BC-A2F4-4C03562D4F85")},
                      {Kind.Microphone, new Guid("15F48F88-CA89-4926-9A84-2B02864EC77A")},
                      {Kind.Speaker, new Guid("48B602BC-E752-4BBF-8E2A-7DE01F53A6DD")},
                      {Kind.InputEvent, new Guid("3ED79EF0-EE2F-40B8-A49A-17E9380C5932")},
                      {Kind.Output, new Guid("A95FCE90-753D-4CB7-86FB-F8CAD9F93B67")},
                      {Kind.TriggerEvent, new Guid("D4FF31CD-D9AC-46DF-8E92-5B545D191BAF")}};

        #endregion Fields

        #region Constructors

        /// <summary>
        /// VmoItemReadSecurityCommunication constructor.
        /// </summary>
        /// <param name="configHost"></param>
        public VmoItemReadSecurityCommunication(ConfigHost configHost) : base(configHost, NamespaceIds,
            AuthorizationActionId)
        {
        }

        #endregion Constructors
    }
}
