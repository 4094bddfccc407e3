/*
 * Declares conversions between plain identifiers and FQID values: single lookups from a string or
 * Guid, bulk conversion of an untyped id collection, and turning FQID lists back into string lists
 * or Hashtables.
 */
using System.Collections;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Repository;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public interface IFullyQualifiedIdentifierProvider
    {
        FQID GetFQID(string idString);

        FQID GetFQID(System.Guid id);

        List<FQID> GetFQIDsFromIds(IEnumerable ids);
        Hashtable GetIdsAsHashtable(List<FQID> fqids);
        List<string> GetIdsAsStringList(List<FQID> fqids);
        Hashtable GetIdsAndServerIdsAsHashtable(List<FQID> fqids);
        /// <summary>
        /// The server Guid is passed separately from the item, so the caller chooses which server
        /// the resulting FQID refers to.
        /// </summary>
        FQID GetItemFQID(BaseItem item, System.Guid serverGuid);
    }
}
