namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of EventMetaData.DataTypeEnum.
    /// </summary>
    [Serializable]
    public enum MetaDataTypeDto
    {
        Unknown,
        Bool,
        Int,
        Double,
        String,
        Guid,
    }
}
