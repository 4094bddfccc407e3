using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains all the viewlayout related public methods.
    /// </summary>
    public interface IViewLayoutComponent : IDisposable
    {
        /// <summary>
        /// Query viewlayout by given id
        /// </summary>
        /// <param name="id">Guid of viewlayout to fetch</param>
        /// <returns>The viewlayout with given id</returns>
        ViewLayout QueryViewLayout(string id);

        /// <summary>
        /// Query all viewlayout in a viewgroup
        /// </summary>
        /// <param name="viewLayoutGroupId">Guid of viewgroup to fetch viewlayouts from</param>
        /// <returns>List of viewlayout ids</returns>
        string[] QueryViewLayoutIds(string viewLayoutGroupId);

        /// <summary>
        /// Query viewlayout by given ids
        /// </summary>
        /// <param name="ids">Guid of viewlayout to fetch</param>
        /// <returns>The viewlayouts with given ids</returns>
        ViewLayout[] QueryViewLayoutsByIds(string[] ids);

        /// <summary>
        /// Creates a new viewlayout under a viewgroup
        /// </summary>
        /// <param name="id">New viewlayout id</param>
        /// <param name="viewLayoutGroupId">Guid of viewgroup to create new viewlayout at</param>
        /// <param name="name">Name of the new viewlayout</param>
        /// <param name="description">Description of the new viewlayout</param>
        /// <param name="definitionXml">Definition of the new viewlayout</param>
        void CreateViewLayout(string id, string viewLayoutGroupId, string name, string description, string definitionXml);

        /// <summary>
        /// Update a viewlayout
        /// </summary>
        /// <param name="id">Viewlayout id to update</param>
        /// <param name="name">New name</param>
        /// <param name="description">New description</param>
        /// <param name="definitionXml">New definition</param>
        void UpdateViewLayout(string id, string name, string description, string definitionXml);

        /// <summary>
        /// Delete a viewlayout by given id
        /// </summary>
        /// <param name="id">Guid of viewlayout to delete</param>
        void DeleteViewLayout(string id);
    }
}
