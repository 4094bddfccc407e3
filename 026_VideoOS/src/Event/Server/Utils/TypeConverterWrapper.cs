/*
 * Exposes the static TypeConverter through instance methods so it can be passed around as
 * ITypeConverter and IFullyQualifiedIdentifierProvider. Each method forwards its arguments
 * unchanged and returns the static result. Implementing both interfaces lets EventConverter's
 * constructor cast its ITypeConverter argument to IFullyQualifiedIdentifierProvider without
 * throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Utils
{
    public class TypeConverterWrapper : ITypeConverter, IFullyQualifiedIdentifierProvider
    {
        public Guid GetKind(Guid visualElementObjectType)
        {
            return TypeConverter.GetKind(visualElementObjectType);
        }

        public FQID GetFQID(string idString)
        {
            return TypeConverter.GetFQID(idString);
        }

        public FQID GetFQID(Guid id)
        {
            return TypeConverter.GetFQID(id);
        }

        public List<FQID> GetFQIDsFromIds(IEnumerable ids)
        {
            return TypeConverter.GetFQIDsFromIds(ids);
        }

        public List<string> GetIdsAsStringList(List<FQID> fqids)
        {
            return TypeConverter.GetIdsAsStringList(fqids);
        }

        public Hashtable GetIdsAndServerIdsAsHashtable(List<FQID> fqids)
        {
            return TypeConverter.GetIdsAndServerIdsAsHashtable(fqids);
        }

        public Hashtable GetIdsAsHashtable(List<FQID> fqids)
        {
            return TypeConverter.GetIdsAsHashtable(fqids);
        }

        public FQID GetItemFQID(BaseItem item, Guid serverGuid)
        {
            return TypeConverter.GetItemFQID(item, serverGuid);
        }
    }
}
