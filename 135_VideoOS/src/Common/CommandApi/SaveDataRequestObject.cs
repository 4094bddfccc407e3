using System;
using VideoOS.Common.Proxy.Server;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Request object used with the SaveData method.
    /// </summary>
    internal class SaveDataRequestObject : RequestObject
    {
        private Guid _viewGroupId;
        private IViewGroupData _viewGroupData;
        private object _asyncState;
        /// <summary>
        /// Uses the proxy's result enum, not the same-named enum in VideoOS.Shared.ServerAPI, so
        /// values must be mapped when crossing between them.
        /// </summary>
        private VideoOS.Common.Proxy.Server.SetViewGroupDataResultType _saveResult;

        /// <summary>
        /// Id of view group to save.
        /// </summary>
        public Guid ViewGroupId { get { return _viewGroupId; } }

        /// <summary>
        /// View group data object to save.
        /// </summary>
        public IViewGroupData ViewGroupData { get { return _viewGroupData; } }

        /// <summary>
        /// Async state, will be returned as part of the response.
        /// </summary>
        public object AsyncState { get { return _asyncState; } }

        /// <summary>
        /// Left at its default until the save response arrives; the caller sets it internally when
        /// the call completes.
        /// </summary>
        internal VideoOS.Common.Proxy.Server.SetViewGroupDataResultType SaveResult
        {
            get { return this._saveResult; }
            set { this._saveResult = value; }
        }

        /// <summary>
        /// Constructor for creating request object for SaveData call.
        /// </summary>
        /// <param name="viewGroupId">Id of view group to save.</param>
        /// <param name="viewGroupData">View group data object to save.</param>
        /// <param name="asyncState">Async state, will be returned as part of the response.</param>
        public SaveDataRequestObject(Guid viewGroupId, IViewGroupData viewGroupData, object asyncState)
            : base("SaveData", RequestType.LoadSave)
        {
            // Arguments are stored as given with no null check, so a null view group data object
            // reaches the save call unchanged.
            this._viewGroupId = viewGroupId;
            this._viewGroupData = viewGroupData;
            this._asyncState = asyncState;
        }
    }
}
