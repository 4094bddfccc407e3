using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Central.Shared.Util
{
	/// <summary>
	/// Summary description for MatrixMonitor.
	/// </summary>
	public class MatrixManager
	{
		private string matrixAddress; 
		private int matrixPortInt;
		private string matrixPassword;
		private string[] parms = new string[0];
		/// <summary>
		/// List view source as IP address:port text strings
		/// </summary>
		public ArrayList activeAddress;
		/// <summary>
		/// List view source as camera names
		/// </summary>
		public ArrayList activeNames;
		public bool connected = false;
		/// <summary>
		/// Built on new Matrix protocol ?
		/// </summary>
		public bool SmartMatrix
		{
			get {return smartMatrix;}
		}
		//Matrix protocol mode, false = normal, true = error in CONNECT command
		//At first attempt to connect using new protocol version with GUID's
		//Ready to be extended to any "unexpected" response stops the threads.
		private bool smartMatrix = false; 

		/// <summary>
		/// The constructor already contacts the matrix; connected is true only if a GETSTATUS reply
		/// came back with the expected frame.
		/// </summary>
		public MatrixManager(string matrixAddress, string matrixPort, string matrixPassword)
		{
			// The password is wrapped in double quotes once here, because every command embeds it
			// as a quoted field.
			this.matrixPassword = "\""+matrixPassword+"\"";
			this.matrixAddress = matrixAddress;
			this.matrixPortInt = 12345;
			// An unparsable port falls back silently to 12345.
			try {	matrixPortInt = Int32.Parse(matrixPort);} catch(Exception){}
			string ret = getStatus();	//status = success -> then we are done.
			if(ret!=null)
				connected = true;
		}
		/// <summary>
		/// Match the contents of the Matrix view 
		/// </summary>
		/// <returns></returns>
		public string getStatus()
		{
			// Both lists are recreated on every call, so a failed status leaves them empty instead
			// of stale.
			activeAddress = new ArrayList();
			activeNames = new ArrayList();

			string sm = "GET /NetMatrixMonitorBegin+0+"+this.matrixPassword+"+GETSTATUS+NetMatrixMonitorEnd";
			string ret = getMatrixResponse(sm);
			if(ret==null) 
				return null;
			// This call also refills parms with the '+' separated fields after the command id,
			// which the parsing below reads.
			if(matrixResponseExtractCommandId(ret)!="GETSTATUS")
				return null;
			//parms = 4, 7, 10, 13 etc entries
			//24 0 "127.0.0.1:%1%" 2 0 AxisVideoSource TransportsPro Version30
			if(parms.Length<3)
				return ret;
			// A last field of "Version30" switches to the GUID-based protocol for all later
			// connect calls.
			if(parms[parms.Length-1]=="Version30")
				smartMatrix = true;
			// Old protocol entries span six fields per source, with the name five fields after the
			// address; smart entries are one field each. With index 1 and step 6, two sources read
			// addresses at 2 and 8 and names at 6 and 12.
			int parmsInc = smartMatrix ? 1:6;
			int v = 0;
			try {	
				// The first field is the source count; if it does not parse, the count stays 0 and
				// no sources are read.
				v = Int32.Parse(parms[0]);
			} catch(Exception){}
			int index = smartMatrix ? 0:1;
			try {			
				while(v>0)
				{
					//source entries are index.Address and index.Name
					activeAddress.Add(parms[index+1].Replace('"',' ').Trim());
					if(!smartMatrix)
						activeNames.Add(parms[index+5].Replace('"',' ').Trim());
					index +=parmsInc;
					v--;
				}
			} catch(Exception){}// most likely as last argument is buffersize ticks when Transport pro driver
			return ret;
		}
		/// <summary>
		/// Connect client 
		/// </summary>
		/// <param name="DevType"></param>
		/// <param name="DevAddress"></param>
		/// <param name="DevPassword"></param>
		/// <param name="DevCamNo"></param>
		/// <param name="DevMaxFrameRate"></param>
		/// <param name="DevResolution"></param>
		/// <param name="DevTextName"></param>
		/// <returns></returns>
		public bool connect(Guid guid,string DevType, string DevAddress, string DevPassword, 
			string DevCamNo, string DevMaxFrameRate, 
			string DevResolution, string DevTextName)
		{
			//DevType enum type
			//AxisDriver,
			//TransportProDriver,
			//CognitecDriver,
			//PelcoDriver,
			//GenericDriver,
			//SupportCasinoPlus,
			//KalatelDriver 

			//DevAddress
			//IP address or hostname
			string comstr;
			// The old protocol sends the device fields in quotes, while the smart protocol
			// identifies the device by GUID alone.
			if(!smartMatrix) {
				DevAddress = "\""+DevAddress+"\"";
				DevPassword = "\""+DevPassword+"\"";
				DevTextName = "\""+DevTextName+"\"";
				comstr = "GET /NetMatrixMonitorBegin+0+"  
					+ matrixPassword+"+CONNECT+"+DevType+"+"+DevAddress+"+"
					+ DevPassword+"+"+DevCamNo+"+"+DevMaxFrameRate+"+"
					+ DevResolution+"+"+DevTextName+"+NetMatrixMonitorEnd+";
			} else {
				comstr = "GET /NetMatrixMonitorBegin+0+"  
					+ matrixPassword+"+CONNECTGUID+"+guid.ToString()+"+"
					+ DevMaxFrameRate+"+"
					+ DevResolution+"+"+DevTextName+"+NetMatrixMonitorEnd+";
			}

			string ret = getMatrixResponse(comstr);
			// A null or malformed reply gives a null command id, so the method returns false.
			if(matrixResponseExtractCommandId(ret)=="CONNECT" || matrixResponseExtractCommandId(ret)=="CONNECTGUID")
				return true;
			else
				return false;
		}
		/// <summary>
		/// Close connection, Matrix view retains status.
		/// </summary>
		/// <returns></returns>
		public bool disconnect()
		{
			string comstr = 
				"GET /NetMatrixMonitorBegin+0+"+ matrixPassword+"+DISCONNECT++NetMatrixMonitorEnd";
			string ret = getMatrixResponse(comstr);
			if(matrixResponseExtractCommandId(ret)=="DISCONNECT")
				return true;
			else
				return false;
		}
		/// <summary>
		/// Help function: Send command to Matrix view and read response. 
		/// </summary>
		/// <param name="command"></param>
		/// <returns></returns>
		private string getMatrixResponse(string command)
		{
			string mimeString="";
			try	{
				Socket s = new Socket(AddressFamily.InterNetwork, 
					SocketType.Stream, 
					ProtocolType.Tcp);
				// Find the matrix
				System.Net.IPHostEntry hostEntry=IPaddressResolve.instance.hostEntry(matrixAddress);
				// Only the first resolved address is tried.
				IPEndPoint ep=new IPEndPoint(hostEntry.AddressList[0],matrixPortInt);
				//Connect to the matrix
				s.Connect(ep);
				// The command line is terminated with CRLF before it is sent.
				command += "\r\n";

				if(s.Connected){
					// Get the data
					Byte[] mimeArray=new Byte[1000];
					// Each char is cast to one byte, so only single-byte characters are sent
					// intact. A command longer than 1000 bytes overflows the buffer, and the
					// caller gets null.
					for(int i=0;i<command.Length;i++)
						mimeArray[i] = (byte)command[i];
					s.Send(mimeArray,command.Length,SocketFlags.None);

					// The reply is read until the end marker arrives or the matrix closes the
					// connection.
					int bytesRec;
					while((bytesRec = s.Receive(mimeArray,1000,SocketFlags.None)) > 0)
					{
						for(int i=0;i<bytesRec;i++)
							mimeString = mimeString + (char)mimeArray[i];
						if(mimeString.IndexOf("NetMatrixMonitorEnd")!=-1)
							break;
					}

					s.Close();
					return mimeString; 
				}
			}catch (Exception){}
			// Any socket, resolve or index error gives null; callers treat that as no response.
			return null;
		}
		/// <summary>
		/// Help function: decode Matrix view response 
		/// </summary>
		/// <param name="response"></param>
		/// <returns></returns>
		private string matrixResponseExtractCommandId(string response)
		{
			// 22 is one more than the length of "NetMatrixMonitorBegin", so there is room for at
			// least a separator after the begin marker.
			if(response==null || response.Length < 22)
				return null;
			if(response.Substring(0,"NetMatrixMonitorBegin".Length)!="NetMatrixMonitorBegin" || response.IndexOf("NetMatrixMonitorEnd")==-1)
				return null;
			//NetMatrixMonitorBegin+0+"CONNECT"+0+"NetMatrixMonitorEnd"
			//NetMatrixMonitorBegin    0          CONNECT   0  " NetMatrixMonitorEnd"
			int f0 = response.IndexOf("+");
			if(f0==-1)
				return null;
			int f1 = response.IndexOf("+", f0+1);
			if(f1==-1)
				return null;
			// This is a side effect: everything after the second '+' is stored in parms for the
			// caller to parse.
			parms = response.Substring(f1+1).Split(new char[] {'+'});
			// The command id is the text between the first and second '+'.
			return response.Substring(f0+1, f1-f0-1);
		}
	}
}
