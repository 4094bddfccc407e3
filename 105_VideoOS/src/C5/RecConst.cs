/*
 * Holds one assembly-internal integer constant, read as RecConst.HASHFACTOR.
 */
namespace C5
{
    internal struct RecConst
    {
        /// <summary>
        /// Being const, its value is compiled into every use site.
        /// </summary>
        public const int HASHFACTOR = 387281;
    }
}
