/*
 * Maps a product name to a VmsDbType, ignoring case. Null or empty gives Unknown, and any name
 * that does not parse gives XPCO.
 */
using System;
using VideoOS.SqlUpdate.Core.Common;

namespace VideoOS.SqlUpdate.Core.Services
{
    public static class VmsDbTypeMapper
    {
        public static VmsDbType Map(string product)
        {
            if (string.IsNullOrEmpty(product))
            {
                return VmsDbType.Unknown;
            }
            if (!Enum.TryParse(product, true, out VmsDbType result))
            {
                return VmsDbType.XPCO;
            }
            return result;
        }
    }
}
