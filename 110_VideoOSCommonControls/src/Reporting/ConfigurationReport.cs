using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Tables;

namespace VideoOS.Common.Controls.Reporting
{
	/// <summary>
	/// Class used to make configuration reports for customer support.
	/// </summary>
	public class ConfigurationReport : IDisposable, IConfigurationReport
	{
		private const string UnicodeCheckmark = "✓";
		private const string UnicodeCheckmarkBold = "✔";
		private const string UnicodeBallot = "☐";
		private const string UnicodeBallotCheck = "☑";

		private readonly PdfFont _defaultFont;
		private readonly PdfFont _tableOfContentFontBold;
		private readonly PdfFont _sectionFont;
		private readonly PdfFont _subSectionFont;
		private readonly PdfFont _footerFont;
		private readonly PdfFont _heading1Font;
		private readonly PdfFont _heading2Font;
		private PdfFont _tableDefaultFont;
		private PdfFont _tableHeaderFont;
		private PdfFont _tableSectionFont;
		private PdfFont _tableKeyFont;
		private readonly PdfFont _symbolFont;

		private readonly PdfPen _tableBorderPen;

		private readonly PdfBrush _defaultBrush;
		private readonly PdfBrush _footerBrush;

		private readonly float _defaultFontSize;
		private readonly float _footerFontSize;
		private readonly float _sectionFontSize;
		private readonly float _subsectionFontSize;

		private readonly PdfStringFormat _sectionStringFormat;
		private readonly PdfStringFormat _tableStringFormat;

		private readonly PdfLayoutFormat _tableLayoutFormat;

		private readonly float _defaultVerticalSpacing;
		private readonly float _tableCellPadding;
		private readonly float _indentSpacing;
		private readonly float _tableOfContentsMargin;

		private readonly PdfPen _tableGridPen;

		private readonly PdfBrush _tableHeaderFontBrush;
		private readonly PdfBrush _tableHeaderBackgroundBrush;
		private readonly PdfBrush _tableBackgroundBrush;
		private readonly PdfBrush _tableAltBackgroundBrush;

		private readonly PdfDocument _document;

		private PdfPage _currentPage;
		private PointF _currentPos;
		private PdfBookmarkBase _sectionBookmark;
		private PdfBookmarkBase _subsectionBookmark;

		private Collection<Tuple<string, int, PdfDestination>> _tableOfContentsEntries;
		private PdfPage _tableOfContentsPage;
		private string _tableOfContentsTitle;
		private Image _tableOfContentsImage;

		private int _tableSectionCount;
		private float _tableImageTop;
		private Image _tableImage;

		private bool _suppressTableStyle;
		private float _headerTextAngle;
		private string[] _rotatedColumnHeaders;

		private SizeF _clientSize;
		private bool _sectionAdded;

		/// <summary>
		/// Indicates whether to draw alternating backgrounds for tables.
		/// </summary>
		public bool ShowTableAlternateRowBackground { get; set; }

		/// <summary>
		/// Indicates whether to draw a background for table headers.
		/// </summary>
		public bool ShowTableHeaderBackground { get; set; }

		/// <summary>
		/// Indicates whether to draw gridlines around table cells.
		/// </summary>
		public bool ShowTableGrid { get; set; }

		/// <summary>
		/// Returns the number of consequtive Key-Value sections in this table.
		/// </summary>
		public int TableSectionCount
		{
			get { return _tableSectionCount; }
		}

		public bool ExcludePersonalData { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigurationReport"/> class.
		/// </summary>
		public ConfigurationReport(PageSettings pageSettings)
		{
			_symbolFont = new PdfStandardFont(PdfFontFamily.ZapfDingbats, 11);
			_tableBorderPen = PdfPens.Black;

			_defaultBrush = PdfBrushes.Black;
			_footerBrush = PdfBrushes.Gray;

			_defaultFontSize = 9;
			_footerFontSize = 8;
			_sectionFontSize = 14;
			_subsectionFontSize = 10;

			_sectionStringFormat = new PdfStringFormat();
			_tableStringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);

			_tableLayoutFormat = new PdfLayoutFormat { Break = PdfLayoutBreakType.FitElement, Layout = PdfLayoutType.Paginate };

			_defaultVerticalSpacing = 6;
			_tableCellPadding = 2;
			_indentSpacing = 20;
			_tableOfContentsMargin = 70;

			_tableGridPen = new PdfPen(Color.FromArgb(160, 160, 160));
			_tableHeaderFontBrush = PdfBrushes.White;
			_tableHeaderBackgroundBrush = new PdfSolidBrush(Color.FromArgb(22, 140, 210));
			_tableBackgroundBrush = PdfBrushes.White;
			_tableAltBackgroundBrush = new PdfSolidBrush(Color.FromArgb(224, 224, 224));

			// Set page settings
			if (pageSettings == null)
				throw new ArgumentNullException("pageSettings");

			_document = new PdfDocument();
			_document.PageSettings.Orientation = PdfPageOrientation.Portrait;

			switch (pageSettings.PageSize)
			{
				case PageSize.Legal:
					_document.PageSettings.Size = PdfPageSize.Legal;
					break;
				case PageSize.Letter:
					_document.PageSettings.Size = PdfPageSize.Letter;
					break;
				case PageSize.A4:
				default:
					_document.PageSettings.Size = PdfPageSize.A4;
					break;
			}

			switch (pageSettings.MarginSize)
			{
				case MarginSize.Narrow:
					_document.PageSettings.Margins = new PdfMargins
					{
						Left = 0.5f * 72,
						Right = 0.5f * 72,
						Top = 0.25f * 72,
						Bottom = 0.25f * 72
					};
					break;
				case MarginSize.Wide:
					_document.PageSettings.Margins = new PdfMargins
					{
						Left = 1 * 72,
						Right = 1 * 72,
						Top = 0.5f * 72,
						Bottom = 0.5f * 72
					};
					break;
				case MarginSize.Normal:
				default:
					_document.PageSettings.Margins = new PdfMargins
					{
						Left = 0.75f * 72,
						Right = 0.75f * 72,
						Top = 1f / 3 * 72,
						Bottom = 1f / 3 * 72
					};
					break;
			}

			// Fonts
			var fontType = pageSettings.FontType;

			switch (fontType)
			{
				case FontType.SystemFont:
					var systemFont = pageSettings.FontFamily;
					_defaultFont = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Regular), true);
					_tableOfContentFontBold = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Bold), true);
					_sectionFont = new PdfTrueTypeFont(new Font(systemFont, _sectionFontSize, FontStyle.Bold), true);
					_subSectionFont = new PdfTrueTypeFont(new Font(systemFont, _subsectionFontSize, FontStyle.Bold), true);
					_footerFont = new PdfTrueTypeFont(new Font(systemFont, _footerFontSize, FontStyle.Regular), true);
					_heading1Font = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Bold | FontStyle.Underline), true);
					_heading2Font = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Underline), true);
					_tableDefaultFont = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Regular), true);
					_tableHeaderFont = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Bold), true);
					_tableSectionFont = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Regular), true);
					_tableKeyFont = new PdfTrueTypeFont(new Font(systemFont, _defaultFontSize, FontStyle.Italic), true);
					break;

				case FontType.CjkFont:
					PdfCjkFontFamily cjkFontFamilty;
					// If the family name does not parse, the fonts stay null and any later text
					// drawing will fail.
					if (Enum.TryParse(pageSettings.FontFamily, out cjkFontFamilty))
					{
						_defaultFont = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Regular);
						_tableOfContentFontBold = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Bold);
						_sectionFont = new PdfCjkStandardFont(cjkFontFamilty, _sectionFontSize, PdfFontStyle.Bold);
						_subSectionFont = new PdfCjkStandardFont(cjkFontFamilty, _subsectionFontSize, PdfFontStyle.Bold);
						_footerFont = new PdfCjkStandardFont(cjkFontFamilty, _footerFontSize, PdfFontStyle.Regular);
						_heading1Font = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Bold | PdfFontStyle.Underline);
						_heading2Font = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Underline);
						_tableDefaultFont = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Regular);
						_tableHeaderFont = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Bold);
						_tableSectionFont = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Regular);
						_tableKeyFont = new PdfCjkStandardFont(cjkFontFamilty, _defaultFontSize, PdfFontStyle.Italic);
					}
					break;

				default:
					PdfFontFamily standardFontFamily;
					if (Enum.TryParse(pageSettings.FontFamily, out standardFontFamily))
					{
						_defaultFont = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Regular);
						_tableOfContentFontBold = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Bold);
						_sectionFont = new PdfStandardFont(standardFontFamily, _sectionFontSize, PdfFontStyle.Bold);
						_subSectionFont = new PdfStandardFont(standardFontFamily, _subsectionFontSize, PdfFontStyle.Bold);
						_footerFont = new PdfStandardFont(standardFontFamily, _footerFontSize, PdfFontStyle.Regular);
						_heading1Font = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Bold | PdfFontStyle.Underline);
						_heading2Font = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Underline);
						_tableDefaultFont = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Regular);
						_tableHeaderFont = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Bold);
						_tableSectionFont = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Regular);
						_tableKeyFont = new PdfStandardFont(standardFontFamily, _defaultFontSize, PdfFontStyle.Italic);
					}
					break;
			}

			// Initialize table of contents entries
			_tableOfContentsEntries = new Collection<Tuple<string, int, PdfDestination>>();
		}

		/// <summary>
		/// Export document to path.
		/// </summary>
		public void Save(string path)
		{
			UpdateTableOfContents();
			_document.Save(path);
		}

		/// <summary>
		/// Add a header to the top of the document. The specified images must be the same height. 
		/// </summary>
		public void AddDefaultHeader(Image leftImage, Image centerImage, Image rightImage)
		{
			if (leftImage == null)
			{
				throw new ArgumentNullException("leftImage");
			}

			if (rightImage == null)
			{
				throw new ArgumentNullException("rightImage");
			}

			// Scale the images together. Leave a vertical margin of "_defaultVerticalSpacing" above and below the images.
			float imageHeight = 50;
			// Both header and footer span the page width between the margins. The template height
			// adds _defaultVerticalSpacing above and below the 50-point image row.
			float imageRowWidth = _document.PageSettings.Width - _document.PageSettings.Margins.Left - _document.PageSettings.Margins.Right;
			var headerRect = new RectangleF(0, 0, imageRowWidth, imageHeight + 2 * _defaultVerticalSpacing);

			var headerTemplate = new PdfPageTemplateElement(headerRect);

			// Scale image widths to a fixed height
			float leftImageWidth = leftImage.Width * imageHeight / leftImage.Height;
			float rightImageWidth = rightImage.Width * imageHeight / rightImage.Height;

			var leftRect = new RectangleF(headerRect.X, 0, leftImageWidth, imageHeight);
			var rightRect = new RectangleF(headerRect.Width - rightImageWidth, 0, rightImageWidth, imageHeight);
			// The center image stretches across whatever space lies between the left and right
			// images, with no regard to its own aspect ratio.
			var centerRect = new RectangleF(leftRect.Width, 0, rightRect.X - leftRect.Width, imageHeight);

			PdfImage leftPdfImage = new PdfBitmap(leftImage);
			PdfImage rightPdfImage = new PdfBitmap(rightImage);
			PdfImage centerPdfImage = new PdfBitmap(centerImage);

			headerTemplate.Graphics.DrawImage(leftPdfImage, leftRect);
			headerTemplate.Graphics.DrawImage(rightPdfImage, rightRect);
			headerTemplate.Graphics.DrawImage(centerPdfImage, centerRect);

			_document.Template.Top = headerTemplate;
		}

		/// <summary>
		/// Add a header to the top of the document.
		/// </summary>
		public void AddDefaultHeader(Image headerImage)
		{
			if (headerImage == null)
			{
				throw new ArgumentNullException("headerImage");
			}

			// Scale the image and keep the aspect ratio
			var width = _document.PageSettings.Width - _document.PageSettings.Margins.Left - _document.PageSettings.Margins.Right;
			var height = width * headerImage.Height / headerImage.Width;

			// The template width and height is the width/height of the image
			var headerTemplate = new PdfPageTemplateElement(new RectangleF(0, 0, width, height + 2 * _defaultVerticalSpacing));

			var destinationRect = new RectangleF(0, 0, width, height);
			PdfImage pdfImage = new PdfBitmap(headerImage);

			headerTemplate.Graphics.DrawImage(pdfImage, destinationRect);

			_document.Template.Top = headerTemplate;
		}

		/// <summary>
		/// Add a footer to the bottom of the document.
		/// </summary>
		public void AddDefaultFooter(string footerTextLeft, string footerTextRight, string pageFormat)
		{
			const float imageHeight = 50;
			float footerWidth = _document.PageSettings.Width - _document.PageSettings.Margins.Left - _document.PageSettings.Margins.Right;
			var footerRect = new RectangleF(0, 0, footerWidth, imageHeight);

			var footerTemplate = new PdfPageTemplateElement(footerRect);

			var leftStringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
			var rightStringFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);

			footerTemplate.Graphics.DrawString(footerTextLeft, _footerFont, _footerBrush, footerRect, leftStringFormat);
			footerTemplate.Graphics.DrawString(footerTextRight, _footerFont, _footerBrush, footerRect, rightStringFormat);

			var pageNumberField = new PdfPageNumberField(_footerFont, _footerBrush);
			var pageCountField = new PdfPageCountField(_footerFont, _footerBrush);
			// The page format string fills in the page number and page count fields in the order
			// given.
			var composite = new PdfCompositeField(_footerFont, _footerBrush, pageFormat, pageNumberField, pageCountField)
			{
				Bounds = footerRect,
				StringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle)
			};
			composite.Draw(footerTemplate.Graphics);

			_document.Template.Bottom = footerTemplate;
		}

		/// <summary>
		/// Add section for the table of content after the front page. The headerImage will be inserted on top of the section.
		/// </summary>
		public void AddTableOfContents(string name, Image headerImage)
		{
			_tableOfContentsTitle = name;
			_tableOfContentsImage = headerImage;
		}

		/// <summary>
		/// Add a front page to the report.
		/// </summary>
		public void AddFrontPage(string name, Image headerImage)
		{
			AddReportSection();
			SetHeaderImage(headerImage);

			// Add the front page as an outline
			_document.Bookmarks.Add(name).Destination = new PdfDestination(_currentPage);

			// Draw the title and move the position
			_currentPage.Graphics.DrawString(name, _sectionFont, _defaultBrush, _currentPos);
			UpdatePosition(_sectionFont.Height + _defaultVerticalSpacing);
		}

		/// <summary>
		/// Add a section. If a new page is created it will show the information from the specified header.
		/// </summary>
		public void AddSection(string name)
		{
			// If we are working on the front page then add the table of contents page after this section
			if (_tableOfContentsPage == null && !string.IsNullOrEmpty(_tableOfContentsTitle))
			{
				AddReportSection();
				_tableOfContentsPage = _currentPage;
				SetHeaderImage(_tableOfContentsImage);

				// Add table of content title as a outline
				_document.Bookmarks.Add(_tableOfContentsTitle).Destination = new PdfDestination(_currentPage);
				AddReportSection();
			}

			if (_currentPage == null)
			{
				AddReportSection();
			}

			if (_currentPos.Y != 0)
			{
				// Only lays out space when not at the top of a page. Directly after another
				// section header or subsection the gap is smaller.
				AddSpace(_sectionAdded ? 2 : 4);
			}

			// Draw the header background
			float headerHeight = _sectionFont.MeasureString(name, _clientSize.Width).Height;
			// Reserves room for the header plus a subsection, heading and one text line, so a
			// section title never ends up alone at the bottom of a page.
			AddPageIfNeeded(headerHeight + _subSectionFont.Height + _heading1Font.Height + _defaultFont.Height +
							5 * _defaultVerticalSpacing);
			_currentPage.Graphics.DrawRectangle(PdfBrushes.LightGray, new RectangleF(_currentPos, new SizeF(_clientSize.Width, headerHeight)));

			// Draw the outline text and move the position
			_sectionStringFormat.TextDirection = IsRightToLeft(name) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(name, _sectionFont, null, _defaultBrush, _sectionStringFormat);
			layout.Draw(_currentPage, _currentPos, _clientSize.Width, new PdfLayoutFormat());

			PdfBookmark bookmark = _document.Bookmarks.Add(name);
			bookmark.Destination = new PdfDestination(_currentPage, _currentPos);
			_sectionBookmark = bookmark;
			_subsectionBookmark = null;
			_tableOfContentsEntries.Add(new Tuple<string, int, PdfDestination>(name, 1, bookmark.Destination));

			UpdatePosition(headerHeight + 2 * _defaultVerticalSpacing);
			_sectionAdded = true;
		}

		/// <summary>
		/// Add a sub section. 
		/// </summary>
		public void AddSubsection(string name)
		{
			AddSubsection(name, false);
		}

		/// <summary>
		/// Add a sub section. 
		/// </summary>
		public void AddSubsection(string name, bool tocEntry)
		{
			if (_currentPos.Y != 0 && !_sectionAdded)
			{
				AddSpace(2);
			}

			// Draw the header background
			float headerHeight = _subSectionFont.MeasureString(name, _clientSize.Width).Height;
			AddPageIfNeeded(headerHeight + _heading1Font.Height + _defaultFont.Height + 3 * _defaultVerticalSpacing);
			_currentPage.Graphics.DrawRectangle(PdfBrushes.LightGray,
				new RectangleF(_currentPos, new SizeF(_clientSize.Width, headerHeight)));

			// Draw the outline text and move the position
			_sectionStringFormat.TextDirection = IsRightToLeft(name) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(name, _subSectionFont, null, _defaultBrush, _sectionStringFormat);
			layout.Draw(_currentPage, _currentPos, _clientSize.Width, new PdfLayoutFormat());

			// Requires that AddSection has been called first, because subsection bookmarks hang
			// under the current section's bookmark.
			PdfBookmark bookmark = _sectionBookmark.Add(name);
			bookmark.Destination = new PdfDestination(_currentPage, _currentPos);
			_subsectionBookmark = bookmark;
			if (tocEntry)
			{
				_tableOfContentsEntries.Add(new Tuple<string, int, PdfDestination>(name, 2, bookmark.Destination));
			}

			UpdatePosition(headerHeight + 2 * _defaultVerticalSpacing);
			_sectionAdded = true;
		}

		/// <summary>
		/// Add a heading. 
		/// </summary>
		public void AddHeading1(string name)
		{
			if (_currentPos.Y != 0 && !_sectionAdded)
			{
				AddSpace(2);
			}

			float headerHeight = _heading1Font.MeasureString(name, _clientSize.Width).Height;
			AddPageIfNeeded(headerHeight + _defaultFont.Height + _defaultVerticalSpacing);

			// Draw the heading and move the position
			_sectionStringFormat.TextDirection = IsRightToLeft(name) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(name, _heading1Font, null, _defaultBrush, _sectionStringFormat);
			layout.Draw(_currentPage, _currentPos, _clientSize.Width, new PdfLayoutFormat());

			// Draw the outline relative to the last subsection (if any) otherwise relative to the last section.
			PdfBookmarkBase bookmark = _subsectionBookmark ?? _sectionBookmark;
			if (bookmark != null)
			{
				bookmark.Add(name).Destination = new PdfDestination(_currentPage, _currentPos);
			}

			UpdatePosition(headerHeight + _defaultVerticalSpacing);
			_sectionAdded = false;
		}

		/// <summary>
		/// Add a sub heading. 
		/// </summary>
		public void AddHeading2(string name)
		{
			if (_currentPos.Y != 0 && !_sectionAdded)
			{
				AddSpace(1);
			}

			float headerHeight = _heading2Font.MeasureString(name, _clientSize.Width).Height;
			AddPageIfNeeded(headerHeight + _defaultFont.Height + _defaultVerticalSpacing);

			// Draw the heading and move the position
			_sectionStringFormat.TextDirection = IsRightToLeft(name) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(name, _heading2Font, null, _defaultBrush, _sectionStringFormat);
			layout.Draw(_currentPage, _currentPos, _clientSize.Width, new PdfLayoutFormat());

			UpdatePosition(headerHeight + _defaultVerticalSpacing);
			_sectionAdded = false;
		}

		/// <summary>
		/// Add a number of empty lines.
		/// </summary>
		public void AddSpace(int number)
		{
			UpdatePosition(number * _defaultVerticalSpacing);
		}

		/// <summary>
		/// Add a paragraph.
		/// </summary>
		public void AddText(string text)
		{
			AddPageIfNeeded(_defaultFont.Height);

			_sectionStringFormat.TextDirection = IsRightToLeft(text) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(text, _defaultFont, null, _defaultBrush, _sectionStringFormat);
			var format = new PdfLayoutFormat
			{
				Break = PdfLayoutBreakType.FitPage,
				Layout = PdfLayoutType.Paginate
			};
			var result = layout.Draw(_currentPage, _currentPos, _clientSize.Width, format);
			UpdatePosition(result.Bounds.Height + _defaultVerticalSpacing);
			_sectionAdded = false;
		}

		/// <summary>
		/// Add a bullet collection.
		/// </summary>
		public void AddBulletCollection(BulletCollection bullets)
		{
			DrawBulletCollection(bullets, 0);
			AddSpace(1);
			_sectionAdded = false;
		}

		/// <summary>
		/// Add a table.
		/// </summary>
		public void AddTable(ReportTableBase table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			float tableHeight;
			float tableMinHeight;
			PdfLightTable pdfTable = CreateDefaultTable(table, out tableHeight, out tableMinHeight);

			// Enable text justification based on the culture
			pdfTable.BeginCellLayout += TextDirection_BeginCellLayout;

			// Re-create unicode checkmarks using symbol fonts
			pdfTable.BeginCellLayout += ReplaceUnicodeCheckmarks_BeginCellLayout;

			// Rotate header text upwards
			if (table.HeaderAngle != 0)
			{
				// The angle is kept in a field because the cell handlers cannot take extra
				// arguments. It holds the value from the most recent table.
				_headerTextAngle = table.HeaderAngle;
				pdfTable.BeginCellLayout += RotateTableHeaders_BeginCellLayout;
				pdfTable.EndCellLayout += RotateTableHeaders_EndCellLayout;
			}

			var keyValueImageTable = table as KeyValueImageTable;
			if (keyValueImageTable != null)
			{
				// Add some additional space to align the image with the topmost cell
				AddPageIfNeeded(tableHeight);

				_tableImage = keyValueImageTable.Image;
				pdfTable.BeginCellLayout += KeyValueTable_BeginCellLayout;
				pdfTable.EndCellLayout += KeyValueImageTable_EndCellLayout;
			}
			else
			{
				AddPageIfNeeded(tableMinHeight);

				if (table is KeyValueTable)
				{
					pdfTable.BeginCellLayout += KeyValueTable_BeginCellLayout;
				}
				else if (table is KeyValueSectionsTable)
				{
					pdfTable.BeginCellLayout += KeyValueSectionsTable_BeginCellLayout;
				}
			}

			// Draw the table
			DrawTable(pdfTable);
			_sectionAdded = false;
		}

		/// <summary>
		/// Draws the specified image on the current page.
		/// </summary>
		public void AddImage(Image image)
		{
			if (image == null)
			{
				throw new ArgumentNullException("image");
			}

			var units = new PdfUnitConvertor();

			// Add a 300px high and max width rectangle with keeping the aspect ratio
			var maxPixels = new SizeF(_clientSize.Width, 300);
			// Image sizes are converted from points into pixel units and then capped first at the
			// client width and then at 300, keeping the aspect ratio.
			var pixels = units.ConvertToPixels(image.Size, PdfGraphicsUnit.Point);
			if (pixels.Width > maxPixels.Width)
			{
				pixels.Height *= maxPixels.Width / pixels.Width;
				pixels.Width = maxPixels.Width;
			}
			if (pixels.Height > maxPixels.Height)
			{
				pixels.Width *= maxPixels.Height / pixels.Height;
				pixels.Height = maxPixels.Height;
			}

			AddPageIfNeeded(pixels.Height);

			// Draw the image in the rectangle aligned to top left corner
			var bitmap = new PdfBitmap(image);
			var result = bitmap.Draw(_currentPage, new RectangleF(_currentPos, pixels), new PdfLayoutFormat());
			UpdatePosition(result.Bounds.Height + _defaultVerticalSpacing);
			_sectionAdded = false;
		}

		/// <summary>
		/// Draws the specified date and signature lines.
		/// </summary>
		public void AddSignatureFooter(string dateDisplayValue, string signature1, string signature2, Image logo)
		{
			var imageRectWidth = 250f;
			var imageRectHeight = 200f;
			var fontRectWidth = _clientSize.Width - imageRectWidth - 20f;

			AddPageIfNeeded(imageRectHeight);
			// Jumps to a fixed block of 200 points at the bottom of the page. The logo is scaled
			// to fit the space to the right of the signature lines while keeping its aspect ratio.
			_currentPos.Y = _clientSize.Height - imageRectHeight;

			if (logo != null)
			{
				SizeF imageSize = logo.Size;
				var xScale = fontRectWidth / imageSize.Width;
				var yScale = imageRectHeight / imageSize.Height;

				if (xScale > yScale)
				{
					imageSize.Width *= yScale;
					imageSize.Height = imageRectHeight;
				}
				else
				{
					imageSize.Height *= xScale;
					imageSize.Width = fontRectWidth;
				}

				var imageLocation = new PointF(_clientSize.Width - imageSize.Width, _currentPos.Y);
				_currentPage.Graphics.DrawImage(new PdfBitmap(logo), imageLocation, imageSize);
			}

			AddText(dateDisplayValue);
			_currentPos.Y += 50;

			_currentPage.Graphics.DrawLine(PdfPens.Black, _currentPos, new PointF(imageRectWidth, _currentPos.Y));
			_currentPos.Y += 5;
			AddText(signature1);

			_currentPos.Y += 50;

			_currentPage.Graphics.DrawLine(PdfPens.Black, _currentPos, new PointF(imageRectWidth, _currentPos.Y));
			_currentPos.Y += 5;
			AddText(signature2);
		}

		/// <summary>
		/// Adds an image as header of current page/section.
		/// </summary>
		private void SetHeaderImage(Image headerImage)
		{
			// Add images
			if (headerImage != null)
			{
				// Scale the image and keep the aspect ratio
				float height = _clientSize.Width * headerImage.Height / headerImage.Width;
				var headerTemplate = new PdfPageTemplateElement(new RectangleF(0, 0, _clientSize.Width, height + 2 * _defaultVerticalSpacing));
				var destinationRect = new RectangleF(0, 0, _clientSize.Width, height);
				PdfImage pdfImage = new PdfBitmap(headerImage);
				headerTemplate.Graphics.DrawImage(pdfImage, destinationRect);
				_currentPage.Section.Template.Top = headerTemplate;

				// Section templates stack with any document template, so the usable height shrinks
				// for this section. The next AddReportSection resets it.
				_clientSize.Height -= headerTemplate.Height;
			}
		}

		/// <summary>
		/// Reduces the default, header, section and key font by 1pt.
		/// </summary>
		private bool ReduceTableFontSize()
		{
			// Sizes never go below 2 points. When all four fonts are already at 2, the method
			// returns false, which ends the retry loop in CreateDefaultTable.
			float defaultSize = Math.Max(_tableDefaultFont.Size - 1, 2);
			float headerSize = Math.Max(_tableHeaderFont.Size - 1, 2);
			float sectionSize = Math.Max(_tableSectionFont.Size - 1, 2);
			float keySize = Math.Max(_tableKeyFont.Size - 1, 2);

			if (defaultSize == _tableDefaultFont.Size
				&& headerSize == _tableHeaderFont.Size
				&& sectionSize == _tableSectionFont.Size
				&& keySize == _tableKeyFont.Size)
			{
				return false;
			}

			// The font kind is detected from the default table font alone. All four table fonts
			// are assumed to be of the same kind, as the constructor creates them.
			var systemFont = _tableDefaultFont as PdfTrueTypeFont;
			if (systemFont != null)
			{
				var fontName = systemFont.Name;
				var fontStyles = new[] { (FontStyle)_tableDefaultFont.Style, (FontStyle)_tableHeaderFont.Style, (FontStyle)_tableSectionFont.Style, (FontStyle)_tableKeyFont.Style };

				// The old TrueType fonts are disposed before replacement so they are not embedded
				// unused. The style array is captured first because the style is read from the old
				// fonts.
				systemFont.Dispose();
				((PdfTrueTypeFont)_tableHeaderFont).Dispose();
				((PdfTrueTypeFont)_tableSectionFont).Dispose();
				((PdfTrueTypeFont)_tableKeyFont).Dispose();

				_tableDefaultFont = new PdfTrueTypeFont(new Font(fontName, defaultSize, fontStyles[0]), true);
				_tableHeaderFont = new PdfTrueTypeFont(new Font(fontName, headerSize, fontStyles[1]), true);
				_tableSectionFont = new PdfTrueTypeFont(new Font(fontName, sectionSize, fontStyles[2]), true);
				_tableKeyFont = new PdfTrueTypeFont(new Font(fontName, keySize, fontStyles[3]), true);
			}
			else
			{
				var cjkFont = _tableDefaultFont as PdfCjkStandardFont;
				if (cjkFont != null)
				{
					_tableDefaultFont = new PdfCjkStandardFont(cjkFont.FontFamily, defaultSize, _tableDefaultFont.Style);
					_tableHeaderFont = new PdfCjkStandardFont(cjkFont.FontFamily, headerSize, _tableHeaderFont.Style);
					_tableSectionFont = new PdfCjkStandardFont(cjkFont.FontFamily, sectionSize, _tableSectionFont.Style);
					_tableKeyFont = new PdfCjkStandardFont(cjkFont.FontFamily, keySize, _tableKeyFont.Style);
				}
				else
				{
					var standardFont = _tableDefaultFont as PdfStandardFont;
					if (standardFont != null)
					{
						_tableDefaultFont = new PdfStandardFont(standardFont.FontFamily, defaultSize, _tableDefaultFont.Style);
						_tableHeaderFont = new PdfStandardFont(standardFont.FontFamily, headerSize, _tableHeaderFont.Style);
						_tableSectionFont = new PdfStandardFont(standardFont.FontFamily, sectionSize, _tableSectionFont.Style);
						_tableKeyFont = new PdfStandardFont(standardFont.FontFamily, keySize, _tableKeyFont.Style);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Adds a new section to the document.
		/// </summary>
		private void AddReportSection()
		{
			// Add new section with one page
			PdfSection section = _document.Sections.Add();
			_currentPage = section.Pages.Add();

			// Initialize position
			_currentPos = new PointF(0, 0);

			// Determine client size with respect to margins and templates. This is not kept automatically in the PdfDocument.
			SizeF pageSize = _document.PageSettings.Size;
			PdfMargins pageMargins = _document.PageSettings.Margins;
			_clientSize = new SizeF(pageSize.Width - pageMargins.Left - pageMargins.Right, pageSize.Height - pageMargins.Top - pageMargins.Bottom);

			PdfPageTemplateElement topTemplate = _document.Template.Top;
			if (topTemplate != null)
			{
				_clientSize.Height -= topTemplate.Height;
			}

			PdfPageTemplateElement bottomTemplate = _document.Template.Bottom;
			if (bottomTemplate != null)
			{
				_clientSize.Height -= bottomTemplate.Height;
			}
		}

		/// <summary>
		/// Starts a new page if the remaining height is less than the specified minumum height.
		/// </summary>
		private void AddPageIfNeeded(float minHeight)
		{
			if (_currentPage == null
				|| _currentPos.Y + minHeight > _clientSize.Height)
			{
				// New pages join the last section, so its header template and margins carry over.
				// At least one section must exist, either from AddFrontPage or AddSection.
				int pageCount = _document.Sections.Count;
				if (pageCount == 0)
				{
					throw new InvalidOperationException("No section to add page to.");
				}

				_currentPage = _document.Sections[pageCount - 1].Pages.Add();
				_currentPos = new PointF(0, 0);
			}
		}

		/// <summary>
		/// Changes the Y-coordinate by the specified amount in the current page or starts a new page if the coordinate is !=0. This method assumes that an empty page is discarded after the graphics operation. The current page is moved to the last page. 
		/// </summary>
		private void UpdatePosition(float y)
		{
			// With pagination, a drawing call may have run onto pages added after _currentPage. In
			// that case the position is measured from the top of the last page. Callers must pass
			// the height used on that last page for this to be exact; for tables and text,
			// result.Bounds refers to the last page.
			PdfPage lastPage = _document.Pages[_document.Pages.Count - 1];
			if (_currentPage == lastPage)
			{
				_currentPos.Y += y;
			}
			else
			{
				_currentPage = lastPage;
				_currentPos.Y = y;
			}
		}

		private void DrawBulletCollection(BulletCollection bulletCollection, int indentLevel)
		{
			string bulletMarker = bulletCollection.Marker + " ";
			float markerWidth = _defaultFont.MeasureString(bulletCollection.Marker).Width + _defaultFont.MeasureString(" ").Width;

			float leftBullet = _currentPos.X + indentLevel * _indentSpacing;
			float leftText = leftBullet + markerWidth;

			float textWidth = _clientSize.Width - leftText;

			foreach (Bullet bullet in bulletCollection)
			{
				float rowHeight = _defaultFont.MeasureString(bullet.Value, textWidth).Height;

				// Start new page if there isnt enough space available on this one
				AddPageIfNeeded(rowHeight);

				//  Draw text with bullet
				_currentPage.Graphics.DrawString(bulletMarker, _defaultFont, _defaultBrush, leftBullet, _currentPos.Y);
				_sectionStringFormat.TextDirection = IsRightToLeft(bullet.Value) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
				var layout = new PdfTextElement(bullet.Value, _defaultFont, null, _defaultBrush, _sectionStringFormat);
				layout.Draw(_currentPage, new PointF(leftText, _currentPos.Y), textWidth, new PdfLayoutFormat());

				UpdatePosition(rowHeight);

				// Draw sub bullets one level deeper
				if (bullet.Bullets.Count > 0)
				{
					DrawBulletCollection(bullet.Bullets, indentLevel + 1);
				}
			}
		}

		/// <summary>
		/// Create table based on the specified content.
		/// </summary>
		private PdfLightTable CreateDefaultTable(ReportTableBase tableDescription, out float height, out float minHeight)
		{
			var pdfTable = new PdfLightTable();
			pdfTable.ColumnProportionalSizing = true;

			var dataTable = tableDescription.DataTable;

			// Rotate headers
			if (tableDescription.HeaderAngle != 0)
			{
				string empty = "";
				int column = 0;

				_rotatedColumnHeaders = new string[dataTable.Columns.Count];
				foreach (DataColumn col in dataTable.Columns)
				{
					_rotatedColumnHeaders[column] = col.ColumnName;

					SizeF headerSize = RotatedRectSize(_defaultFont.MeasureString(col.ColumnName), tableDescription.HeaderAngle);
					// Builds a string of newlines whose measured height reaches the tallest
					// rotated caption. Because "empty" only ever grows across the loop, it ends up
					// matching the tallest header of all columns.
					while (_defaultFont.MeasureString(empty).Height < headerSize.Height)
					{
						empty += '\n';
					}

					// Column captions are replaced with their indexes, "0", "1" and so on.
					// PdfLightTable then draws short captions, and the real names are kept in
					// _rotatedColumnHeaders for the cell-layout handlers to draw rotated. Column
					// names must be unique, so indexes are used.
					col.ColumnName = column.ToString(NumberFormatInfo.InvariantInfo);
					column++;
				}

				// Keep header row height
				dataTable.Columns[0].ColumnName = empty;
			}

			pdfTable.DataSource = dataTable;

			_suppressTableStyle = tableDescription.SuppressTableStyle;
			var borderPen = ShowTableGrid && !_suppressTableStyle ? _tableGridPen : PdfPens.Transparent;

			pdfTable.Style.DefaultStyle =
				new PdfCellStyle(_tableDefaultFont, _defaultBrush, borderPen) { BackgroundBrush = _tableBackgroundBrush, StringFormat = _tableStringFormat };

			if (ShowTableAlternateRowBackground && !_suppressTableStyle)
			{
				pdfTable.Style.AlternateStyle =
					new PdfCellStyle(_tableDefaultFont, _defaultBrush, borderPen) { BackgroundBrush = _tableAltBackgroundBrush, StringFormat = _tableStringFormat };
			}

			if (ShowTableHeaderBackground)
			{
				pdfTable.Style.HeaderStyle =
						new PdfCellStyle(_tableHeaderFont, _tableHeaderFontBrush, borderPen) { BackgroundBrush = (ShowTableHeaderBackground ? _tableHeaderBackgroundBrush : _tableBackgroundBrush), StringFormat = _tableStringFormat };
			}
			else
			{
				pdfTable.Style.HeaderStyle =
						new PdfCellStyle(_tableHeaderFont, PdfBrushes.Black, borderPen) { BackgroundBrush = _tableBackgroundBrush, StringFormat = _tableStringFormat };
			}
			pdfTable.Style.HeaderStyle.StringFormat = _tableStringFormat;
			pdfTable.Style.ShowHeader = tableDescription.GetHeaders() != null;
			pdfTable.Style.RepeatHeader = tableDescription.RepeatHeader;
			pdfTable.Style.HeaderSource = PdfHeaderSource.ColumnCaptions;

			if (!_suppressTableStyle)
			{
				pdfTable.Style.BorderPen = _tableBorderPen;
			}

			pdfTable.Style.CellPadding = _tableCellPadding;

			var columnWidths = tableDescription.GetColumnWidths();
			if (columnWidths != null && pdfTable.Columns.Count == columnWidths.Length)
			{
				for (int i = 0; i < columnWidths.Length; i++)
				{
					pdfTable.Columns[i].Width = columnWidths[i];
				}
			}

			// Draw table text and calculate table height and min height
			do
			{
				pdfTable.Style.DefaultStyle.Font = _tableDefaultFont;
				if (pdfTable.Style.AlternateStyle != null)
				{
					pdfTable.Style.AlternateStyle.Font = _tableDefaultFont;
				}
				pdfTable.Style.HeaderStyle.Font = _tableHeaderFont;

				height = CalculateTableHeight(pdfTable, _clientSize.Width, out minHeight);
			} while (height == 0 && ReduceTableFontSize());

			return pdfTable;
		}

		/// <summary>
		/// Cells must have at least one character to get the correct size.
		/// </summary>
		private float CalculateCellHeight(string text, PdfFont font, float cellWidth)
		{
			if (string.IsNullOrEmpty(text))
			{
				text = " ";
			}

			const int charactorBuffer = 1;
			// The usable width excludes padding on both sides and one extra point, so measurement
			// wraps a little earlier than drawing and text is never measured as fitting when it
			// would not.
			float textWidth = cellWidth - 2 * _tableCellPadding - charactorBuffer;
			SizeF textSize = font.MeasureString(text, textWidth);
			// MeasureString returns an empty size when not even one character fits the width. That
			// case becomes 0, which callers treat as "does not fit".
			if (textSize.Height == 0 && textSize.Width == 0)
			{
				// The cell was too small to fit the text
				return 0;
			}

			float rowHeight = textSize.Height + 2 * _tableCellPadding + _tableBorderPen.Width;

			return rowHeight;
		}

		/// <summary>
		/// Calculates the height of the table and the minimum height (header and first row). Returns 0 if a cell does not fit.
		/// </summary>
		private float CalculateTableHeight(PdfLightTable pdfTable, float tableWidth, out float minHeight)
		{
			float virtualWidth = 0;
			for (int i = 0; i < pdfTable.Columns.Count; i++)
			{
				virtualWidth += pdfTable.Columns[i].Width;
			}

			// The border counts once against the available width. Each cell keeps one extra unit
			// of buffer in the total.
			float borderSize = pdfTable.Style.BorderPen != null ? pdfTable.Style.BorderPen.Width : 0;

			// Factor between virtual table width (taken into account when specifying column widths) and the physical
			// available width (taken into account when drawing the text). Borders are taken into account (1 pixel extra).
			float widthFactor = (tableWidth - borderSize) / virtualWidth;
			float cellBuffer = borderSize + 1;

			minHeight = cellBuffer;

			var table = pdfTable.DataSource as DataTable;
			if (table != null)
			{
				if (pdfTable.Style.ShowHeader)
				{
					int column = 0;
					float headerHeight = 0;
					foreach (DataColumn headerColumn in table.Columns)
					{
						float columnWidth = pdfTable.Columns[column++].Width * widthFactor;

						float tempHeigth = CalculateCellHeight(headerColumn.ColumnName, pdfTable.Style.HeaderStyle.Font, columnWidth);
						if (tempHeigth == 0)
							return 0; // Caption was too big to be printed

						headerHeight = Math.Max(headerHeight, tempHeigth);
					}

					cellBuffer += headerHeight;
					minHeight += headerHeight;
				}

				bool firstRow = true;
				foreach (DataRow row in table.Rows)
				{
					int column = 0;
					float rowHeight = 0;

					foreach (object col in row.ItemArray)
					{
						float columnWidth = pdfTable.Columns[column++].Width * widthFactor;

						// Non-string values (numbers, DBNull) are measured as a single space. A
						// row with a tall non-string value can be measured shorter than it draws.
						float tempHeigth = CalculateCellHeight(col as string, pdfTable.Style.DefaultStyle.Font, columnWidth);
						if (tempHeigth == 0)
							return 0; // Cell text was too big to be printed

						rowHeight = Math.Max(rowHeight, tempHeigth);
					}

					cellBuffer += rowHeight;

					if (firstRow)
					{
						// minHeight covers the header plus the first row. It is the least space
						// needed so a table never starts with only its header at the bottom of a
						// page.
						minHeight += rowHeight;
						firstRow = false;
					}
				}
			}

			return cellBuffer;
		}

		private void DrawTable(PdfLightTable table)
		{
			PdfLayoutResult result;
			try
			{
				result = table.Draw(_currentPage, _currentPos, _tableLayoutFormat);
			}
			catch (PdfLightTableException ex)
			{
				// The library signals that there is no room only through this exception message,
				// so the check depends on its exact text. The retry happens only when not already
				// at the top of a page. An empty page that still fails rethrows instead of
				// looping.
				if (ex.Message == "Can't draw table, because there is not enough space for it." && _currentPos.Y != 0)
				{
					// An oversized minimum height forces a new page no matter how much space is
					// left.
					AddPageIfNeeded(10000);
					result = table.Draw(_currentPage, _currentPos, _tableLayoutFormat);
				}
				else
				{
					throw;
				}
			}

			UpdatePosition(result.Bounds.Height + _defaultVerticalSpacing);
		}

		private void DrawCellText(string text, PdfGraphics graphics, RectangleF bounds, PdfFont font, PdfCellStyle style, bool drawBackground, bool drawGrid)
		{
			// Decrease width of RectangleF by the padding, draw the string and skip the original text
			var textArea = new RectangleF(
				bounds.X + _tableCellPadding,
				bounds.Y + _tableCellPadding,
				bounds.Width - 2 * _tableCellPadding,
				bounds.Height - _tableCellPadding);

			if (drawBackground && !_suppressTableStyle)
			{
				graphics.DrawRectangle(style.BackgroundBrush, bounds);
			}

			if (drawGrid && !_suppressTableStyle)
			{
				graphics.DrawRectangle(style.BorderPen, bounds);
			}

			if (text != null)
			{
				graphics.DrawString(text, font, style.TextBrush, textArea, style.StringFormat);
			}
		}

		/// <summary>
		/// Runs only at save time, after all sections exist, so the page numbers it prints are
		/// final. It reuses _currentPage and _currentPos, which means no content should be added
		/// after Save.
		/// </summary>
		private void UpdateTableOfContents()
		{
			if (_tableOfContentsPage != null)
			{
				// Reset drawing target to where the toc should be printed
				_currentPage = _tableOfContentsPage;
				// Starts at the contents margin on both sides. The client size is read from the
				// page itself because _clientSize still holds the dimensions of the last section
				// drawn.
				_currentPos = new PointF(_tableOfContentsMargin, 0);
				_clientSize = _currentPage.GetClientSize();

				// Draw title
				_currentPage.Graphics.DrawString(_tableOfContentsTitle, _sectionFont, _defaultBrush, _currentPos);
				_currentPos.Y += _sectionFont.Height + 2 * _defaultVerticalSpacing;

				// Calculate toc entries after this page
				int index = _document.Pages.IndexOf(_currentPage);
				// Positions are worked out for every entry before anything is drawn. Laying out
				// the entries can append pages to the contents section, which shifts later page
				// indexes, so each page number is read only after all pages exist.
				Collection<Tuple<string, PdfFont, PdfPage, RectangleF, PdfDestination>> calculations =
					new Collection<Tuple<string, PdfFont, PdfPage, RectangleF, PdfDestination>>();
				foreach (var entry in _tableOfContentsEntries)
				{
					// Only entries that land after the table of contents page are listed. The
					// front page bookmark and the contents page itself never appear as entries.
					if (_document.Pages.IndexOf(entry.Item3.Page as PdfPage) > index)
					{
						calculations.Add(CalculateTocEntry(entry.Item1, entry.Item2, entry.Item3));
					}
				}

				// Draw all text including the enumerator after the correct page has been determined
				foreach (var calculation in calculations)
				{
					DrawTocEntry(calculation.Item1, calculation.Item2, calculation.Item3, calculation.Item4, calculation.Item5);
				}
			}
		}

		private Tuple<string, PdfFont, PdfPage, RectangleF, PdfDestination> CalculateTocEntry(string title, int level, PdfDestination destination)
		{
			PdfFont font = level == 1 ? _tableOfContentFontBold : _defaultFont;

			_currentPos.X = _tableOfContentsMargin + 25 * (level - 1);
			float width = _clientSize.Width - _currentPos.X - _tableOfContentsMargin - 25;

			var size = font.MeasureString(title, width);

			// Start a new page if there is not enough space available
			if (_currentPos.Y + size.Height > _clientSize.Height)
			{
				// The overflow page is added to the contents page's own section. That places it
				// right after the existing contents page, before the report pages, and pushes
				// every later page number up by one.
				_currentPage = _currentPage.Section.Pages.Add();
				_currentPos.Y = 0;
			}

			var titleBounds = new RectangleF(_currentPos, size);

			_currentPos.Y += size.Height;

			return new Tuple<string, PdfFont, PdfPage, RectangleF, PdfDestination>(title, font, _currentPage, titleBounds, destination);
		}

		private void DrawTocEntry(string title, PdfFont font, PdfPage page, RectangleF titleBounds, PdfDestination destination)
		{
			// Draw the page number
			string pageNumberText = " ";
			var destinationPage = destination.Page as PdfPage;
			if (destination != null)
			{
				int pageNumber = _document.Pages.IndexOf(destinationPage) + 1;
				pageNumberText = " " + pageNumber.ToString(NumberFormatInfo.InvariantInfo);
			}

			// The page number's Y is aligned to the last line of the title, so a wrapped title
			// gets its number beside its final line rather than its first.
			var pageNumberPos = new PointF(_clientSize.Width - _tableOfContentsMargin, titleBounds.Y + titleBounds.Height - font.Height);
			float dotSpace = pageNumberPos.X - titleBounds.X - titleBounds.Width - 2;
			// A wrapped title ends on a shorter last line, so the leader may start slightly
			// further left. The extra 4 points are added only when the title spans more than one
			// line.
			if (titleBounds.Height > font.Height)
			{
				dotSpace += 4;
			}

			// Prepends dots to the page number until one more dot would cross the gap left after
			// the title. The dotted leader then grows leftward from the right-aligned number
			// toward the end of the title.
			while (font.MeasureString("." + pageNumberText).Width <= dotSpace)
			{
				pageNumberText = "." + pageNumberText;
			}

			// Fill the rest of the page width with dots to get an ending dotted line
			float dotWidth = Math.Max(titleBounds.Width, font.MeasureString(".").Width);
			// Appends dots for as long as the measured size of the title plus one dot, wrapped at
			// the title's own width, stays equal to the title's size. The loop stops when the next
			// dot would add a wrapped line or widen the block. This fills the last line of the
			// title with dots.
			while (font.MeasureString(title + ".", dotWidth) == titleBounds.Size)
			{
				title += ".";
			}

			var format = new PdfLayoutFormat { Break = PdfLayoutBreakType.FitElement, Layout = PdfLayoutType.Paginate };

			// Draw the title
			_sectionStringFormat.TextDirection = IsRightToLeft(title) ? PdfTextDirection.RightToLeft : PdfTextDirection.None;
			var layout = new PdfTextElement(title, font, null, _defaultBrush, _sectionStringFormat);
			layout.Draw(page, titleBounds, format);

			// Draw the page number
			var pageNumberFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Top);
			var text = new PdfTextElement(pageNumberText, font, new PdfPen(_defaultBrush, 0), _defaultBrush, pageNumberFormat);
			text.Draw(page, pageNumberPos);

			// Add an action annotation on the title and page number
			var actionAnnotationArea = new RectangleF(titleBounds.X, titleBounds.Y, pageNumberPos.X - titleBounds.X, titleBounds.Height);
			var action = new PdfGoToAction(destination);
			var actionAnnotation = new PdfActionAnnotation(actionAnnotationArea, action);
			actionAnnotation.Border = new PdfAnnotationBorder(0);
			actionAnnotation.HighlightMode = PdfHighlightMode.Invert;

			// Draw the annotation
			page.Annotations.Add(actionAnnotation);
		}

		private static PointF Rotate(PointF point, float angle)
		{
			var theta = angle * Math.PI / 180;
			// The names are swapped: "cos" holds the sine and "sin" holds the cosine. The returned
			// point is therefore the standard rotation of (X, Y) by (90 - angle) degrees, and
			// RotateLowerLeftRectPoint relies on this exact result, so renaming or swapping these
			// lines changes where rotated headers land.
			var cos = Math.Sin(theta);
			var sin = Math.Cos(theta);

			return new PointF((float)(point.X * sin - point.Y * cos), (float)(point.X * cos + point.Y * sin));
		}

		private static PointF RotateLowerLeftRectPoint(RectangleF bounds, SizeF textSize, float angle)
		{
			var theta = angle * Math.PI / 180;
			var s = Math.Sin(theta);
			var c = Math.Cos(theta);

			// The cell's lower-left corner is rotated by -angle into the rotated coordinate space
			// used by DrawString after RotateTransform(angle). The branches below then shift the
			// start point so the rotated text box stays inside the cell, with separate cases for
			// positive and negative sine.
			var p = Rotate(new PointF(bounds.X, bounds.Y + bounds.Height), -angle);

			if (c >= 0)
			{
				if (s > 0)
				{
					var yHeight = (float)(textSize.Height * s);
					var xWidth = (float)(textSize.Width * s + textSize.Height * c);

					var pt = Rotate(new PointF(yHeight, -xWidth), -angle);
					p = new PointF(p.X + pt.X, p.Y + pt.Y);
				}
				else if (s < 0)
				{
					var xHeight = (float)(textSize.Height * c);

					var pt = Rotate(new PointF(0, -xHeight), -angle);
					p = new PointF(p.X + pt.X, p.Y + pt.Y);
				}
			}
			return p;
		}

		private static SizeF RotatedRectSize(SizeF size, float angle)
		{
			// Bounding box of a rotated rectangle. For example, 40 x 10 at 90 degrees gives about
			// 10 x 40, and at 45 degrees about 35.4 x 35.4. Taking the absolute value of the angle
			// makes both rotation directions give the same size.
			var theta = Math.Abs(angle) * Math.PI / 180;
			var s = Math.Sin(theta);
			var c = Math.Cos(theta);

			float width = (float)(size.Width * c + size.Height * s);
			float height = (float)(size.Width * s + size.Height * c);
			return new SizeF(width, height);
		}

		private void DrawRotatedText(PdfGraphics graphics, RectangleF bounds, string text, PdfCellStyle style, float angle)
		{
			if (!_suppressTableStyle)
			{
				if (ShowTableHeaderBackground)
				{
					graphics.DrawRectangle(style.BackgroundBrush, bounds);
				}

				if (ShowTableGrid)
				{
					graphics.DrawRectangle(style.BorderPen, bounds);
				}
			}

			// Decrease width of RectangleF by the padding, draw the string and skip the original text
			var textArea = new RectangleF(
				bounds.X + _tableCellPadding,
				bounds.Y + _tableCellPadding,
				bounds.Width - 2 * _tableCellPadding,
				bounds.Height - 2 * _tableCellPadding);

			// Draw rotated text with the lower left text point inside the rectangle
			var textSize = style.Font.MeasureString(text);
			var startPoint = RotateLowerLeftRectPoint(textArea, textSize, angle);
			// The rotation applies to the whole graphics state, so it is undone right after
			// drawing. Otherwise every later cell on the page would be drawn rotated.
			graphics.RotateTransform(angle);
			graphics.DrawString(text, style.Font, style.TextBrush, startPoint);
			graphics.RotateTransform(-angle);
		}

		private void TextDirection_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
		{
			// _tableStringFormat is shared by all cell styles, so the direction is set before each
			// cell, based on that cell's text.
			if (IsRightToLeft(args.Value))
			{
				_tableStringFormat.TextDirection = PdfTextDirection.RightToLeft;
			}
			else
			{
				_tableStringFormat.TextDirection = PdfTextDirection.LeftToRight;
			}
		}

		/// <summary>
		/// A string counts as right to left when an Arabic or Hebrew character appears within its
		/// first six characters.
		/// </summary>
		private static Regex regexRtl = new Regex(@"^.{0,5}(?:\p{IsArabic}|\p{IsHebrew})");
		private static bool IsRightToLeft(string strToTest)
		{
			if (String.IsNullOrEmpty(strToTest))
				return false;

			return regexRtl.IsMatch(strToTest);
		}

		private void RotateTableHeaders_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
		{
			// The header row has RowIndex -1. Header cells after the first are drawn rotated in
			// place of the normal caption. Column 0 is skipped here and handled in EndCellLayout,
			// so that its tall newline caption still sizes the row before the rotated text is
			// drawn over it.
			if (args.RowIndex == -1 && args.CellIndex > 0 && _rotatedColumnHeaders != null && _rotatedColumnHeaders.Length > args.CellIndex)
			{
				var table = sender as PdfLightTable;
				DrawRotatedText(args.Graphics, args.Bounds, _rotatedColumnHeaders[args.CellIndex], table.Style.HeaderStyle, _headerTextAngle);
				args.Skip = true;
			}
		}

		private void RotateTableHeaders_EndCellLayout(object sender, EndCellLayoutEventArgs args)
		{
			if (args.RowIndex == -1 && args.CellIndex == 0 && _rotatedColumnHeaders != null && _rotatedColumnHeaders.Length > 0)
			{
				var table = sender as PdfLightTable;
				DrawRotatedText(args.Graphics, args.Bounds, _rotatedColumnHeaders[0], table.Style.HeaderStyle, _headerTextAngle);
			}
		}

		private void ReplaceUnicodeCheckmarks_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
		{
			var table = sender as PdfLightTable;
			if (args.Value == UnicodeCheckmark)
			{
				// Replace the unicode checkmark with a symbol font checkmark.
				var style = args.RowIndex % 2 == 1 && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				// This character code selects the checkmark glyph of the ZapfDingbats symbol font.
				// The cell's own text is skipped.
				DrawCellText("3", args.Graphics, args.Bounds, _symbolFont, style, ShowTableAlternateRowBackground, ShowTableGrid);

				args.Skip = true;
			}

			if (args.Value == UnicodeCheckmarkBold)
			{
				// Replace the unicode checkmark with a symbol font checkmark.
				var style = args.RowIndex % 2 == 1 && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				DrawCellText("4", args.Graphics, args.Bounds, _symbolFont, style, ShowTableAlternateRowBackground, ShowTableGrid);

				args.Skip = true;
			}

			if (args.Value == UnicodeBallot)
			{
				// Replace the unicode ballot with a symbol font ballot.
				var style = args.RowIndex % 2 == 1 && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				// A ballot box that is not followed by an "else if" also goes through the checks
				// above, so one value can only match one of these branches.
				DrawCellText("r", args.Graphics, args.Bounds, _symbolFont, style, ShowTableAlternateRowBackground, ShowTableGrid);

				args.Skip = true;
			}
			else if (args.Value == UnicodeBallotCheck)
			{
				// Replace the unicode ballot check with a symbol font ballot check.
				var style = args.RowIndex % 2 == 1 && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				DrawCellText("r", args.Graphics, args.Bounds, _symbolFont, style, ShowTableAlternateRowBackground, ShowTableGrid);

				var checkmarkArea = args.Bounds;
				checkmarkArea.X += 1.5f;
				// The checkmark is drawn a little up and to the right over the empty box, with no
				// background or grid, so both glyphs appear as one checked box.
				checkmarkArea.Y -= 2.0f;
				DrawCellText("3", args.Graphics, checkmarkArea, _symbolFont, style, false, false);

				args.Skip = true;
			}
		}

		private void KeyValueTable_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
		{
			// Grey keys
			if (args.RowIndex >= 0 && args.CellIndex == 0)
			{
				var table = sender as PdfLightTable;

				// Draw the key with the key font and the table settings around it
				var style = args.RowIndex % 2 == 1 && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				DrawCellText(args.Value, args.Graphics, args.Bounds, _tableKeyFont, style, ShowTableAlternateRowBackground, ShowTableGrid);

				args.Skip = true;
			}
		}

		private void KeyValueSectionsTable_BeginCellLayout(object sender, BeginCellLayoutEventArgs args)
		{
			// Header and grey keys
			if (args.RowIndex >= 0 && args.CellIndex < 2)
			{
				var table = sender as PdfLightTable;

				if (args.CellIndex == 0 && !string.IsNullOrEmpty(args.Value))
				{
					if (args.RowIndex == 0)
					{
						// The section counter restarts at the first row. It goes up for every
						// later row whose first cell is filled, so sections alternate backgrounds
						// as a group.
						_tableSectionCount = 0;
					}
					else
					{
						_tableSectionCount = TableSectionCount + 1;
					}
				}
				// Pick background based on row (for keys) or section (for values)
				var alternateStyle = args.CellIndex == 0 ? TableSectionCount % 2 == 1 : args.RowIndex % 2 == 1;
				var style = alternateStyle && table.Style.AlternateStyle != null ? table.Style.AlternateStyle : table.Style.DefaultStyle;
				var font = args.CellIndex == 0 ? _tableSectionFont : _tableKeyFont;
				// The key column gets no full grid. Only a top line is drawn where a new section
				// starts, so rows within a section look merged.
				bool drawGridLines = args.CellIndex != 0 && ShowTableGrid;
				DrawCellText(args.Value, args.Graphics, args.Bounds, font, style, ShowTableAlternateRowBackground, drawGridLines);

				if (ShowTableGrid && args.CellIndex == 0 && !string.IsNullOrEmpty(args.Value))
				{
					var r = args.Bounds;
					args.Graphics.DrawLine(table.Style.DefaultStyle.BorderPen, r.X, r.Y, r.X + r.Width, r.Y);
				}

				args.Skip = true;
			}
		}

		private void KeyValueImageTable_EndCellLayout(object sender, EndCellLayoutEventArgs args)
		{
			var table = sender as PdfLightTable;

			// Add image on the top right side of the table. The image will be drawn within a box inside the
			// cell preserving aspect ratio. No text will be displayed in the cell.
			if (args.CellIndex == table.Columns.Count - 1)
			{
				// Clear the line between the image and the key-value listing
				if (ShowTableAlternateRowBackground || ShowTableGrid)
				{
					var b = args.Bounds;
					// White fill clears the striping and the inner grid. A vertical border line is
					// then drawn again on the left edge.
					args.Graphics.DrawRectangle(PdfPens.White, PdfBrushes.White, b);
					args.Graphics.DrawLine(table.Style.DefaultStyle.BorderPen, b.X, b.Y, b.X, b.Y + b.Height);
				}

				if (args.RowIndex == 0)
				{
					// Adjust the first line to be at the same height as the first line in the table
					_tableImageTop = args.Bounds.Y + _tableCellPadding;
				}
				else if (args.RowIndex == table.Rows.Count - 1)
				{
					if (_tableImage != null)
					{
						// Draw the user-provided image partially on the bottom line, adjusted to align with the table
						var maxHeight = args.Bounds.Y + args.Bounds.Height - _tableCellPadding - _tableImageTop;
						var maxWidth = maxHeight * _tableImage.Width / _tableImage.Height;
						var maxCellWidth = args.Bounds.Width - 2 * _tableCellPadding;
						if (maxWidth > maxCellWidth)
						{
							maxWidth = maxCellWidth;
							maxHeight = _tableImage.Height * maxWidth / _tableImage.Width;
						}
						var imageLeft = args.Bounds.X + (args.Bounds.Width - maxWidth) / 2;

						args.Graphics.DrawImage(new PdfBitmap(_tableImage), imageLeft, _tableImageTop, maxWidth, maxHeight);
					}
					else
					{
						// Draw missing camera image placeholder
						var maxHeight = args.Bounds.Y + args.Bounds.Height - _tableCellPadding - _tableImageTop;
						// The placeholder uses a 4:3 box. For example, a 60-point height gives an
						// 80-point width, and if the cell is only 40 wide, the box becomes 40 x
						// 30.
						var maxWidth = maxHeight * 4 / 3;
						var maxCellWidth = args.Bounds.Width - 2 * _tableCellPadding;
						if (maxWidth > maxCellWidth)
						{
							maxWidth = maxCellWidth;
							maxHeight = maxWidth * 3 / 4;
						}
						var imageLeft = args.Bounds.X + (args.Bounds.Width - maxWidth) / 2;

						args.Graphics.DrawRectangle(PdfPens.Black, imageLeft, _tableImageTop, maxWidth, maxHeight);
						args.Graphics.DrawLine(PdfPens.Black, imageLeft, _tableImageTop, imageLeft + maxWidth, _tableImageTop + maxHeight);
						args.Graphics.DrawLine(PdfPens.Black, imageLeft, _tableImageTop + maxHeight, imageLeft + maxWidth, _tableImageTop);
					}
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Releases the resources used by this instance of the <see cref="ConfigurationReport"/> class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The constructor makes all fonts of the same kind, so checking one font is enough
				// to tell whether the whole set is TrueType.
				if (_defaultFont is PdfTrueTypeFont)
				{
					// Just dispose of all true type fonts to avoid bloated PDF files
					((PdfTrueTypeFont)_defaultFont).Dispose();
					((PdfTrueTypeFont)_tableOfContentFontBold).Dispose();
					((PdfTrueTypeFont)_sectionFont).Dispose();
					((PdfTrueTypeFont)_subSectionFont).Dispose();
					((PdfTrueTypeFont)_footerFont).Dispose();
					((PdfTrueTypeFont)_heading1Font).Dispose();
					((PdfTrueTypeFont)_heading2Font).Dispose();
					((PdfTrueTypeFont)_tableDefaultFont).Dispose();
					((PdfTrueTypeFont)_tableHeaderFont).Dispose();
					((PdfTrueTypeFont)_tableSectionFont).Dispose();
					((PdfTrueTypeFont)_tableKeyFont).Dispose();
				}

				_document.Dispose();
			}
		}

		#endregion IDisposable Members
	}
}
