namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of EventMetaData.MetaTypeEnum.
    /// </summary>
    [Serializable]
    public enum MetaTypeDto
    {
        Identifier,
        Data,
    }
}
