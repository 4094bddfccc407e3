namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// The outcome of saving custom setting data, as the server command service reports it.
    /// </summary>
    public enum SetCustomSettingResultType : int
    {
        UnspecifiedError = 0,
        Success = 1,
        ModifiedError = 2,
    }

    /// <summary>
    /// The order in which the server sorts a bookmark (marked data) search.
    /// </summary>
    public enum SortOrderOption : int
    {
        Header = 0,
        Description = 1,
        StartTime = 2,
        TagTime = 3,
        EndTime = 4,
        CreateTime = 5,
        RetentionExpireTime = 6,
        UserName = 7,
        Size = 8,
    }
}
