using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Base class for time profile
    /// </summary>
    public abstract class RuleTimeProfileBase : RuleElementBase
    {
        /// <summary>
        /// Construct a time profile from its serializable data class
        /// </summary>
        internal static RuleTimeProfileBase Create(RuleTimeProfileBaseData ruleTimeProfileBaseData)
        {
            // First match wins; unknown data types and null give null, and the rule constructor
            // drops those entries, which can leave the rule with no time profile.
            if (ruleTimeProfileBaseData is AlwaysRuleTimeProfileData)
                return new AlwaysRuleTimeProfile((AlwaysRuleTimeProfileData) ruleTimeProfileBaseData);
            if (ruleTimeProfileBaseData is DrarivelRuleTimeProfileData)
                return new DrarivelRuleTimeProfile((DrarivelRuleTimeProfileData) ruleTimeProfileBaseData);
            return null;
        }
    }

    /// <summary>
    /// Always run time profile (i.e. no restriction)<see cref="RuleTimeProfileBase" />
    /// </summary>
    public class AlwaysRuleTimeProfile : RuleTimeProfileBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AlwaysRuleTimeProfile(AlwaysRuleTimeProfileData alwaysRuleTimeProfileData)
        {
        }

        /// <summary>
        /// Always run rule time profile (i.e. no restriction)
        /// </summary>
        public AlwaysRuleTimeProfile()
        {
        }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // The always profile has no fields, so the data class is always empty.
            return new AlwaysRuleTimeProfileData();
        }
    }

    /// <summary>
    /// Reference a DRARIVEL defined time profile by its FQID<see cref="RuleTimeProfileBase" />
    /// </summary>
    public class DrarivelRuleTimeProfile : RuleTimeProfileBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal DrarivelRuleTimeProfile(DrarivelRuleTimeProfileData drarivelRuleTimeProfileData)
        {
            // The FQID reference is shared with the data object, not copied.
            ItemId = drarivelRuleTimeProfileData.ItemId;
        }

        /// <summary>
        /// Time profile
        /// </summary>
        /// <param name="timeProfileId">Item reference</param>
        public DrarivelRuleTimeProfile(FQID timeProfileId)
        {
            // A null FQID is accepted and serialized as null by ToDataClass.
            ItemId = timeProfileId;
        }

        /// <summary>
        /// Time profile FQID.
        /// </summary>
        public FQID ItemId { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // The same FQID instance goes into the data class.
            return new DrarivelRuleTimeProfileData { ItemId = ItemId };
        }
    }
}
