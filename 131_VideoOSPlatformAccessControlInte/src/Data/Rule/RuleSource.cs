using System;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Base class for access control event sources
    /// </summary>
    public abstract class RuleSourceBase : RuleElementBase
    {
        /// <summary>
        /// Construct a rule source from its serializable data class
        /// </summary>
        internal static RuleSourceBase Create(RuleSourceBaseData ruleSourceBaseData)
        {
            // The checks run in this order and the first match decides the source type; unknown
            // types and null yield null, which AccessControlRule drops instead of failing.
            if (ruleSourceBaseData is AccessControlAllDoorsRuleSourceData)
                return new AccessControlAllDoorsRuleSource((AccessControlAllDoorsRuleSourceData) ruleSourceBaseData);
            if (ruleSourceBaseData is AccessControlDoorRuleSourceData)
                return new AccessControlDoorRuleSource((AccessControlDoorRuleSourceData) ruleSourceBaseData);
            if (ruleSourceBaseData is AccessControlOperationableInstanceRuleSourceData)
                return new AccessControlOperationableInstanceRuleSource((AccessControlOperationableInstanceRuleSourceData) ruleSourceBaseData);
            if (ruleSourceBaseData is SystemItemRuleSourceData)
                return new SystemItemRuleSource((SystemItemRuleSourceData) ruleSourceBaseData);
            return null;
        }
    }

    /// <summary>
    /// Source for all doors
    /// </summary>
    public class AccessControlAllDoorsRuleSource : RuleSourceBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlAllDoorsRuleSource(AccessControlAllDoorsRuleSourceData accessControlAllDoorsRuleSourceData)
        {
        }

        /// <summary>
        /// Source for all doors
        /// </summary>
        public AccessControlAllDoorsRuleSource()
        {
        }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // The all-doors source has no fields, so the data class is always empty.
            return new AccessControlAllDoorsRuleSourceData();
        }
    }

    /// <summary>
    /// Source for a single door
    /// </summary>
    public class AccessControlDoorRuleSource : RuleSourceBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlDoorRuleSource(AccessControlDoorRuleSourceData accessControlDoorRuleSourceData)
        {
            // Only DoorUnitId is kept; no check that the id is non-empty.
            DoorUnitId = accessControlDoorRuleSourceData.DoorUnitId;
        }

        /// <summary>
        /// Source for a single door
        /// </summary>
        /// <param name="doorUnitId">Id of the door unit</param>
        public AccessControlDoorRuleSource(Guid doorUnitId)
        {
            // The id is stored as given; validity against existing door units is not checked here.
            DoorUnitId = doorUnitId;
        }

        /// <summary>
        /// Id of the door unit
        /// </summary>
        public Guid DoorUnitId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // The round trip keeps DoorUnitId unchanged.
            return new AccessControlDoorRuleSourceData{DoorUnitId = DoorUnitId};
        }
    }

    /// <summary>
    /// Source for operationable instance
    /// </summary>
    public class AccessControlOperationableInstanceRuleSource : RuleSourceBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlOperationableInstanceRuleSource(AccessControlOperationableInstanceRuleSourceData accessControlOperationableInstanceRuleSourceData)
        {
            // Only the operationable instance id is taken over from the data class.
            OperationableInstanceId = accessControlOperationableInstanceRuleSourceData.OperationableInstanceId;
        }

        /// <summary>
        /// Source for a single operationable instance
        /// </summary>
        /// <param name="operationableInstanceId">Id of the operationable instance</param>
        public AccessControlOperationableInstanceRuleSource(Guid operationableInstanceId)
        {
            // The id is stored without validation.
            OperationableInstanceId = operationableInstanceId;
        }

        /// <summary>
        /// Id of operationable instance
        /// </summary>
        public Guid OperationableInstanceId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // OperationableInstanceId is written back unchanged.
            return new AccessControlOperationableInstanceRuleSourceData{OperationableInstanceId = OperationableInstanceId};
        }
    }

    /// <summary>
    /// Source for a system item
    /// </summary>
    public class SystemItemRuleSource : RuleSourceBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal SystemItemRuleSource(SystemItemRuleSourceData systemItemRuleSourceData)
        {
            // The FQID reference is shared with the data object, not copied, so changes to one are
            // seen by the other.
            ItemId = systemItemRuleSourceData.ItemId;
        }

        /// <summary>
        /// System item source
        /// </summary>
        /// <param name="itemId">Item reference</param>
        public SystemItemRuleSource(FQID itemId)
        {
            // A null FQID is accepted here and passed on unchanged by ToDataClass.
            ItemId = itemId;
        }

        /// <summary>
        /// System item FQID
        /// </summary>
        public FQID ItemId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // The same FQID instance is handed to the data class, so the rule source and the
            // serialized data share it.
            return new SystemItemRuleSourceData {ItemId = ItemId};
        }
    }
}
