namespace VideoOS.Utilities.Security
{
    ///<summary>
    /// Creates folders that only administrators, and optionally one account, may use.
    ///</summary>
    public interface ISecureFolder
    {
        ///<summary>
        /// Creates the folder if it does not exist and gives <paramref name="accountValue"/> the
        /// user account rights (read-only ones when <paramref name="userAccountReadOnly"/> is set).
        ///</summary>
        void CreateSecureFolder(string folderPath, string accountValue, bool userAccountReadOnly);
    }
}
