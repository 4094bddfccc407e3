using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>Data for a particular metadata type.</summary>
    public interface IMetadataTypeInfo
    {
        /// <summary>GUID representing the type internally. Should not be displayed to the user.</summary>
        Guid Id { get; set; }

        /// <summary>String representing the metadata type (not localized).</summary>
        string Name { get; set; }

        /// <summary>GUID representing the type internally when used in matrix. Should not be displayed to the user.</summary>
        Guid DisplayId { get; set; }

        /// <summary>String representing the metadata type (localized) to be used in matrix.</summary>
        string DisplayName { get; set; }

        /// <summary>Duration the meta data is valid. 0 = The duration is undefined and it is not shown in Smart Clients. -1 = Duration is indefinite.</summary>
        int ValidTime { get; set; }
    }
}
