using System;

namespace VideoOS.IM.Plugin.Service.Properties
{
    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event, AllowMultiple = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public bool Required { get; }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true)
        { }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public LocalizationRequiredAttribute(bool required)
        {
            // True when the constructor is used without arguments.
            Required = required;
        }
    }

    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class ImplicitUseTargetFlagsAttribute : Attribute
    {
        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public ImplicitUseTargetFlags Flags { get; }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public ImplicitUseTargetFlagsAttribute() : this(ImplicitUseTargetFlags.Default)
        { }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public ImplicitUseTargetFlagsAttribute(ImplicitUseTargetFlags flags)
        {
            Flags = flags;
        }
    }

    /// <summary>
    /// ReSharper enum.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = Itself,
        /// <summary>
        /// Itself
        /// </summary>
        Itself = 1,
        /// <summary>
        /// Members
        /// </summary>
        Members = 2,
        /// <summary>
        /// With members
        /// </summary>
        WithMembers = Itself | Members
    }

    /// <summary>
    /// ReSharper enum.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        /// <summary>
        /// Access
        /// </summary>
        Access = 1,
        /// <summary>
        /// Assignment
        /// </summary>
        Assign = 2,
        /// <summary>
        /// Instantiatedwith
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        /// <summary>
        /// Instantiatedno
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8
    }

    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class MeansImplicitUseAttribute : Attribute
    {
        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseKindFlags UseKindFlags { get; }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        [UsedImplicitly]
        public ImplicitUseTargetFlags TargetFlags { get; }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public MeansImplicitUseAttribute()
            : this(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        { }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags)
        {
            // The other constructors chain here, filling in Default for whichever flag set is not
            // supplied.
            UseKindFlags = useKindFlags;
            TargetFlags = targetFlags;
        }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public MeansImplicitUseAttribute(ImplicitUseKindFlags useKindFlags)
            : this(useKindFlags, ImplicitUseTargetFlags.Default)
        { }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public MeansImplicitUseAttribute(ImplicitUseTargetFlags targetFlags)
            : this(ImplicitUseKindFlags.Default, targetFlags)
        { }
    }

    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Field)]
    public sealed class UsedImplicitlyAttribute : MeansImplicitUseAttribute
    {
        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public UsedImplicitlyAttribute() : base(ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default)
        {
        }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags) 
            : base(useKindFlags, ImplicitUseTargetFlags.Default)
        {
        }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public UsedImplicitlyAttribute(ImplicitUseTargetFlags targetFlags) 
            : base(ImplicitUseKindFlags.Default, targetFlags)
        {
        }

        /// <summary>
        /// ReSharper annotation.
        /// </summary>
        public UsedImplicitlyAttribute(ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags) 
            : base(useKindFlags, targetFlags)
        {
        }
    }

    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute { }

    /// <summary>
    /// ReSharper annotation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class CanBeNullAttribute : Attribute { }
}
