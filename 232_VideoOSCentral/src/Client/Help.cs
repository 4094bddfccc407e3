using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;

namespace VideoOS.Central.Client
{
	/// <summary>
	/// Display HTML Help for Central Control
	/// </summary>
	public class Help
	{
		// API Codes
		// These are the codes that the windows Microsoft apps
		// use so we are simulating the API.
		//
		public static int HH_DISPLAY_TOPIC = 0x0000;   /* WinHelp equivalent */
		public static int HH_DISPLAY_TOC = 0x0001;
		public static int HH_DISPLAY_INDEX= 0x0002;
		public static int HH_DISPLAY_SEARCH= 0x0003;
		public static int HH_HELP_CONTEXT = 15;        /* display mapped numeric value in dwData */


		#region API
		/// <summary>
		/// Emulate the WinHelp() F1 window API.
		/// This is the work-horse for displaying HTML Help.
		/// </summary>
		/// <param name="hParent">the HTML Help viewer's parent window handle</param>
		/// <param name="a_pszHelpFile">the fully qualified
		/// path and filename of the help file to display</param>
		/// <param name="uCommand">one of the HH_DISPLAY_TOPIC,
		/// HH_DISPLAY_TOC, HH_DISPLAY_INDEX or
		/// HH_DISPLAY_SEARCH command constants to indicate
		/// what to display in the HTML Help Viewer</param>
		/// <param name="dwData">zero, DWORD, or a reference
		/// to a string or a structure, depending on the
		/// value of the uCommand parameter.</param>
		/// <returns>an emulated value returned to support the API.
		/// The return value is data dependent and is exposed
		/// via the public functions in this class.</returns>
        public static bool HelpF1(int hParent, string a_pszHelpFile,
			int uCommand, int dwData )
		{
            // The default help path is the file name next to the calling assembly.
            string helpFileName = System.Reflection.Assembly.GetCallingAssembly().Location;
            helpFileName = helpFileName.Substring(0, helpFileName.LastIndexOf('\\')) + "\\" + a_pszHelpFile;
			
			string strWnd = "";
			// A ">" in the name splits off a window name, and the part before it replaces the
			// assembly-relative path.
			int idWnd = a_pszHelpFile.IndexOf(">");
			if (idWnd != -1)
			{
				helpFileName = a_pszHelpFile.Substring(0, idWnd);
				strWnd = a_pszHelpFile.Substring(idWnd+1);
			}

			// Anything not ending in ".htm" counts as server help, including an empty name.
			if (isServerBased(a_pszHelpFile))
			{
				return ShowWebHelpServer_CSH(helpFileName, strWnd, uCommand, dwData);
			}
			else
			{
				return ShowWebHelp_CSH(helpFileName, strWnd, uCommand, dwData);
			}
		}


		#endregion

		#region ShowWebHelp
		private static bool ShowWebHelpServer_CSH( string strHelpPath,
			string strWnd, int uCommand, int nMapId)
		{
			string strURL = "";

			if (strHelpPath != null)
			{
				// Any command other than context help opens context 0.
				if (uCommand == HH_HELP_CONTEXT)
				{
					// Appends ctxid with "?" or "&" depending on whether a query string exists;
					// e.g. "h?a=1" with id 7 gives "h?a=1&ctxid=7".
					if (strHelpPath.IndexOf("?") == -1)
					{
						strURL = strHelpPath + "?ctxid=" + nMapId;
					}
					else
					{
						strURL = strHelpPath + "&ctxid=" + nMapId;
					}
				}
				else
				{
					if (strHelpPath.IndexOf("?") == -1)
					{
						strURL = strHelpPath + "?ctxid=0";
					}
					else
					{
						strURL = strHelpPath + "&ctxid=0";
					}
				}
				if (strWnd != null)
				{
					if (strWnd.Length > 0)
						strURL = strURL + ">" + strWnd;
				}
				return ShowHelpURL( strURL);
			}
			return false;
		}
		private static bool ShowWebHelp_CSH( string strHelpPath,
			string strWnd, int uCommand, int nMapId)
		{
			string strURL = "";

			if (strHelpPath != null)
			{
				if (uCommand == HH_DISPLAY_TOPIC)
				{
					strURL = strHelpPath + "#<id=0";
				}

				// Context, index, search and TOC are exclusive; DISPLAY_TOPIC only sets the URL
				// when none of them match.
				if (uCommand == HH_HELP_CONTEXT)
				{
					strURL = strHelpPath + "#<id=" + nMapId;
				}
				else if (uCommand == HH_DISPLAY_INDEX)
				{
					strURL = strHelpPath + "#<cmd=idx";
				}
				else if (uCommand == HH_DISPLAY_SEARCH)
				{
					strURL = strHelpPath + "#<cmd=fts";
				}
				else if (uCommand == HH_DISPLAY_TOC)
				{
					strURL = strHelpPath + "#<cmd=toc";
				}
				// Unknown commands leave the URL empty and return false without launching
				// anything.
				if (strURL.Length > 0)
				{
					if (strWnd != null)
					{
						if (strWnd.Length > 0)
							strURL = strURL + ">>wnd=" + strWnd;
					}
					strURL = strURL + ">>java=true";
					return ShowHelpURL(strURL);
				}
			}
			return false;
		}

		private static bool ShowHelpURL(string strUrl)
		{
			string strIEPath = null;
			string strProgFilesX86;
			
			if (isWindows())
		    {
		    	// The path is built under the regular Program Files folder, whatever the process
		    	// bitness.
		    	strProgFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
		    	if (strProgFilesX86 != null)
		        {	
		        	strIEPath = strProgFilesX86 + @"\Internet Explorer\IEXPLORE.EXE";
			    }
			}
			
			if (strIEPath != null)
			{
				try
				{
					ProcessStartInfo psInfo = new ProcessStartInfo(strIEPath, strUrl);
					Process.Start(psInfo);
					return true;
				}
				catch (IOException)
				{
					return false;
				}
				catch (System.ComponentModel.Win32Exception)
				{
					return false;
				}
			}

			return false;
		}
		#endregion

		#region Other
		private static bool isWindows() 
		{
			return true; // only support windows platform for this application
		}

		private static bool isServerBased(string strHelpFile)
		{
			if (strHelpFile.Length > 0)
			{
				int idDot = strHelpFile.LastIndexOf('.');
				// Needs four characters from the last dot, so "a.htm" or "a.html" are local while
				// "a.ht" is server help.
				if (idDot != -1 && strHelpFile.Length >= idDot + 4)
				{
					string strExt =
						(strHelpFile.Substring(idDot, 4));

					if (strExt.ToLower() == ".htm")
						return false;
				}
			}
			return true;
		}

		private string TruncURLtoQuestionMark( string str)
		{
			string strRet = str;
			int idQuestionMark = (str.IndexOf('?'));
			if (idQuestionMark != -1)
			{
				strRet = str.Substring(0, idQuestionMark);
			}

			return strRet;

		}
		private static string GetNormalizedLocal(string str) 
		{
			string norm = str;
			for (int i = 0; i < norm.Length; i++) 
			{
				char c = norm[i];
				// Each non-ASCII character becomes '%' plus its hex code without padding, e.g. 'é'
				// (0xE9) becomes "%e9".
				if (c > 127) 
				{
					norm = norm.Substring(0, i)
						+ '%'
						+ Convert.ToString(c, 16)
						+ norm.Substring(i + 1);

				}
			}
			return norm;
		}
		/**
		 * Utility method to convert back an html escaped string
		 *
		 * PARAM: value - the html to be un-escaped
		 *
		 * RETURN: the unescaped result
		 */
		private static string tuHtmlToText( string value ) 
		{
			if ( value == null ) 
			{
				return null;
			}
			int index = value.IndexOf( '&' );

			if ( index < 0 ) 
			{
				return value;
			}
			string result = "";
			int lastIndex = -1;
			String target;
          
			// Stops when an '&' is in the last two characters, leaving them out of the result.
			while ( index > -1 && index < value.Length-2) 
			{
				result +=  (value.Substring(0, index));
				target = value.Substring(index);
				lastIndex = target.IndexOf( ';' );

				if ( lastIndex < 0 ) 
				{
					result += target;
					break;
				}
				else if(lastIndex < target.Length-1)
					value = target.Substring(lastIndex+1);
				else
					value = "";
				// The substring keeps the trailing ';', so the uppercased text can never equal the
				// lowercase names below and each entity passes through as the name with ';'.
				target = target.Substring(1,lastIndex);
              
				switch (target.ToUpper()[0]) 
				{
					case 'A':
						if (target.ToUpper() == "amp") 
						{
							target = "&";
						}
						break;
					case 'C':
						if (target.ToUpper() == "copy") 
						{
							target = "(c)";
						}
						break;
					case 'G':
						if (target.ToUpper() == "gt") 
						{
							target = ">";
						}
						break;
					case 'L':
						if (target.ToUpper() == "lt") 
						{
							target = "<";
						}
						break;
					case 'N':
						if (target.ToUpper() == "nbsp") 
						{
							target = " ";
						}
						break;
					case 'Q':
						if (target.ToUpper() == "quot") 
						{
							target = "\"";
						}
						break;
					case 'R':
						if (target.ToUpper() == "reg") 
						{
							target = "(R)";
						}
						break;
					default:
						break;
				}

              
				result += target;
				index = value.IndexOf('&');
			
				if (index<0)
					result += value;
			}
			return result;
		}
		#endregion
		
	}
}
