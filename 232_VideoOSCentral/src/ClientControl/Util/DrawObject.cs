/*
 * Holds the screen layout and display data for one object placed on a map: its position, icon
 * index, caption and status. The constructor converts the stored map position into picture-box
 * pixels. It then calls fillInfo, which looks up the name, state and icon in the map, plugin or
 * base info tables. The size and text properties measure the caption with the supplied Graphics
 * and work out where the icon and the centred caption sit.
 */
using System;
using System.Drawing;
using VideoOS.Central.ClientControl.Connection;
using VideoOS.Central.ClientControl.Panels;
using VideoOS.Central.ClientControl.Shared;
using VideoOS.Central.PlugIn;
using VideoOS.Central.Shared.Command;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.ClientControl.Util 
{
	internal class DrawObject
	{
		internal int X;
		internal int Y;
		internal string name = "";
		internal int iconIx;
		/// <summary>
		/// Two-character status code. A second character other than 'A' makes AlarmWidth non-zero.
		/// </summary>
		internal string state = "2A";
		private SharedGUIdata sharedGUIdata;
		private MapObjectPosition cp;
		private ServerData serverData;
        internal Graphics g;
		MapDisplayControl mdc;
		internal DrawObject(MapObjectPosition cp, SharedGUIdata sharedGUIdata, ServerData serverData, MapDisplayControl mdc, Graphics g)
		{
			this.sharedGUIdata = sharedGUIdata;
			this.serverData = serverData;
			this.cp = cp;
            this.g = g;
			this.mdc = mdc;
			// Map positions are in thousandths of the scaled picture size. Example: cp.x 500, newX
			// 800 and offsetX 10 give 500*800/1000+10 = 410. Multiplying before dividing keeps
			// integer precision.
			X = cp.x * mdc.newX/1000 + mdc.offsetX;
			Y = cp.y * mdc.newY/1000 + mdc.offsetY;
			if(X<0) X=0;
			// Positions past the picture edge are pulled back 20 pixels inside it, and negative
			// ones clamp to 0.
			if(X >mdc.pictureBox1.Width) X = mdc.pictureBox1.Width - 20;
			if(Y<0) Y=0;
			if(Y>mdc.pictureBox1.Height) Y = mdc.pictureBox1.Height - 20;

			// Must run before any text is measured, since it creates the StringFormat used for
			// measuring.
			fillInfo();
		}

		int _savedWidth;
		int _savedHeight;
		internal int Width
		{
			get 
			{ 
				return iconSize > TextWidth ? iconSize : TextWidth; 
			}
		}
		internal int AlarmWidth
		{
			get 
			{ 
				// Example: an icon size of 32 gives 8 + 16 = 24 pixels of alarm width.
				if (state[1] != 'A')
					return mdc.objectIconSize/4+mdc.objectIconSize/2;
				return 0;
			}
		}
		internal int TextWidth
		{
			get
			{
				// Measures the name plus two 'M' characters only once, caching width and height
				// together. A measured size of 0 causes a re-measure on the next read.
				if(_savedWidth == 0)
				{
					SizeF s = new SizeF(mdc.objectMaxTextWidth, mdc.objectMaxHeight);
					SizeF r = g.MeasureString(name+"MM", mdc.textFont, s, format);
					_savedWidth = System.Convert.ToInt32(r.Width);
					_savedHeight = System.Convert.ToInt32(r.Height);
				}
				return _savedWidth;
			}
		}
		internal int TextHeight
		{
			get
			{
				if(_savedHeight == 0)
				{
					SizeF s = new SizeF(mdc.objectMaxTextWidth, mdc.objectMaxHeight);
					SizeF r = g.MeasureString(name+"MM", mdc.textFont, s, format);
					_savedWidth = System.Convert.ToInt32(r.Width);
					_savedHeight = System.Convert.ToInt32(r.Height);
				}
				return _savedHeight;
			}
		}
		internal int TextOffsetX //if text is shorter than icon
		{
			get 
			{ 
				return -(TextWidth - iconSize)/2; 
			}
		}
		internal int TextOffsetY 
		{
			get { return 0; }
		}
		internal int TextX
		{
			get 
			{ 
				// Centres the caption under the icon. Example: a text width of 60 and an icon of
				// 32 give X - 14. Text narrower than the icon shifts right instead.
				return X-(TextWidth - iconSize)/2;  //center text
			}
		}
		internal int TextY //in main picture
		{
			get 
			{ 
				return Y+iconSize + 10;
			}
		}
		internal int Height
		{
			get 
			{ 
				// Icon, then a 10-pixel gap, then the caption, matching TextY.
				return iconSize +10+ TextHeight; 
			}
		}
		internal int iconSize
		{
			get { return mdc.objectIconSize; }
		}
		internal Point ScreenXY
		{
			get
			{
				return mdc.pictureBox1.PointToScreen(new Point(X,Y));
			}
		}
		StringFormat format;
		private void fillInfo()
		{
			format = new StringFormat();
			format.Alignment = StringAlignment.Center;

			iconIx = sharedGUIdata.ToIndexStateIX(cp.itemID);


			if (cp.itemID.TypeOfID == ItemType.map)
			{
				MapInfo mi = (MapInfo) mdc.mapInfos[cp.itemID.ID];
				if (mi!=null)
				{
					name = mi.name;
					state = mi.status;
				}
			}
			else if(cp.itemID.TypeOfID == ItemType.plugin)
			{
				PlugInItem pii = serverData.getPlugInItem(cp.itemID.ID);
				if(pii!=null)
				{
					if (sharedGUIdata.PlugInTypeToMapIX[pii.PlugInType] != null)
					{
						// A plugin icon is its type's base index plus the item's own icon index.
						// Plugin types with no entry keep the index from ToIndexStateIX.
						iconIx = (int)sharedGUIdata.PlugInTypeToMapIX[pii.PlugInType] + pii.IconIndex;
						name = pii.Name;
						state = pii.StatusView;
					}
				}
                // A base info entry with the same ID overrides the plugin's state.
                BaseInfo bi1 = (BaseInfo) mdc.baseInfos[cp.itemID.ID];
                if (bi1 != null)
                    state = bi1.statusView;
			}
			else
			{
				BaseInfo mbiState = (BaseInfo) mdc.baseInfos[cp.itemID.ID];
				name = cp.itemID.ID;
				// Defaults used when no base info entry exists are the raw ID as the name and
				// state "1A". The server's base info can still supply the name.
				state = "1A";

				if (mbiState!=null)
				{
					name = mbiState.name;
					state = mbiState.statusView;
				}
				else
				{
					BaseInfo bi = serverData.getBaseInfo(cp.itemID);
					if(bi!=null)
						name = bi.name;
				}
			}
		}
	}
}
