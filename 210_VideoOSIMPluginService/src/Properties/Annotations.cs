using System;

namespace VideoOS.IM.Plugin.Service.Properties
{
    #region Localized

    /// <summary>
    /// Indicates whether the marked element should be localized.
    /// <see cref="LocalizationRequiredAttribute.Required"/>
    /// can be set to <code>false</code> for elements that should not be localized.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class LocalizationRequiredAttribute : Attribute
    {
        /// <summary>
        /// Defaults to true, so a bare [LocalizationRequired] means the element must be localized.
        /// </summary>
        public LocalizationRequiredAttribute() : this(true) { }

        public LocalizationRequiredAttribute(bool required)
        {
            Required = required;
        }

        [UsedImplicitly]
        public bool Required { get; private set; }

        /// <summary>
        /// Two instances are equal when their Required flags match, whatever their reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var attribute = obj as LocalizationRequiredAttribute;
            return attribute != null && attribute.Required == Required;
        }

        /// <summary>
        /// The base hash is kept, so instances that compare equal here may still hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// Indicates that the marked method builds a string from a format pattern and optional arguments.
    /// <see cref="FormatParameterName"/> holds the name of the parameter that contains the format string.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        /// <param name="formatParameterName">Specify which parameter of an annotated method should be treated as format-string</param>
        public StringFormatMethodAttribute(string formatParameterName)
        {
            FormatParameterName = formatParameterName;
        }

        [UsedImplicitly]
        public string FormatParameterName { get; private set; }
    }

    /// <summary>
    /// Indicates that the marked parameter expects a string literal naming one of the calling method's parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }

    #endregion

    #region Class-specific

    /// <summary>
    /// When applied to an attribute class, requires the types it is placed on to derive from the given base type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    [BaseTypeRequired(typeof(Attribute))]
    public sealed class BaseTypeRequiredAttribute : Attribute
    {
        /// <param name="baseType">The type that targets of the annotated attribute must derive from.</param>
        public BaseTypeRequiredAttribute(Type baseType)
        {
            // The constructor takes one base type; AllowMultiple lets several attributes state
            // several types.
            BaseTypes = new[] { baseType };
        }

        public Type[] BaseTypes { get; private set; }
    }

    /// <summary>
    /// Marks a publicly available API that must not be reported as unused.
    /// </summary>
    [MeansImplicitUse]
    public sealed class PublicAPIAttribute : Attribute
    {
        public PublicAPIAttribute() { }

        /// <summary>
        /// The comment argument is accepted only so it can be written at the usage site and is not
        /// stored.
        /// </summary>
        public PublicAPIAttribute(string comment) { }
    }

    #endregion

    #region Code usage and ASP.NET MVC

    /// <summary>
    /// Indicates that the delegate passed as the marked parameter is invoked while the annotated method runs.
    /// <remarks>Not guaranteed to work with derivatives from other projects.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute { }

    /// <summary>
    /// Indicates that the annotated method has no side effects and only returns a value.
    /// If unused, a warning will appear, in ReSharper.
    /// <remarks>Not guaranteed to work with derivatives from other projects.</remarks>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter of the annotated method can only be used as the name of a master page in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter of the annotated method can only be used as the type for the model in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter or method can only be used as the name of a partial view in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// Suppresses view error checks for the marked class or method in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter of the annotated method can only be used as a display template in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter of the annotated method can only be used as an editor template in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute { }

    /// <summary>
    /// Indicates the parameter or method can only be used as a view name in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// Indicates the marked parameter or property selects an action in ASP.NET MVC.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute { }

    /// <summary>
    /// Indicates the marked method or parameter is a Razor section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute { }

    #endregion
}
