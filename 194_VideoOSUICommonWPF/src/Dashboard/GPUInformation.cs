/*
 * Holds one GPU's id, name and three usage texts for data binding. The usage setters raise
 * PropertyChanged only when the text actually changes, so repeated refreshes with equal values
 * stay silent.
 */
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class GpuInformation : ViewModelBase
    {
        private string _decoderUsage;
        private string _rendererUsage;
        private string _memoryUsage;

        /// <summary>
        /// CudaID and Name raise no change notification, so they must be set before a view binds to
        /// them.
        /// </summary>
        public string CudaID { get; set; }
        public string Name { get; set; }
        public string DecoderUsage
        {
            get { return _decoderUsage; }
            set
            {
                // String equality is by value, so assigning an equal text does not raise an event.
                if (_decoderUsage == value) return;
                _decoderUsage = value;
                OnPropertyChanged(nameof(DecoderUsage));
            }
        }

        public string RendererUsage
        {
            get { return _rendererUsage; }
            set
            {
                if (_rendererUsage == value) return;
                _rendererUsage = value;
                OnPropertyChanged(nameof(RendererUsage));
            }
        }

        public string MemoryUsage
        {
            get { return _memoryUsage; }
            set
            {
                if (_memoryUsage == value) return;
                _memoryUsage = value;
                OnPropertyChanged(nameof(MemoryUsage));
            }
        }
    }
}
