/*
 * Builds a plain-text report of a serialized slide show: the public overload deserializes the
 * string into pre- and post-slide lists via SlideSerializer, and the private overload writes one
 * titled block per slide, all pre-slides before all post-slides.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using VideoOS.UI.Common.WPF.VideoText.resources;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Has methods to extract data from xaml slide shows.
    /// </summary>
    public static class ReportGenerator
    {
        /// <param name="serializedSlides"><see cref="SlideSerializer.SerializeSlides"/></param>
        /// <returns>Text content of slide show.</returns>
        public static string BuildReportText(string serializedSlides)
        {
            //Deserialize predata
            var preSlides = new List<SlideData>();
            var postSlides = new List<SlideData>();

            SlideSerializer.DeserializeSlides(serializedSlides, preSlides, postSlides);

            return BuildReportText(preSlides, postSlides);
        }


        private static string BuildReportText(IList<SlideData> preSlides, IList<SlideData> postSlides)
        {
            var resultBuilder = new StringBuilder();

            for (var i = 0; i < preSlides.Count; i++)
            {
                var slide = preSlides[i];
                // Numbering restarts at 1 for each list, so the third pre-slide is titled with the
                // localized pre-slide label followed by 3.
                var slideTitle = $"{Strings.PreSlideTitle} {(i + 1).ToString(CultureInfo.CurrentCulture)}";
                AppendSlideReportText(resultBuilder, slide, slideTitle);
            }

            for (var i = 0; i < postSlides.Count; i++)
            {
                var slide = postSlides[i];
                var slideTitle = $"{Strings.PostSlideTitle} {(i + 1).ToString(CultureInfo.CurrentCulture)}";
                AppendSlideReportText(resultBuilder, slide, slideTitle);
            }

            return resultBuilder.ToString();
        }

        /// <summary>
        /// Appends the title line, then six tab-indented lines, one per slide field, each labeled
        /// with a localized resource string.
        /// </summary>
        private static void AppendSlideReportText(StringBuilder resultBuilder, SlideData slide, string slideTitle)
        {
            resultBuilder.AppendLine(slideTitle);
            resultBuilder.AppendLine($"\t{Strings.Text}: {slide.Text}");
            resultBuilder.AppendLine($"\t{Strings.FontFamily} {slide.FontFamilyName}");
            // FontSize and Duration use the parameterless ToString, so the current culture decides
            // the format; 12.5 prints as 12,5 where the decimal separator is a comma.
            resultBuilder.AppendLine($"\t{Strings.FontSize}: {slide.FontSize.ToString()}");
            resultBuilder.AppendLine($"\t{Strings.ForegroundColor} {slide.ForegroundColor}");
            resultBuilder.AppendLine($"\t{Strings.BackgroundColor} {slide.BackgroundColor}");
            resultBuilder.AppendLine($"\t{Strings.Duration} {slide.Duration.ToString()}");
        }
    }
}
