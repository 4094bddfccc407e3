using System;

namespace VideoOS.Common.Controls
{
    internal enum AdvancedInfoType
    {
        Message = 0,
        Data = 1,
        StackTrace = 2,
        All = 3
    }

    /// <summary>
    /// Every value has the high bit 0x80000000 set alongside a single flag bit, so OR-ing members
    /// keeps that bit and combines the rest.
    /// </summary>
    [Flags]
    public enum BuiltInPrincipals : uint
    {
        Users = 0x80000001,
        LocalGroups = 0x80000002,
        GlobalGroups = 0x80000004,
        Computers = 0x80000008,
        World = 0x80000010,
        AuthenticatedUser = 0x80000020,
        Anonymous = 0x80000040,
        Batch = 0x80000080,
        CreatorOwner = 0x80000100,
        CreatorGroup = 0x80000200,
        Dialup = 0x80000400,
        Interactive = 0x80000800,
        Network = 0x80001000,
        Service = 0x80002000,
        System = 0x80004000,
        ExcludeBuiltinGroups = 0x80008000,
        TerminalServer = 0x80010000,
        AllWellknownSids = 0x80020000,
        LocalService = 0x80040000,
        NetworkService = 0x80080000,
        RemoteLogon = 0x80100000,
        InternetUser = 0x80200000,
        OwnerRights = 0x80400000,
        Services = 0x80800000,
    }

    public enum DialogMode
    {
        Add,
        Edit
    }

    [Flags]
    public enum DirectoryObjectTypes
    {
        None = 0x0,

        Users = 0x1,
        Groups = 0x2,
        Computers = 0x4,
        Contacts = 0x8,
        BuiltInGroups = 0x10,
        WellKnownPrincipals = 0x20,

        /// <summary>
        /// Combination of all six object kinds, 0x3F.
        /// </summary>
        All = Users | Groups | Computers | Contacts | BuiltInGroups | WellKnownPrincipals,
    }

    [Flags]
    public enum DirectoryLocations
    {
        /// <summary>
        /// Specifies nothing.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Specifies the local computer.
        /// </summary>
        LocalComputer = 0x1,

        /// <summary>
        /// Specifies the joined domain.
        /// </summary>
        JoinedDomain = 0x2,

        /// <summary>
        /// Specifies the enterprise domain.
        /// </summary>
        EnterpriseDomain = 0x4,

        /// <summary>
        /// Specifies the global catalog.
        /// </summary>
        GlobalCatalog = 0x8,

        /// <summary>
        /// Specifies an external domain.
        /// </summary>
        ExternalDomain = 0x10,

        /// <summary>
        /// Specifies the workgroup.
        /// </summary>
        Workgroup = 0x20,

        /// <summary>
        /// Specifies that the user may enter an ambiguous name in the field provided instead of selecting from one of the display locations.
        /// </summary>
        UserEntered = 0x40,

        /// <summary>
        /// Combination of all seven locations, 0x7F.
        /// </summary>
        All = LocalComputer | JoinedDomain | EnterpriseDomain | GlobalCatalog | ExternalDomain | Workgroup |
               UserEntered
    }
}
