using System;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    /// <summary>
    /// The assembly's comments (AssemblyInfo.Comments), beside its description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyCommentsAttribute : Attribute
    {
        public AssemblyCommentsAttribute(string comments)
        {
            Comments = comments;
        }

        public string Comments { get; }
    }
}
