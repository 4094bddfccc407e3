/*
 * Pairs a reference to unmanaged frame data with the description of that frame. The data reference
 * can be replaced through SetData or dropped through Clear after construction, while the frame
 * description stays fixed for the object's lifetime.
 */
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers.Interop
{
    public class GenericRawFrame
    {
        private IUnmanagedData _unmanagedData;

        private RawFrameInfo _frameInfo;

        public GenericRawFrame(IUnmanagedData unmanagedData, RawFrameInfo frameInfo)
        {
            _unmanagedData = unmanagedData;
            _frameInfo = frameInfo;
        }

        public void SetData(IUnmanagedData unmanagedData)
        {
            _unmanagedData = unmanagedData;
        }

        /// <summary>
        /// Only nulls the reference, so UnmanagedData returns null until SetData is called again.
        /// </summary>
        public void Clear()
        {
            _unmanagedData = null;
        }

        public IUnmanagedData UnmanagedData
        {
            get
            {
                return _unmanagedData;
            }
            
        }

        public RawFrameInfo FrameInfo
        {
            get
            {
                return _frameInfo;
            }
        }
    }
}
