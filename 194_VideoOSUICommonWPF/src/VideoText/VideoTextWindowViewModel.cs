/*
 * Holds the pre and post slides as observable collections and converts them to and from one
 * serialized string through SlideSerializer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// The slides that the video text dialog edits, given as slide view models or as the serialized slides of
    /// a setting (SlideSerializer's XML, written back from the slides as they stand).
    /// </summary>
    public class VideoTextWindowViewModel
    {
        public VideoTextWindowViewModel()
            : this(new List<SlideViewModel>(), new List<SlideViewModel>(), false)
        {
        }

        public VideoTextWindowViewModel(IList<SlideViewModel> preSlides, IList<SlideViewModel> postSlides, bool readOnly)
        {
            // The slides are copied into new collections, so edits never change the lists passed
            // in.
            PreSlides = new ObservableCollection<SlideViewModel>(preSlides);
            PostSlides = new ObservableCollection<SlideViewModel>(postSlides);
            IsReadOnly = readOnly;
        }

        public ObservableCollection<SlideViewModel> PreSlides { get; }

        public ObservableCollection<SlideViewModel> PostSlides { get; }

        public bool IsReadOnly { get; }

        public IEnumerable<SlideViewModel> ValidPreSlides
        {
            get { return PreSlides.Where(slide => slide.IsValid); }
        }

        public IEnumerable<SlideViewModel> ValidPostSlides
        {
            get { return PostSlides.Where(slide => slide.IsValid); }
        }

        public string SerializedSlides
        {
            get
            {
                // Invalid slides are left out, so a round trip through this property drops them.
                return SlideSerializer.SerializeSlides(ValidPreSlides.Select(slide => slide.SlideData).ToList(), ValidPostSlides.Select(slide => slide.SlideData).ToList());
            }
            set
            {
                var preSlides = new List<SlideData>();
                var postSlides = new List<SlideData>();
                // The two empty lists are handed to the serializer and read back afterwards as the
                // pre and post slides.
                SlideSerializer.DeserializeSlides(value, preSlides, postSlides);
                // The existing collections are cleared and refilled rather than replaced, since
                // the properties have no setter. Each change raises a collection event.
                PreSlides.Clear();
                foreach (SlideData slide in preSlides)
                    PreSlides.Add(new SlideViewModel(slide));
                PostSlides.Clear();
                foreach (SlideData slide in postSlides)
                    PostSlides.Add(new SlideViewModel(slide));
            }
        }
    }
}
