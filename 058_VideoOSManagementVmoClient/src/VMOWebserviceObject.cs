/*
 * Holds plain data records for objects exchanged with the web service: an object's property
 * collection, its relations to other objects, its id and its type, plus a group-to-member id pair.
 * Entity names become types through EntityNameAttributeHandlerWrapper.GetClassType when an object
 * or relation is constructed, so that lookup runs once per instance. Every property here is set
 * only in a constructor and has a private setter.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient 
{
    internal class VmoRelationCollection : System.Collections.Generic.List<VmoRelation>
    {
    }

    [System.Diagnostics.DebuggerDisplay("Type: {Type.Name}; Id: {Id}; IsWeak: {IsWeakRelation}")]
    internal class VmoRelation
    {
        /// <summary>
        /// The two-argument form delegates with false, so a relation is strong unless weakness is
        /// passed explicitly.
        /// </summary>
        internal VmoRelation(string entityName, string id) : this(entityName, id, false)
        {
        }

        internal VmoRelation(string entityName, string id, bool isWeakRelation)
        {
            Id = id;
            Type = EntityNameAttributeHandlerWrapper.GetClassType(entityName);
            IsWeakRelation = isWeakRelation;
        }

        internal string Id 
        { get; private set; }
        internal Type Type
        { get; private set; }
        internal bool IsWeakRelation 
        { get; private set; }

        public override string ToString()
        {
            // For a type named X, id "7" and a weak relation, this yields "X: 7, weak".
            return Type.Name + ": " + Id  + ", " + (IsWeakRelation ? "weak" : "strong");
        }
    }

    internal class VMOWebserviceObject
    {
        public VMOWebserviceObject(VmoPropertyCollection properties, VmoRelationCollection relations, string id, Type type)
        {
            this.Properties = properties;
            this.Relations = relations;
            this.Id = id;
            this.Type = type;
        }

        /// <summary>
        /// Differs from the first constructor only in resolving Type from the entity name, the same
        /// way VmoRelation does.
        /// </summary>
        public VMOWebserviceObject(VmoPropertyCollection properties, VmoRelationCollection relations, string id, string entityName)
        {
            this.Properties = properties;
            this.Relations = relations;
            this.Id = id;
            this.Type = EntityNameAttributeHandlerWrapper.GetClassType(entityName);
        }

        public VmoPropertyCollection Properties { get; private set; }
        public VmoRelationCollection Relations { get; private set; }
        public string Id { get; private set; }
        public Type Type { get; private set; }
    }

    internal class GenericWebserviceGroupMembers
    {
        public GenericWebserviceGroupMembers(string groupId, string memberId)
        {
            this.GroupId = groupId;
            this.MemberId = memberId;
        }

        public string GroupId { get; private set; }
        public string MemberId { get; private set; }
    }
}
