/*
 * Disposable contract for DRARIVELObject records in which every id, parent, kind and plugin
 * reference is a string. Objects are listed by parent, by id array, or by kind with an optional
 * subKind that defaults to null. Besides the id, the update call takes only name and customData.
 */
using System;

namespace VideoOS.Management.Server
{
    public interface IMIPObjectComponent : IDisposable
    {
        string CreateDRARIVELObject(string id, string parentId, string name, string kind, string subKind, string pluginId, string customData);

        DRARIVELObject QueryDRARIVELObject(string id);

        DRARIVELObject[] QueryDRARIVELObjects(string parentId);

        DRARIVELObject[] QueryDRARIVELObjectsByIds(string[] drarivelObjectIds);

        DRARIVELObject[] QueryDRARIVELObjectsByKind(string kind, string subKind = null);

        void UpdateDRARIVELObject(string id, string name, string customData);

        void DeleteDRARIVELObject(string drarivelObjectId);
    }
}
