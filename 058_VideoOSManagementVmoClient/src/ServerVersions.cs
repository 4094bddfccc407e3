using System;
using System.Diagnostics;
using System.Reflection;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Various <see cref="ServerVersion"/> like older protocol versions.
    /// </summary>
    public static class ServerVersions
    {
        /// <summary>
        /// Get latest known version of protocol
        /// </summary>
        public static ServerVersion vLatest
        {
            get
            {
                // Read from the file version of the executing assembly, using its product major,
                // minor and private parts.
                var latest = FileVersionInfo.GetVersionInfo(
                    Assembly.GetExecutingAssembly().Location);
                // ProductPrivatePart becomes the revision, matching the fourth-component layout
                // used by Version.
                return new ServerVersion(latest.ProductMajorPart, latest.ProductMinorPart, latest.ProductPrivatePart);
            }
        }

        /// <summary>
        /// Version 3.1
        /// </summary>
        public static readonly ServerVersion v3_1 = new ServerVersion(3, 1, 0);
        /// <summary>
        /// Version 5.0
        /// </summary>
        public static readonly ServerVersion v5_0 = new ServerVersion(5, 1, 1); //5.0a
        /// <summary>
        /// Version 6.0
        /// </summary>
        public static readonly ServerVersion v6_0 = new ServerVersion(6, 1, 1); //6.0a
        /// <summary>
        /// Version 6.1
        /// </summary>
        public static readonly ServerVersion v6_1 = new ServerVersion(6, 2, 1); //6.1a
        /// <summary>
        /// Version 7.0
        /// </summary>
        public static readonly ServerVersion v7_0 = new ServerVersion(7, 1, 1); //7.0a
        /// <summary>
        /// Version 10.0
        /// </summary>
        public static readonly ServerVersion v10_0 = new ServerVersion(10, 1, 1); //10.0a
        /// <summary>
        /// Version 10.1
        /// </summary>
        public static readonly ServerVersion v10_1 = new ServerVersion(10, 2, 1); //10.1a
        /// <summary>
        /// Version 10.2
        /// </summary>
        public static readonly ServerVersion v10_2 = new ServerVersion(10, 3, 1); //10.2a
        /// <summary>
        /// Version 11.1
        /// </summary>
        public static readonly ServerVersion v11_1 = new ServerVersion(11, 2, 1); //11.1a
        /// <summary>
        /// Version 11.2
        /// </summary>
        public static readonly ServerVersion v11_2 = new ServerVersion(11, 3, 1); //11.2a
        /// <summary>
        /// Version 11.3
        /// </summary>
        public static readonly ServerVersion v11_3 = new ServerVersion(11, 4, 1); //11.3a
        /// <summary>
        /// Version 12.1
        /// </summary>
        public static readonly ServerVersion v12_1 = new ServerVersion(12, 1, 1);
        /// <summary>
        /// Version 12.2
        /// </summary>
        public static readonly ServerVersion v12_2 = new ServerVersion(12, 2, 1);
        /// <summary>
        /// Version 12.3
        /// </summary>
        public static readonly ServerVersion v12_3 = new ServerVersion(12, 3, 1);
        /// <summary>
        /// Version 13.1
        /// </summary>
        public static readonly ServerVersion v13_1 = new ServerVersion(13, 1, 1);
        /// <summary>
        /// Version 13.2
        /// </summary>
        public static readonly ServerVersion v13_2 = new ServerVersion(13, 2, 1);
        /// <summary>
        /// Version 13.3
        /// </summary>
        public static readonly ServerVersion v13_3 = new ServerVersion(13, 3, 1);
        /// <summary>
        /// Version 20.1
        /// </summary>
        public static readonly ServerVersion v20_1 = new ServerVersion(20, 1, 1);
        /// <summary>
        /// Version 20.2
        /// </summary>
        public static readonly ServerVersion v20_2 = new ServerVersion(20, 2, 1);
        /// <summary>
        /// Version 20.3
        /// </summary>
        public static readonly ServerVersion v20_3 = new ServerVersion(20, 3, 1);
        /// <summary>
        /// Version 21.1
        /// </summary>
        public static readonly ServerVersion v21_1 = new ServerVersion(21, 1, 1);
        /// <summary>
        /// Version 21.2
        /// </summary>
        public static readonly ServerVersion v21_2 = new ServerVersion(21, 2, 1);
        /// <summary>
        /// Version 22.1
        /// </summary>
        public static readonly ServerVersion v22_1 = new ServerVersion(22, 1, 1);
        /// <summary>
        /// Version 22.2
        /// </summary>
        public static readonly ServerVersion v22_2 = new ServerVersion(22, 2, 1);
        /// <summary>
        /// Version 22.3
        /// </summary>
        public static readonly ServerVersion v22_3 = new ServerVersion(22, 3, 1);
        /// <summary>
        /// Version 23.1
        /// </summary>
        public static readonly ServerVersion v23_1 = new ServerVersion(23, 1, 1);
        /// <summary>
        /// Version 23.2
        /// </summary>
        public static readonly ServerVersion v23_2 = new ServerVersion(23, 2, 1);
        /// <summary>
        /// Version 23.3
        /// </summary>
        public static readonly ServerVersion v23_3 = new ServerVersion(23, 3, 1);
        /// <summary>
        /// Version 24.1
        /// </summary>
        public static readonly ServerVersion v24_1 = new ServerVersion(24, 1, 1);
        /// <summary>
        /// Version 24.2
        /// </summary>
        public static readonly ServerVersion v24_2 = new ServerVersion(24, 2, 1);
        /// <summary>
        /// Version 25.1
        /// </summary>
        public static readonly ServerVersion v25_1 = new ServerVersion(25, 1, 1);
    }
}
