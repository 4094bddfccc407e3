/*
 * Exposes two fixed service limits, message size in bytes and maximum object graph item count, as
 * read-only static properties.
 */
namespace VideoOS.GisMapSharedData
{
    public static class WebServiceConstants
    {
        /// <summary>
        /// 524,288,000 is below int.MaxValue, so this constant int expression does not overflow.
        /// </summary>
        private const int MESSAGE_BUFFER_SIZE = 500 * 1024 * 1024;    //Unit: byte, default size: 524288000, 500 M
		private const int MAX_ITEMS_IN_OBJECT_GRAPH = 1000 * 1000;	//Unit: count, Default size: 1000000

        public static int MessageSize
        {
            get
            {
                return MESSAGE_BUFFER_SIZE;
            }
        }

        public static int MaxItemsInObjectGraph 
        {
            get 
            {
                return MAX_ITEMS_IN_OBJECT_GRAPH;
            }
        }
    }
}
