using System;

namespace VideoOS.RemoteClient.GisMapData.Annotations
{
    /// <summary>
    /// Specify what is considered to be used implicitly
    /// when marked with <see cref="MeansImplicitUseAttribute"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,

        /// <summary>
        /// Default and Itself share the value 1, so marking an entity by default does not cover its
        /// members.
        /// </summary>
        Itself = 1,

        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,
        /// <summary>Entity marked with attribute and all its members considered used.</summary>
        WithMembers = Itself | Members,
    }
}
