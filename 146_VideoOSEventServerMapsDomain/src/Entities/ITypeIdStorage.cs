/*
 * A stored reference made of an id, a type Guid and a server Guid, with XML load and save.
 * HasLocalRelation treats it as local only when ServerId is Guid.Empty.
 */
using System;
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public interface ITypeIdStorage
    {
        string Id { get; set; }

        Guid Type { get; set; }

        Guid ServerId { get; set; }

        void LoadXml(XmlElement node);

        string GetXml(string rootName);

        TypeID ToTypeId();
    }
}
