#region

using System;
// ReSharper disable MemberCanBePrivate.Global

#pragma warning disable 1591
// ReSharper disable UnusedMember.Global
// ReSharper disable RedundantLogicalConditionalExpressionOperand

// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.Plugin.GisMap.Annotations
{
    /// <summary>
    /// Indicates that a parameter is passed as instant handle.
    /// </summary>
    /// <example><code>
    /// void OnClick([InstantHandle] Action action);
    /// </code></example>
    [AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
    public sealed class InstantHandleAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates that a method does not make any observable state changes.
    /// </summary>
    /// <example><code>
    /// [Pure] int Multiply(int x, int y) => x * y;
    /// </code></example>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class PureAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC area master location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format is not stored in any field or property. It survives only as a constructor
        /// argument in the assembly's attribute metadata, so anything that reads it must inspect
        /// custom attribute data.
        /// </summary>
        public AspMvcAreaMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC area partial view location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// As with the other location-format attributes, the argument is kept only in metadata.
        /// AllowMultiple lets an assembly declare several partial view formats side by side.
        /// </summary>
        public AspMvcAreaPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC area view location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// No instance state keeps the format. Tools that want it must read it from the attribute's
        /// recorded constructor arguments.
        /// </summary>
        public AspMvcAreaViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC master location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format string exists only as recorded attribute data. Repeating the attribute on the
        /// assembly adds another format rather than replacing one.
        /// </summary>
        public AspMvcMasterLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC partial view location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The constructor body is empty by design of these marker attributes. The value is visible
        /// through attribute metadata, never through the instance.
        /// </summary>
        public AspMvcPartialViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC view location format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The argument is recorded in metadata only. Several view location formats may be applied
        /// to one assembly because AllowMultiple is true.
        /// </summary>
        public AspMvcViewLocationFormatAttribute(string format)
        {
        }
    }

    /// <summary>
    /// ASP.NET MVC master.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC model type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC partial view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// ASP.NET MVC suppress view error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
    public sealed class AspMvcSupressViewErrorAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC display template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC editor template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC template.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute
    {
    }

    /// <summary>
    /// ASP.NET MVC view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute
    {
    }

    /// <summary>
    /// ASP.NET MVC action. Indicates that a parameter or field is a MVC action name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute
    {
    }

    /// <summary>
    /// Razor section.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : Attribute
    {
    }
}

#endregion
