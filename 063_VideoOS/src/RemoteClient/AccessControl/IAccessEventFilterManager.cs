namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// Shows the access-control workspace's event list filtered on a cardholder's name (the access
    /// control view item's cardholder link calls it; 266 implements it).
    /// </summary>
    public interface IAccessEventFilterManager
    {
        void SetEventListSearchFilter(string credentialHolderName);
    }
}
