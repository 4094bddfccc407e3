using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Represents a link inside a certain text. Used for marking parts of a certain text as something, that can be clicked inside the page.
    /// </summary>
    public class ContentLink
    {
        /// <summary>
        /// Gets the zero-based starting position of the <see cref="ContentLink"/> in the enclosing string.
        /// </summary>
        public int StartIndex { get; }

        /// <summary>
        /// Gets the length of the <see cref="ContentLink"/> inside the enclosing string.
        /// </summary>
        public int Length { get; }

        /// <summary>
        /// Gets the <see cref="Uri"/>, this <see cref="ContentLink"/> refers to.
        /// </summary>
        public Uri? Uri { get; }

        /// <summary>
        /// An action to execute when the <see cref="ContentLink"/> is being invoked.
        /// </summary>
        public Action? ClickAction { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentLink"/> class using an URI as target.
        /// </summary>
        /// <param name="startIndex">The zero-based starting position of the <see cref="ContentLink"/> in the enclosing string.</param>
        /// <param name="length">The length of the <see cref="ContentLink"/> inside the enclosing string.</param>
        /// <param name="uri">The <see cref="Uri"/>, this <see cref="ContentLink"/> refers to.</param>
        public ContentLink(int startIndex, int length, Uri uri) : this(startIndex, length, uri, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentLink"/> class using a clickAction as target.
        /// </summary>
        /// <param name="startIndex">The zero-based starting position of the <see cref="ContentLink"/> in the enclosing string.</param>
        /// <param name="length">The length of the <see cref="ContentLink"/> inside the enclosing string.</param>
        /// <param name="clickAction">The action to execute when the <see cref="ContentLink"/> is being invoked. </param>
        public ContentLink(int startIndex, int length, Action clickAction) : this(startIndex, length, null, clickAction)
        {
        }

        /// <summary>
        /// Exactly one of Uri and ClickAction is set by the public constructors; the other is
        /// always null.
        /// </summary>
        private ContentLink(int startIndex, int length, Uri? uri, Action? clickAction)
        {
            StartIndex = startIndex;
            Length = length;
            Uri = uri;
            ClickAction = clickAction;
        }
    }

    /// <summary>
    /// Represents a string, that can contain <see cref="ContentLink"/>s.
    /// </summary>
    public class ContentLinkText
    {
        /// <summary>
        /// Gets the actual text of the instance.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the links, that are contained in the text.
        /// </summary>
        public IEnumerable<ContentLink> ContentLinks { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentLinkText"/> class.
        /// </summary>
        /// <param name="text">The text that contains the <see cref="ContentLink"/>s.</param>
        public ContentLinkText(string text)
        {
            Text = text;
            // Plain text carries no links, so ContentLinks is empty, never null.
            ContentLinks = Enumerable.Empty<ContentLink>();
        }

        /// <summary>
        /// Creates a formatted <see cref="ContentLinkText"/> by replacing each <see cref="ContentLink"/> with the corresponding
        /// <see cref="Uri"/> in the <paramref name="uris"/> array, based on indexing.
        /// <para>
        /// The link has the same text as the <see cref="Uri"/>.
        /// </para>
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="uris">The links (URIs) as an array.</param>
        public ContentLinkText(string format, params Uri[] uris) : this(format,
            Array.ConvertAll(uris, item => item.ToString()), uris)
        {
        }

        /// <summary>
        /// Creates a formatted <see cref="ContentLinkText"/> by replacing each <see cref="ContentLink"/> with the corresponding
        /// link text and <see cref="Uri"/> in the <paramref name="links"/> array, based on indexing.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="links">The links, where each link is a tuple of link text and an <see cref="Uri"/>, as an array.</param>
        public ContentLinkText(string format, params (string linkText, Uri uri)[] links) : this(format,
            Array.ConvertAll(links, link => link.linkText),
            Array.ConvertAll(links, link => link.uri))
        {
        }

        /// <summary>
        /// Creates a formatted <see cref="ContentLinkText"/> by replacing each <see cref="ContentLink"/> with the corresponding
        /// link text and <see cref="Action"/> in the <paramref name="links"/> array, based on indexing.
        /// <para>
        /// The order of the actions in the <paramref name="links"/>  parameter must correspond to the order of the replacements in the format string.
        /// When replacing multiple links, the click action referenced by a replacement field will be <c>{index} - 1</c>.
        /// </para>
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="links">The links, where each link is a tuple of link text and an <see cref="Action"/>, as an array.</param>
        public ContentLinkText(string format, params (string linkText, Action action)[] links)
        {
            // The link texts are substituted into the format so each {n} shows its text; the
            // actions are matched by the same index n.
            var linkText = Array.ConvertAll(links, link => link.linkText);
            var actions = Array.ConvertAll(links, link => link.action);
            // Invariant culture keeps the produced text independent of the machine's locale.
            Text = string.Format(CultureInfo.InvariantCulture, format, linkText);
            ContentLinks = GenerateContentLinks(format, linkText, actions);
        }

        /// <summary>
        /// Creates a formatted string with links, where <paramref name="linkTexts"/> and <paramref name="uris"/> correspond to each other, based on the array index.
        /// </summary>
        /// <param name="format">The base string. Uses the standard <see cref="string.Format(string, object[])"/> formatting rules.</param>
        /// <param name="linkTexts">The texts for the <see cref="Uri"/>s to insert.</param>
        /// <param name="uris">The <see cref="Uri"/>s to insert.</param>
        /// <exception cref="ArgumentNullException">Thrown when either <paramref name="linkTexts"/> or <paramref name="uris"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when the arrays do not contain the same number of elements.</exception>
        /// <exception cref="FormatException">Thrown when the format string is not valid.</exception>
        public ContentLinkText(string format, string[] linkTexts, Uri[] uris)
        {
            if (linkTexts == null)
            {
                throw new ArgumentNullException(nameof(linkTexts));
            }

            if (uris == null)
            {
                throw new ArgumentNullException(nameof(uris));
            }

            // Both arrays are indexed by the same {n}, so unequal lengths would give a link
            // without a target or text.
            if (linkTexts.Length != uris.Length)
            {
                throw new ArgumentException("The specified arrays must contain the same number of elements.", nameof(uris));
            }

            // Throws FormatException if a {n} refers past the end of linkTexts; placeholders with
            // format specifiers like {0:x} are not matched by the link regex below.
            Text = string.Format(CultureInfo.InvariantCulture, format, linkTexts);
            ContentLinks = GenerateContentLinks(format, linkTexts, uris);
        }

        /// <summary>
        /// Converts placeholder positions in the format into positions in the formatted text.
        /// Example: "See {0} or {1}" with texts "A","BBB": {0} at 4 gives start 4, length 1; the
        /// text shrank by 2, so {1} at 11 gives start 9, length 3.
        /// </summary>
        private static List<ContentLink> GenerateContentLinks<T>(string format, string[] linkText, T[] urisOrActions)
        {
            var contentLinks = new List<ContentLink>();
            var searchIndex = 0;
            var cumulativeValueLengthChange = 0;
            // Only plain {digits} placeholders become links; escaped braces such as {{0}} still
            // match here and would shift the positions.
            var matches = Regex.Matches(format, @"\{(?<index>\d+)\}");
            foreach (Match match in matches)
            {
                // Searching from just past the previous hit handles repeated placeholders such as
                // {0} twice, each getting its own link.
                var index = format.IndexOf(match.Value, searchIndex, StringComparison.OrdinalIgnoreCase);
                searchIndex = index + 1;

                // Adds the running growth or shrink from earlier substitutions, since each
                // replaced text differs in length from its placeholder.
                var startIndex = index + cumulativeValueLengthChange;
                var capturedIndex = int.Parse(match.Groups["index"].Value, CultureInfo.InvariantCulture);
                // dynamic picks the Uri or Action constructor at run time from the element type; a
                // null element leaves the call ambiguous and fails at run time.
                var contentLink = new ContentLink(startIndex, linkText[capturedIndex].Length, (dynamic)urisOrActions[capturedIndex]);
                contentLinks.Add(contentLink);
                // Difference between inserted text length and placeholder length, carried to later
                // links.
                cumulativeValueLengthChange += linkText[capturedIndex].Length - match.Value.Length;
            }

            return contentLinks;
        }
    }
}
