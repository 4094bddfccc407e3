using System;
using System.Diagnostics.Contracts;

using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.RemoteClient.Application.Interfaces;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    /// <summary>
    /// Describes an object that can retrieve available DRARIVEL Item actions and perform action over DRARIVEL Item.
    /// </summary>
    internal interface IDrarivelItemActionsCommunicator
    {
        /// <summary>
        /// Retrieves available DRARIVEL Item actions.
        /// </summary>
        /// <param name="itemId">Id of the DRARIVEL Item.</param>
        /// <param name="itemKind">Id of the DRARIVEL Item kind.</param>
        /// <param name="language">CultureInfo language passed as IETF language tag string.
        /// See: <see cref="IClientConfig.Language"/>.
        /// </param>
        /// <returns>Array of available actions.</returns>
        [Pure] DrarivelItemMenuActionsData[] Retrieve(Guid itemId, Guid itemKind, string language);

        /// <summary>
        /// Performs an action for a DRARIVEL Item.
        /// </summary>
        /// <param name="itemId">Id of the DRARIVEL Item.</param>
        /// <param name="kindId">Id of the DRARIVEL Item kind.</param>
        /// <param name="actionId">Id of the action to perform.</param>
        void PerformAction(Guid itemId, Guid kindId, string actionId);
    }
}
