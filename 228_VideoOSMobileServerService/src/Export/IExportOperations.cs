using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// What an export part may do with other exports: find one by its id, and delete one.
    /// </summary>
    internal interface IExportOperations
    {
        Func<Guid, IExportEntry> Getter { get; }

        Func<Guid, Guid, FootageChannelsManager, ErrorCodes> Deleter { get; }
    }
}
