namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Public values are fixed numbers; add new permissions only at the end.
    /// </summary>
    public enum PublicViewGroupPermissionSetValue
    {
        Read = 0,
        Edit = 1,
        Delete = 2,
        Operate = 3,
        AdministrateSecurity = 4,
        // Names the administration add-in (080) uses as view group permission keys (its roles screen and reports).
        ManageHierarchy = 5,
        AddSmartWall = 6
    }
}
