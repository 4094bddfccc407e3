using System;

namespace VideoOS.RemoteClient.GisMapData.Annotations
{
    /// <summary>
    /// Specify what is considered to be used implicitly when nothing else is.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// A combination of the first three flags, which has value 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>The symbol is considered to be used implicitly when accessed.</summary>
        Access = 1,
        /// <summary>The symbol is considered to be used implicitly when assigned.</summary>
        Assign = 2,
        /// <summary>
        /// The two instantiation flags are separate bits so that either one can be combined with
        /// Access or Assign.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
