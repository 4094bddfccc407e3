/*
 * One stored visual element: its ids, name, bounds, display XML, access list and timestamps, with
 * XML load and save, a deleted mark, and conversions to full, minimal and simple element DTOs.
 */
using System;
using System.Xml;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementStorage
    {
        void Update(VisualElement visualElement);

        void UpdateBounds(Bounds bounds);

        ITypeIdStorage VisualOwnerID { get; set; }

        ITypeIdStorage ID { get; set; }

        ITypeIdStorage RelationID { get; set; }

        string DisplayXML { get; set; }

        string Name { get; set; }

        IBoundsStorage Bounds { get; set; }

        DateTime Timestamp { get; set; }

        /// <summary>
        /// VisualElementAccessManager sets an owner's ChildTimestamp to a child's new Timestamp
        /// whenever it restamps that child.
        /// </summary>
        DateTime ChildTimestamp { get; set; }

        DateTime ChildDeletedTimestamp { get; set; }

        bool IsDeleted { get; }

        void DeleteDisplayXML();

        void MarkAsDeleted();

        IAccessListStorage AccessList { get; }

        void LoadXML(XmlElement node);

        string GetXML(string rootName);

        VisualElement ToVisualElement();

        VisualElement ToMinimalVisualElement();

        SimpleVisualElement ToSimpleVisualElement();
    }
}
