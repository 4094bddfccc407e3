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
        AdministrateSecurity = 4
    }
}
