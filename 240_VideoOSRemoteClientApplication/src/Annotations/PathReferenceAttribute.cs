using System;

namespace VideoOS.RemoteClient.Application.Annotations
{
    /// <summary>
    /// Marks a string parameter as a path to a file or folder; the base of the ASP.NET MVC view annotations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
