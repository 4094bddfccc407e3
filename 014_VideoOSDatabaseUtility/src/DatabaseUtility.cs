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

        /// <summary>
        /// The kind of database that a folder holds (the client's offline add-source page asks it for each folder): MM025
        /// when it holds MM025 index files ("mac_camera.pqz", also as numbered parts "mac_camera.pqz.0"). A media storage
        /// bank is known only to the storage engine, which is a stand-in here (see
        /// VideoOS.DatabaseUtility.MediaStorage), so no folder is recognized as one.
        /// </summary>
        public static DatabaseType IsDatabase(string path)
        {
            if (System.IO.Directory.Exists(path) &&
                (System.IO.Directory.GetFiles(path, "*.pqz").Length > 0 || System.IO.Directory.GetFiles(path, "*.pqz.*").Length > 0))
            {
                return DatabaseType.MM025;
            }
            return DatabaseType.NotDatabase;
        }
    }
}
