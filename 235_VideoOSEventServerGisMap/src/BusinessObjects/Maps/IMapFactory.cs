/*
 * Creates browse maps, either empty or with given id, name and note.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    public interface IMapFactory
    {
        IBrowseMap CreateBrowseMap();
        IBrowseMap CreateBrowseMap(Guid id, string name, string note);
    }
}
