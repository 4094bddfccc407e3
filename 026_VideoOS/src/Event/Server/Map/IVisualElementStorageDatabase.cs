using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Map.Data;

namespace VideoOS.Event.Server.Map 
{
    /// <summary>
    /// Interface handling the memory storage of the visual elements. This structure is loaded once
    /// and accessed many times. There is no need for hitting the dtabase a lot to retrieve properties that are stored alone in a tree structure.
    /// </summary>
    public interface IVisualElementStorageDatabase : IConfigurable
    {
        /// <summary>
        /// hold onto the read lock
        /// </summary>
        void EnterReadLock();
        /// <summary>
        /// hold onto the upgradable read lockm because we are window shopping, but might want to buy
        /// something. Only one upgradabel read lock allowed at a time otherwise we get deadlock
        /// </summary>
        void EnterUpgradeableReadLock();
        /// <summary>
        /// hold onto write lock because we are updating the database
        /// </summary>
        void EnterWriteLock();
        /// <summary>
        /// release the read lock
        /// </summary>
        void ExitReadLock();
        /// <summary>
        /// release upgradeable lock
        /// </summary>
        void ExitUpgradeableReadLock();
        /// <summary>
        /// release the write lock
        /// </summary>
        void ExitWriteLock();
        /// <summary>
        /// the map elements by id and owner guid
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> Elements {get;}
        /// <summary>
        /// the maps elements by owner id
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> OwnerElements {get;}
        /// <summary>
        /// Relation Elements by relation id...e.g. which elements have this guid as relation id
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> RelationElements {get;}
        /// <summary>
        /// the maps top most elements by owner id
        /// </summary>
        Dictionary<string, IVisualElementStorage> RootElements {get;}
        /// <summary>
        /// the elements that have a foreign relation 
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> ForeignRelationElements {get;}
        /// <summary>
        /// elements in a relation loop
        /// </summary>
        Dictionary<string, Dictionary<string, IVisualElementStorage>> CyclicElements {get;}
        /// <summary>
        /// the last timestamp for an element of a certain type
        /// </summary>
        Dictionary<Guid, DateTime> TypeTimestamps {get;}
        /// <summary>
        /// deleted elements from the client that whould perform a force update and ignore all timestamps. Fixes the syncronization problem.
        /// </summary>
        List<IVisualElementStorage> DeletedElements {get;}


        /// <summary>
        /// Update the display data of an element
        /// </summary>
        /// <param name="id">The element</param>
        /// <param name="data">The display data</param>
        void UpdateDisplayData(Guid id, string data);
        /// <summary>
        /// Delete the display data of an element
        /// </summary>
        /// <param name="id">The element</param>
        void DeleteDisplayData(Guid id);
        /// <summary>
        /// Get the display data of an element
        /// </summary>
        /// <param name="id">The element</param>
        /// <returns>The display data</returns>
        string GetDisplayData(Guid id);
        /// <summary>
        /// This property is used to query if shoul save the elements to the database. This information
        /// is set when elements are changed, added and maybe other items need to sent top the database.
        /// </summary>
        bool ShouldSave { get; set; }
    }
}
