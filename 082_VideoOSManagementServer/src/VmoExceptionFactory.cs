using System;
using System.CodeDom.Compiler;
using System.Globalization;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception factory class to create strongly typed exceptions from their exception number.
    /// </summary>
    [GeneratedCode("CreateVmoExceptionFactory", "0.0.0.0")]
    internal static partial class VmoExceptionFactory
    {
        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60000_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60000)
            {
                ErrorCode = 60000
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60000_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60000, innerException)
            {
                ErrorCode = 60000
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60001_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60001, name))
            {
                ErrorCode = 60001,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60001_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60001, name), innerException)
            {
                ErrorCode = 60001,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60002_VmoServerServiceException(string idRole)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60002, idRole))
            {
                ErrorCode = 60002,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60002_VmoServerServiceException(string idRole, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60002, idRole), innerException)
            {
                ErrorCode = 60002,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60003_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60003, name))
            {
                ErrorCode = 60003,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60003_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60003, name), innerException)
            {
                ErrorCode = 60003,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60004_VmoServerServiceException(string idRole)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60004, idRole))
            {
                ErrorCode = 60004,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60004_VmoServerServiceException(string idRole, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60004, idRole), innerException)
            {
                ErrorCode = 60004,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60005_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60005)
            {
                ErrorCode = 60005
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60005_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60005, innerException)
            {
                ErrorCode = 60005
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60006_VmoServerServiceException(string idRole)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60006, idRole))
            {
                ErrorCode = 60006,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60006_VmoServerServiceException(string idRole, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60006, idRole), innerException)
            {
                ErrorCode = 60006,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDRole", idRole) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60007_VmoServerServiceException(string roleName
            , string memberName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60007
                , roleName
                , memberName))
            {
                ErrorCode = 60007,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "RoleName", roleName) },
                    { 1, new Common.MessageParameter(1, "MemberName", memberName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60007_VmoServerServiceException(string roleName
            , string memberName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60007
                , roleName
                , memberName), innerException)
            {
                ErrorCode = 60007,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "RoleName", roleName) },
                    { 1, new Common.MessageParameter(1, "MemberName", memberName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60008_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60008)
            {
                ErrorCode = 60008
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60008_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60008, innerException)
            {
                ErrorCode = 60008
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60009_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60009, name))
            {
                ErrorCode = 60009,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60009_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60009, name), innerException)
            {
                ErrorCode = 60009,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60010_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60010)
            {
                ErrorCode = 60010
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60010_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60010, innerException)
            {
                ErrorCode = 60010
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60011_VmoServerServiceException(string memberSid)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60011, memberSid))
            {
                ErrorCode = 60011,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "MemberSid", memberSid) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60011_VmoServerServiceException(string memberSid, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60011, memberSid), innerException)
            {
                ErrorCode = 60011,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "MemberSid", memberSid) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60012_VmoServerServiceException(string idObject)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60012, idObject))
            {
                ErrorCode = 60012,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60012_VmoServerServiceException(string idObject, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60012, idObject), innerException)
            {
                ErrorCode = 60012,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60013_VmoServerServiceException(string idAction)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60013, idAction))
            {
                ErrorCode = 60013,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDAction", idAction) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60013_VmoServerServiceException(string idAction, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60013, idAction), innerException)
            {
                ErrorCode = 60013,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDAction", idAction) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60014_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60014, name))
            {
                ErrorCode = 60014,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60014_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60014, name), innerException)
            {
                ErrorCode = 60014,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60015_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60015, name))
            {
                ErrorCode = 60015,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60015_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60015, name), innerException)
            {
                ErrorCode = 60015,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60016_VmoServerServiceException(string idObject)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60016, idObject))
            {
                ErrorCode = 60016,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60016_VmoServerServiceException(string idObject, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60016, idObject), innerException)
            {
                ErrorCode = 60016,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60017_VmoServerServiceException(string idClass)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60017, idClass))
            {
                ErrorCode = 60017,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDClass", idClass) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60017_VmoServerServiceException(string idClass, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60017, idClass), innerException)
            {
                ErrorCode = 60017,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDClass", idClass) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60018_VmoServerServiceException(string idParentObject)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60018, idParentObject))
            {
                ErrorCode = 60018,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentObject", idParentObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60018_VmoServerServiceException(string idParentObject, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60018, idParentObject), innerException)
            {
                ErrorCode = 60018,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentObject", idParentObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60019_VmoServerServiceException(string idParentObject
            , string idObject)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60019
                , idParentObject
                , idObject))
            {
                ErrorCode = 60019,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentObject", idParentObject) },
                    { 1, new Common.MessageParameter(1, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60019_VmoServerServiceException(string idParentObject
            , string idObject, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60019
                , idParentObject
                , idObject), innerException)
            {
                ErrorCode = 60019,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentObject", idParentObject) },
                    { 1, new Common.MessageParameter(1, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60020_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60020, name))
            {
                ErrorCode = 60020,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60020_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60020, name), innerException)
            {
                ErrorCode = 60020,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60021_VmoServerServiceException(string idObject)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60021, idObject))
            {
                ErrorCode = 60021,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60021_VmoServerServiceException(string idObject, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60021, idObject), innerException)
            {
                ErrorCode = 60021,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60022_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60022)
            {
                ErrorCode = 60022
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60022_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60022, innerException)
            {
                ErrorCode = 60022
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60023_VmoServerServiceException(string idClass)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60023, idClass))
            {
                ErrorCode = 60023,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDClass", idClass) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60023_VmoServerServiceException(string idClass, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60023, idClass), innerException)
            {
                ErrorCode = 60023,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDClass", idClass) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60024_VmoServerServiceException(string idObject
            , string idAction
            , string idUser)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60024
                , idObject
                , idAction
                , idUser))
            {
                ErrorCode = 60024,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) },
                    { 1, new Common.MessageParameter(1, "IDAction", idAction) },
                    { 2, new Common.MessageParameter(2, "IDUser", idUser) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60024_VmoServerServiceException(string idObject
            , string idAction, string idUser, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60024
                , idObject
                , idAction
                , idUser), innerException)
            {
                ErrorCode = 60024,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDObject", idObject) },
                    { 1, new Common.MessageParameter(1, "IDAction", idAction) },
                    { 2, new Common.MessageParameter(2, "IDUser", idUser) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60025_VmoServerServiceException(string name
            , string recordingServerName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60025
                , name
                , recordingServerName))
            {
                ErrorCode = 60025,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, nameof(name), name) },
                    { 1, new Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60025_VmoServerServiceException(string name
            , string recordingServerName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60025
                , name
                , recordingServerName), innerException)
            {
                ErrorCode = 60025,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, nameof(name), name) },
                    { 1, new Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60026_VmoServerServiceException(string name
            , string recordingServerName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60026
                , name
                , recordingServerName))
            {
                ErrorCode = 60026,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) },
                    { 1, new Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60026_VmoServerServiceException(string name
            , string recordingServerName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60026
                , name
                , recordingServerName), innerException)
            {
                ErrorCode = 60026,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) },
                    { 1, new Common.MessageParameter(1, nameof(recordingServerName), recordingServerName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60027_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60027)
            {
                ErrorCode = 60027
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60027_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60027, innerException)
            {
                ErrorCode = 60027
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60028_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60028)
            {
                ErrorCode = 60028
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60028_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60028, innerException)
            {
                ErrorCode = 60028
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60029_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60029)
            {
                ErrorCode = 60029
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60029_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60029, innerException)
            {
                ErrorCode = 60029
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60030_VmoServerServiceException(string idParentGroup)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60030, idParentGroup))
            {
                ErrorCode = 60030,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentGroup", idParentGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60030_VmoServerServiceException(string idParentGroup, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60030, idParentGroup), innerException)
            {
                ErrorCode = 60030,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDParentGroup", idParentGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60031_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60031, name))
            {
                ErrorCode = 60031,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60031_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60031, name), innerException)
            {
                ErrorCode = 60031,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60032_VmoServerServiceException(string idFailoverGroup)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60032, idFailoverGroup))
            {
                ErrorCode = 60032,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60032_VmoServerServiceException(string idFailoverGroup, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60032, idFailoverGroup), innerException)
            {
                ErrorCode = 60032,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60033_VmoServerServiceException(string name)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60033, name))
            {
                ErrorCode = 60033,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60033_VmoServerServiceException(string name, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60033, name), innerException)
            {
                ErrorCode = 60033,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60034_VmoServerServiceException(string idFailoverGroup)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60034, idFailoverGroup))
            {
                ErrorCode = 60034,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60034_VmoServerServiceException(string idFailoverGroup, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60034, idFailoverGroup), innerException)
            {
                ErrorCode = 60034,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "IDFailoverGroup", idFailoverGroup) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60035_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60035)
            {
                ErrorCode = 60035
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60035_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60035, innerException)
            {
                ErrorCode = 60035
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60036_VmoServerServiceException()
        {
            return new VmoServerServiceException(VmoResources.VMO60036)
            {
                ErrorCode = 60036
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60036_VmoServerServiceException(Exception innerException)
        {
            return new VmoServerServiceException(VmoResources.VMO60036, innerException)
            {
                ErrorCode = 60036
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60037_VmoServerServiceException(string name
            , string groupName)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60037
                , name
                , groupName))
            {
                ErrorCode = 60037,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) },
                    { 1, new Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }

        /// <summary>
        /// Create server service exception
        /// </summary>
        public static VmoServerServiceException VMO60037_VmoServerServiceException(string name
            , string groupName, Exception innerException)
        {
            return new VmoServerServiceException(string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60037
                , name
                , groupName), innerException)
            {
                ErrorCode = 60037,
                MessageParameters =
                {
                    { 0, new Common.MessageParameter(0, "Name", name) },
                    { 1, new Common.MessageParameter(1, nameof(groupName), groupName) }
                }
            };
        }
    }
}
