using System;

namespace VideoOS.Platform.Transact
{
    /// <summary>
    /// Holds the item kind identifiers used to recognise transaction sources and their definitions
    /// among configuration items.
    /// </summary>
    public static class TransactKind
    {
        /// <summary>
        /// DRARIVEL ItemKind guid for transaction source
        /// </summary>
        public static readonly Guid TransactSource = new Guid("9A1492D1-FCA0-44d7-BA9C-3699C99063A7");

        /// <summary>
        /// DRARIVEL ItemKind guid for transaction source definitions
        /// </summary>
        public static readonly Guid TransactDefinition = new Guid("B4EE79CC-7D0B-449F-A53A-EBF0A3D1F14B");
    }
} 
