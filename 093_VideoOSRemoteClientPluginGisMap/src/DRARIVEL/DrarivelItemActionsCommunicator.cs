/*
 * Wraps a DRARIVEL client for item menu actions: Retrieve asks for the actions offered for an item
 * id, kind and language, and PerformAction triggers one by its action id. Neither method lets an
 * exception escape; failures go to the supplied logger.
 */
using Microsoft.Extensions.Logging;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    internal class DrarivelItemActionsCommunicator : IDrarivelItemActionsCommunicator
    {
        private GisMapCommunication.Drarivel.IDrarivelClient _client;
        private Microsoft.Extensions.Logging.ILogger _log;

        public DrarivelItemActionsCommunicator(IDrarivelClient client, Microsoft.Extensions.Logging.ILogger log)
        {
            client.NullCheck();
            log.NullCheck();
            _client = client;
            _log = log;
        }

        /// <summary>
        /// On any exception, logs the inner exception's message when there is one, else the outer
        /// one, and returns an empty array; on success returns the response's PluginActions
        /// unchanged.
        /// </summary>
        public DrarivelItemMenuActionsData[] Retrieve(System.Guid itemId, System.Guid itemKind, string language)
        {
            try
            {
                GetDrarivelItemMenuActionsResp context = _client.GetDrarivelItemMenuActions(new GetDrarivelItemMenuActionsParams()
                {
                    Id = itemId,
                    Kind = itemKind,
                    Language = language
                });

                return context.PluginActions;
            }
            catch (System.Exception ex)
            {
                _log.LogError("{DrarivelItemMenuActionsData}::{Retrieve} call failed with message: {ExceptionMessage}", nameof(DrarivelItemMenuActionsData), nameof(Retrieve), (ex.InnerException ?? ex).Message);
            }

            return new DrarivelItemMenuActionsData[] { };
        }

        /// <summary>
        /// A failure is logged with the exception's own message and otherwise ignored, so callers
        /// cannot tell success from failure.
        /// </summary>
        public void PerformAction(System.Guid itemId, System.Guid kindId, string actionId)
        {
            try
            {
                _client.ActivatePluginAction(new ActivatePluginActionParams
                {
                    Id = itemId,
                    Kind = kindId,
                    ActionId = actionId
                });
            }
            catch (System.Exception ex)
            {
                _log.LogError("Failed to activate plug-in menu item action: {ExceptionMessage}", ex.Message);
            }
        }
    }
}
