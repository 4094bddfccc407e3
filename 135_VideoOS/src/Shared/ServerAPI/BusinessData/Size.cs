/*
 * Data holder for ISize; Width and Height are unchecked ints, so negatives are accepted.
 */
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class Size : ISize
    {
        #region Properties

        public int Width { get; set; }
        public int Height { get; set; }
        #endregion Properties
    }
}
