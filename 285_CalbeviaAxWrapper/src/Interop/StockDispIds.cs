/*
 * Lists the standard OLE DISPIDs as negative constants: stock properties and methods, stock
 * events, ambient properties and extender members. After them come the member ids of font and
 * picture objects, so code can match or raise stock members by number.
 */
namespace Calbevia.AxWrapper.Interop
{
	/// <summary>
	/// https://docs.microsoft.com/en-us/dotnet/api/system.windows.forms.axhost.stockdispid?view=netframework-4.7
	/// </summary>
	public static class StockDispIds
	{
		/// <summary>
		/// The negative ids fall in bands: -500 to -555 for stock properties and methods, -600 to
		/// -613 for events, -701 to -733 for ambient properties and -800 to -803 for Name, Delete,
		/// Object and Parent. Some numbers, such as -506, -530 and -549, have no constant, so a
		/// lookup of those values finds nothing here. The FONT_ and PICT_ ids are small and
		/// overlap; for example FONT_NAME and PICT_HANDLE are both 0. Each set therefore means
		/// something only on a font or a picture object.
		/// </summary>
		public const int
			AUTOSIZE = (-500), BACKCOLOR = (-501), BACKSTYLE = (-502), BORDERCOLOR = (-503),
			BORDERSTYLE = (-504), BORDERWIDTH = (-505), DRAWMODE = (-507), DRAWSTYLE = (-508),
			DRAWWIDTH = (-509), FILLCOLOR = (-510), FILLSTYLE = (-511), FONT = (-512),
			FORECOLOR = (-513), ENABLED = (-514), HWND = (-515), TABSTOP = (-516),
			TEXT = (-517), CAPTION = (-518), BORDERVISIBLE = (-519), APPEARANCE = (-520),
			MOUSEPOINTER = (-521), MOUSEICON = (-522), PICTURE = (-523), VALID = (-524),
			READYSTATE = (-525), LISTINDEX = (-526), SELECTED = (-527), LIST = (-528),
			COLUMN = (-529), LISTCOUNT = (-531), MULTISELECT = (-532), MAXLENGTH = (-533),
			PASSWORDCHAR = (-534), SCROLLBARS = (-535), WORDWRAP = (-536), MULTILINE = (-537),
			NUMBEROFROWS = (-538), NUMBEROFCOLUMNS = (-539), DISPLAYSTYLE = (-540),
			GROUPNAME = (-541), IMEMODE = (-542), ACCELERATOR = (-543),
			ENTERKEYBEHAVIOR = (-544), TABKEYBEHAVIOR = (-545), SELTEXT = (-546),
			SELSTART = (-547), SELLENGTH = (-548), REFRESH = (-550), DOCLICK = (-551),
			ABOUTBOX = (-552), ADDITEM = (-553), CLEAR = (-554), REMOVEITEM = (-555),
			CLICK = (-600), DBLCLICK = (-601), KEYDOWN = (-602), KEYPRESS = (-603),
			KEYUP = (-604), MOUSEDOWN = (-605), MOUSEMOVE = (-606), MOUSEUP = (-607),
			ERROREVENT = (-608), READYSTATECHANGE = (-609), CLICK_VALUE = (-610),
			RIGHTTOLEFT = (-611), TOPTOBOTTOM = (-612), THIS = (-613),
			AMBIENT_BACKCOLOR = (-701), AMBIENT_DISPLAYNAME = (-702),
			AMBIENT_FONT = (-703), AMBIENT_FORECOLOR = (-704), AMBIENT_LOCALEID = (-705),
			AMBIENT_MESSAGEREFLECT = (-706), AMBIENT_SCALEUNITS = (-707),
			AMBIENT_TEXTALIGN = (-708), AMBIENT_USERMODE = (-709), AMBIENT_UIDEAD = (-710),
			AMBIENT_SHOWGRABHANDLES = (-711), AMBIENT_SHOWHATCHING = (-712),
			AMBIENT_DISPLAYASDEFAULT = (-713), AMBIENT_SUPPORTSMNEMONICS = (-714),
			AMBIENT_AUTOCLIP = (-715), AMBIENT_APPEARANCE = (-716), AMBIENT_CODEPAGE = (-725),
			AMBIENT_PALETTE = (-726), AMBIENT_CHARSET = (-727),
			AMBIENT_TRANSFERPRIORITY = (-728), AMBIENT_RIGHTTOLEFT = (-732),
			AMBIENT_TOPTOBOTTOM = (-733), Name = (-800), Delete = (-801), Object = (-802),
			Parent = (-803),

			FONT_NAME = 0, FONT_SIZE = 2, FONT_BOLD = 3, FONT_ITALIC = 4, FONT_UNDER = 5,
			FONT_STRIKE = 6, FONT_WEIGHT = 7, FONT_CHARSET = 8, FONT_CHANGED = 9,

			PICT_HANDLE = 0, PICT_HPAL = 2, PICT_TYPE = 3, PICT_WIDTH = 4, PICT_HEIGHT = 5,
			PICT_RENDER = 6;
	}
}
