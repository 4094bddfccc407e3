namespace VideoOS.DatabaseUtility
{
    public class DatabaseUtility
    {
        /// <summary>
        /// Zero is NotDatabase, so an unset DatabaseType means no database.
        /// </summary>
        public enum DatabaseType
        {
            NotDatabase = 0,
            MM025 = 1,
            MediaStorage = 2
        };
    }
}
