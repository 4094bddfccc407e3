/*
 * Extension helpers over a bank's ArchiveMap, which maps each key table to its child tables. The
 * lookups search keys and children by name. The per-group checks take a key table and combine the
 * result for that key with the results for its children. A key table therefore has to come from
 * the map, for example through FindKeyTable, before it is passed to the group checks.
 */
using System.Collections.Generic;
using VideoOS.DatabaseUtility.MediaStorage;

namespace VideoOS.RemoteClient.Application.Data.Offline;

public static class MediaStorageExtensions
{
    /// <summary>
    /// Returns the key of the group the name belongs to: either the key itself or the key whose
    /// children contain the name. The first match in key enumeration order wins, and it returns
    /// null when nothing matches.
    /// </summary>
    public static TableInfo FindKeyTable(this BankInfo bank, string tableName)
    {
        foreach (var key in bank.ArchiveMap.Keys)
        {
            if (key.Name == tableName)
            {
                return key;
            }

            foreach (var table in bank.ArchiveMap[key])
            {
                if (table.Name == tableName)
                {
                    return key;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as FindKeyTable, but returns the matched table itself. That is the key when the
    /// key's name matches, otherwise the child.
    /// </summary>
    public static TableInfo FindTable(this BankInfo bank, string tableName)
    {
        foreach (var key in bank.ArchiveMap.Keys)
        {
            if (key.Name == tableName)
            {
                return key;
            }

            foreach (var table in bank.ArchiveMap[key])
            {
                if (table.Name == tableName)
                {
                    return table;
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// True if the key or any of its children passes CanBeFixed, so a group whose tables are all
    /// missing or empty counts as absent.
    /// </summary>
    public static bool TableExists(this BankInfo bank, TableInfo keyTable)
    {
        if (keyTable.CanBeFixed())
        {
            return true;
        }
        foreach (var table in bank.ArchiveMap[keyTable])
        {
            if (table.CanBeFixed())
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Key first, then children in map order. Missing tables are skipped, and the result is an
    /// empty list when nothing needs repair.
    /// </summary>
    public static ICollection<TableInfo> GetCorruptedTables(this BankInfo bank, TableInfo keyTable)
    {
        var corruptedTables = new List<TableInfo>();
        if (keyTable.Exists && keyTable.NeedsRepair)
        {
            corruptedTables.Add(keyTable);
        }
        foreach (var table in bank.ArchiveMap[keyTable])
        {
            if (table.Exists && table.NeedsRepair)
            {
                corruptedTables.Add(table);
            }
        }

        return corruptedTables;
    }
    
    /// <summary>
    /// Any existing table with a Failed status fails the whole group. A group with no existing
    /// tables still reports Verified.
    /// </summary>
    public static SignStatusType GetOverallSigningStatus(this BankInfo bank, TableInfo keyTable)
    {
        if (keyTable.Exists && keyTable.SignStatus == SignStatusType.Failed)
        {
            return SignStatusType.Failed;
        }
        
        foreach (var table in bank.ArchiveMap[keyTable])
        {
            if (table.Exists && table.SignStatus == SignStatusType.Failed)
            {
                return SignStatusType.Failed;
            }
        }

        return SignStatusType.Verified;
    }
    
    /// <summary>
    /// Example: a table that exists, is empty and does not need repair gives false, while the same
    /// empty table flagged NeedsRepair gives true.
    /// </summary>
    public static bool CanBeFixed(this TableInfo tableInfo)
    {
        return tableInfo.Exists && (!tableInfo.IsEmpty || tableInfo.NeedsRepair);
    }    
}
