using System;
using System.ComponentModel;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    /// <summary>
    /// Represents a Centralized Search Template that the currently logged in user has permissions to read.
    /// </summary>
    /// <remarks>
    /// These objects can only be returned from <see cref="ISearchTemplateManager.FindSearchTemplatesAsync"/>.
    /// </remarks>
    public interface ISearchTemplate : INotifyPropertyChanged
    {
        /// <summary>
        /// Id of the Search Template. Cannot be changed.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Name of the Search Template.
        /// </summary>
        string Name { get; set; }
        
        /// <summary>
        /// Short description about the Search Template.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Whether the Search Template is private or public. Cannot be changed.
        /// </summary>
        bool IsPrivate { get; }

        /// <summary>
        /// The query of Centralized Search Template. Obtained by calling <see cref="ISearchModel.Serialize"/> on the <see cref="ISearchModel"/> attribute inside the active <see cref="ICentralizedSearchController"/> instance before creating/saving it in the Search Templates database.
        /// <para>When loading a Search Template, the string is populated from this property into <see cref="ISearchModel"/> of the active <see cref="ICentralizedSearchController"/> instance by calling <see cref="ISearchModel.Deserialize"/>.</para>
        /// </summary>
        string SearchQuery { get; }

        /// <summary>
        /// Serializes up until 100 char for preview of the search query.
        /// </summary>
        string Serialize();
    }
}
