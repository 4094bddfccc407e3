using System;
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.DRARIVEL.Feature;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Utilities.Utilities;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates
{
    /// <summary>
    /// Handles saved search templates: finding, loading, saving, updating and deleting them, and
    /// tracking the active template. The public permission flags decide whether public templates
    /// are included or targeted.
    /// </summary>
    public interface ISearchTemplateManager
    {
        /// <summary>
        /// <para>Event triggered when the <see cref="ActiveSearchTemplate"/> attribute changes.</para>
        /// </summary>
        /// <remarks>
        /// The <see cref="ActiveSearchTemplate"/> changes in the following circumstances:
        /// <list type="bullet">
        /// <item>When a Search Template is loaded into a Search Edit Window.</item>
        /// <item>When a Search Template is saved as another name in the same Search Edit Window.</item>
        /// <item>When a new search is started from the button in the top-left corner of a Search Edit Window.</item>
        /// </list>
        /// </remarks>
        event EventHandler ActiveSearchTemplateChanged;
        
        /// <summary>
        /// <para>When a Search Template is loaded into the Search Feature, this attribute refers to the loaded Search Template.</para>
        /// <para><c>null</c> when no Search Template is loaded.</para>
        /// </summary>
        ISearchTemplate ActiveSearchTemplate { get; }

        /// <summary>
        /// Whether the currently logged in user has permission to read public Centralized Search Templates. 
        /// <para>In case this returns true - <see cref="ISearchTemplateManager.FindSearchTemplatesAsync"/> will include public Search Templates in the result.</para>
        /// </summary>
        bool UserHasReadPublicSearchPermission { get; }

        /// <summary>
        /// Whether the currently logged in user has permission to create public Centralized Search Templates. 
        /// <para>In case this returns true - Search Templates created from <see cref="SaveAsNewSearchTemplateAsync"/> will be created as public.</para>
        /// </summary>
        bool UserHasCreatePublicSearchPermission { get; }

        /// <summary>
        /// Whether the currently logged in user has permission to edit public Centralized Search Templates.
        /// <para>In case this returns true - <see cref="UpdateSearchTemplateAsync"/> trying to update a Search Template will be treated as a public Search Template if <see cref="ISearchTemplate.IsPrivate"/> is <c>false</c>, and as a private Search Template if <see cref="ISearchTemplate.IsPrivate"/> is <c>true</c>.</para>
        /// </summary>
        bool UserHasEditPublicSearchPermission { get; }

        /// <summary>
        /// Whether the currently logged in user has permission to delete public Centralized Search Templates. 
        /// <para>In case this returns true - <see cref="DeleteSearchTemplateAsync"/> trying to delete a Search Template will be treated as a public Search Template if <see cref="ISearchTemplate.IsPrivate"/> is <c>false</c>, and as a private Search Template if <see cref="ISearchTemplate.IsPrivate"/> is <c>true</c>.</para>
        /// </summary>
        bool UserHasDeletePublicSearchPermission { get; }

        /// <summary>
        /// Loads a Search Template object with the <see cref="ISearchModel"/> attribute inside the active <see cref="ICentralizedSearchController"/>.
        /// <para>This sets the <see cref="ActiveSearchTemplate"/> attribute to the given Search Template object.</para>
        /// </summary>
        /// <param name="searchTemplate">The Search Template that should be loaded into the Search Feature.</param>
        /// <param name="suppressChangeEvent">Don't trigger <see cref="ActiveSearchTemplateChanged"/> event, even if not <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">Throws if <paramref name="searchTemplate"/> is <c>null</c>.</exception>
        /// <returns><b>If successful:</b> <c>Success</c> returns <c>true</c>.
        /// <para><b>If unsuccessful:</b> <c>ErrorMessage</c> returns a message specifiying the cause. </para></returns>
        IResult LoadSearchTemplate(ISearchTemplate searchTemplate, bool suppressChangeEvent = false);

        /// <summary>
        /// <para>Saves the <see cref="ISearchModel"/> attribute inside the active <see cref="ICentralizedSearchController"/> instance as a <see cref="ISearchTemplate"/> object with the <see cref="ActiveSearchTemplate"/> attribute's <see cref="ISearchTemplate.Id"/>, <b>overwriting</b> any previously stored state in the Search Template.</para>
        /// <para>If the given Search Template did not already exist in the database, it will be created.</para>
        /// <para>You can verify whether the Search Template already exists by calling <see cref="FindSearchTemplatesAsync"/> with <see cref="ISearchTemplate.Id"/> param as filter.</para>
        /// </summary>
        /// <returns><b>If successful:</b> <c>Success</c> returns <c>true</c>.
        /// <para><b>If unsuccessful:</b> <c>Success</c> returns <c>false</c>, and <c>ErrorMessage</c> returns a message specifiying the cause. </para></returns>
        Task<IResult> SaveSearchTemplateAsync(SearchResultCombineType combineType);

        /// <summary>
        /// <para>Saves the <see cref="ISearchModel"/> attribute inside the active <see cref="ICentralizedSearchController"/> instance as a new <see cref="ISearchTemplate"/> object with a new <see cref="ISearchTemplate.Id"/> for the provided metadata.</para>
        /// <para>If an existing Search Template exists with the same <paramref name="name"/> and <paramref name="isPrivate"/>, a confirmation dialog will be shown asking to confirm overwriting.</para>
        /// <para>After successfully saving the Search Templates as a new template, <see cref="ActiveSearchTemplate"/> will be set to the new Search Template, and <see cref="ActiveSearchTemplateChanged"/> will be raised.</para>
        /// </summary>
        /// <param name="name">Name of the new Search Template.</param>
        /// <param name="description">Description of the new Search Template.</param>
        /// <param name="isPrivate">Whether the new Search Template is private or public.</param>
        /// <returns><b>If successful:</b> <c>Success</c> returns <c>true</c>.
        /// <para><b>If unsuccessful:</b> <c>Success</c> returns <c>false</c>, and <c>ErrorMessage</c> returns a message specifiying the cause. </para></returns>
        Task<IResult> SaveAsNewSearchTemplateAsync(SearchResultCombineType combineType, string name, string description, bool isPrivate);
        
        /// <summary>
        /// <para>Updates a <see cref="ISearchTemplate"/> object with new state.</para>
        /// <para>The attributes <paramref name="newName"/>, <paramref name="newDescription"/>, and <paramref name="newSearchQuery"/> must be supplied for this call. Populate either to <c>string.Empty</c> if you do not wish to update that attribute.</para>
        /// <para><see cref="ISearchTemplate.IsPrivate"/> of <paramref name="searchTemplate"/> determines which Search Template that will be targeted to update. You cannot update a private Search Template to a public Search Template with this method.</para>
        /// <para><b>The confirmation UI dialog will not show any information about which templates are private or public.</b> You can only call this function if you can guarantee that you are handling the search template ids correctly together with <see cref="ISearchTemplate.IsPrivate"/>.</para>
        /// <para>If <paramref name="newName"/> and <see cref="ISearchTemplate.IsPrivate"/> is already in use, a confirmation dialog will be shown asking for user confirmation overwriting the other Search Template to the new name.</para>
        /// </summary>
        /// <param name="searchTemplate">The Search Template to update.</param>
        /// <param name="newName">The new name of the Search Template.</param>
        /// <param name="newDescription">The new description of the Search Template.</param>
        /// <param name="newSearchQuery">The new query of the Search Template.</param>
        /// <returns><b>If successful:</b> <c>SearchTemplate</c> returns the updated Search Template.
        /// <para><b>If unsuccessful:</b> <c>SearchTemplate</c> returns <c>null</c>, and <c>ErrorMessage</c> returns a message specifiying the cause. </para></returns>
        Task<IUpdateSearchTemplateResult> UpdateSearchTemplateAsync(ISearchTemplate searchTemplate, string newName, string newDescription, string newSearchQuery);

        /// <summary>
        /// <para>Deletes the <see cref="ISearchTemplate"/> object specified by <paramref name="searchTemplateId"/>.</para>
        /// </summary>
        /// <param name="searchTemplateId">Id of the Search Template to delete.</param>
        /// <returns><b>If successful:</b> <c>Success</c> returns <c>true</c>.
        /// <para><b>If unsuccessful:</b> <c>Success</c> returns <c>false</c>, and <c>ErrorMessage</c> returns a message specifiying the cause. </para></returns>
        Task<IResult> DeleteSearchTemplateAsync(Guid searchTemplateId);

        /// <summary>
        /// Finds one or more Search Templates.
        /// </summary>
        /// <param name="count">Number of Search Templates to return at one time.</param>
        /// <param name="startIndex">Specify 0 to retrieve the first <paramref name="count"/> number of Search Templates. Specify 1 to retrieve the second <paramref name="count"/> number of Search Templates, which contains Search Templates #<paramref name="count"/> to (<paramref name="count"/> * 2 - 1), and so forth.</param>
        /// <param name="keywordFilter">Whether and what to filter Search Templates by Id, Name, or Description. A keyword will be considered found for a Search Template if the keyword is part of its Id, Name, *or* Description property. Case insensitive.</param>
        /// <param name="privateOnlyFilter">Whether to only include private Search Templates in the result.</param>
        /// <returns><b>If successful:</b> <c>Success</c> returns <c>true</c> and <c>SearchTemplates</c> returns a list with the Search Templates.
        /// <para><b>If unsuccessful:</b> <c>Success</c> returns <c>false</c>, <c>ErrorMessage</c> returns a message specifiying the cause, and <c>SearchTemplates</c> returns an empty list. </para></returns>
        Task<IFindSearchTemplatesResult> FindSearchTemplatesAsync(int count, int startIndex, string keywordFilter, bool privateOnlyFilter);
    }
}
