/*
 * Stores layout for side panes: each PaneState holds position, size, order and an expanded flag,
 * and PaneStates keeps them in a dictionary keyed by pane type, seeded with built-in panes.
 * PaneStates.Serialize writes one PaneState element per key, lets each PaneState add its
 * attributes, then echoes back raw nodes it failed to read. Deserialize walks PaneStates/PaneState
 * nodes, adds entries for unknown pane types and hands each node to PaneState.Deserialize, which
 * picks attribute names by version. GetPaneState hands out copies of stored entries, so edits take
 * effect only through SetPaneState.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class PaneState : ICloneable
    {
        //The version that gets written by the current version of the code.
        private int _version = 2;

        /// <summary>
        /// isExpanded sets the starting Expanded value; offlineDefaultVisible is what
        /// LoadOfflineDefaults later copies into Expanded.
        /// </summary>
        public PaneState(bool isExpanded, bool offlineDefaultVisible)
        {
            _expanded = isExpanded;
            _offlineDefaultVisible = offlineDefaultVisible;
        }

        #region Public Properties
        public float X
        {
            get { return _x; }
            set { _x = value; }
        }

        public float Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public float Width
        {
            get { return _width; }
            set { _width = value; }
        }

        public float Height
        {
            get { return _height; }
            set { _height = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set { _expanded = value; }
        }

        /// <summary>
        /// True once Deserialize has finished on this instance, even if the version matched neither
        /// case; clones start false.
        /// </summary>
        public bool IsReadFromServer => _isReadFromServer;
        #endregion

        #region Private Fields
        private float _x;
        private float _y;
        private float _width;
        private float _height;
        private int _order;
        private bool _expanded;
        private bool _offlineDefaultVisible;
        private bool _isReadFromServer;
        #endregion

        #region Not Public Methods

        /// <summary>
        /// Writes attributes only, so an element must already be open; PaneStates opens PaneState
        /// and writes paneType before calling this.
        /// </summary>
        internal void Serialize(XmlWriter writer)
        {
            writer.WriteAttributeString("version", _version.ToString(System.Globalization.CultureInfo.CurrentCulture));
            writer.WriteAttributeString("x", X.ToString(System.Globalization.CultureInfo.CurrentCulture));
            writer.WriteAttributeString("y", Y.ToString(System.Globalization.CultureInfo.CurrentCulture));
            writer.WriteAttributeString("width", Width.ToString(System.Globalization.CultureInfo.CurrentCulture));
            writer.WriteAttributeString("height", Height.ToString(System.Globalization.CultureInfo.CurrentCulture));
            writer.WriteAttributeString("order", Order.ToString(System.Globalization.CultureInfo.CurrentCulture));
            // Expanded is written under both expanded and visible, e.g. Expanded false gives
            // expanded="False" visible="False", so the version 1 branch of Deserialize, which
            // reads visible, gets the same value.
            writer.WriteAttributeString("expanded", Expanded.ToString(System.Globalization.CultureInfo.CurrentCulture));
            //This is a legacy fix. Right now it is active not visible.
            writer.WriteAttributeString("visible", Expanded.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// A missing attribute makes the indexer return null and the InnerText access throw
        /// NullReferenceException, which PaneStates.Deserialize catches. A non-numeric version
        /// falls back to 1; any version other than 1 or 2 reads nothing but still sets
        /// _isReadFromServer.
        /// </summary>
        internal void Deserialize(XmlNode xmlNode)
        {
            switch (ReadInt(xmlNode.Attributes["version"].InnerText, 1))
            {
                case 1:
                    X = ReadFloat(xmlNode.Attributes["x"].InnerText);
                    Y = ReadFloat(xmlNode.Attributes["y"].InnerText);
                    Width = ReadFloat(xmlNode.Attributes["width"].InnerText);
                    Height = ReadFloat(xmlNode.Attributes["height"].InnerText);
                    Order = ReadInt(xmlNode.Attributes["order"].InnerText);
                    // Version 1 keeps the flag under visible; unparseable text defaults to
                    // expanded.
                    Expanded = ReadBool(xmlNode.Attributes["visible"].InnerText, true);
                    break;
                case 2:
                    X = ReadFloat(xmlNode.Attributes["x"].InnerText);
                    Y = ReadFloat(xmlNode.Attributes["y"].InnerText);
                    Width = ReadFloat(xmlNode.Attributes["width"].InnerText);
                    Height = ReadFloat(xmlNode.Attributes["height"].InnerText);
                    Order = ReadInt(xmlNode.Attributes["order"].InnerText);
                    Expanded = ReadBool(xmlNode.Attributes["expanded"].InnerText, true);
                    break;
            }
            _isReadFromServer = true;
        }

        /// <summary>
        /// E.g. SetupProjectFile, built with (true, true), stays expanded, while ViewsViews, built
        /// with (true, false), collapses.
        /// </summary>
        internal void LoadOfflineDefaults()
        {
			Expanded = _offlineDefaultVisible;
        }

        /// <summary>
        /// Each Read helper returns its default when TryParse fails, including on null input, so
        /// bad text never throws here.
        /// </summary>
        private static bool ReadBool(string data, bool defaultValue = false)
        {
            if (bool.TryParse(data, out var rtnVal))
            {
                return rtnVal;
            }
            return defaultValue;
        }

        private static int ReadInt(string data, int defaultValue = 0)
        {
            if (int.TryParse(data, out var rtnVal))
            {
                return rtnVal;
            }
            return defaultValue;
        }

        private static float ReadFloat(string data, float defaultValue = 0)
        {
            if (float.TryParse(data, out var rtnVal))
            {
                return rtnVal;
            }
            return defaultValue;
        }

        #endregion

        /// <summary>
        /// A new instance with the same offline default gets position, size, order and Expanded;
        /// _isReadFromServer is not copied, so the copy reports IsReadFromServer false.
        /// </summary>
        public object Clone()
        {
            PaneState state = new PaneState(false, _offlineDefaultVisible);
            state.X = X;
            state.Y = Y;
            state.Width = Width;
            state.Height = Height;
            state.Order = Order;
            state.Expanded = Expanded;

            return state;
        }
    }

    public class PaneStates : StateBase
    {
        /// <summary>
        /// Built-in keys are BuiltInPaneStateKey names; other keys are added when requested or read
        /// from data.
        /// </summary>
        private Dictionary<string, PaneState> _paneStates = new Dictionary<string, PaneState>();
        /// <summary>
        /// PaneState nodes whose paneType could not be read, kept only so Serialize can write them
        /// back unchanged.
        /// </summary>
        private List<XmlNode> _serverPaneStates = new List<XmlNode>();

        /// <summary>
        /// Built-in panes are seeded before any Deserialize, so stored data for them updates the
        /// existing entries instead of adding keys.
        /// </summary>
        public PaneStates() : base(StateTypes.PaneState)
        {
            AddBuiltInPanes();
        }

        /// <summary>
        /// Null or whitespace keys return null. A known key returns a clone; an unknown key adds a
        /// default pane (expanded, not expanded offline) and returns that stored instance itself,
        /// without setting IsDirty.
        /// </summary>
        public PaneState GetPaneState(string paneStateKey)
        {
            if (!string.IsNullOrWhiteSpace(paneStateKey))
            {
                if (_paneStates.TryGetValue(paneStateKey, out var state))
                {
                    if (_paneStates.TryGetValue(paneStateKey, out state))
                    {
                        return state.Clone() as PaneState;
                    }
                }
                else
                {
                    PaneState newDefaultPaneState = new PaneState(true, false);
                    _paneStates.Add(paneStateKey, newDefaultPaneState);
                    return newDefaultPaneState;
                }
            }

            return null;
        }

        /// <summary>
        /// Stores the given instance by reference, replacing any entry for the key, and sets
        /// IsDirty; a null key makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void SetPaneState(string paneStateKey, PaneState paneState)
        {
            if (_paneStates.ContainsKey(paneStateKey))
            {
                _paneStates[paneStateKey] = paneState;
            }
            else
            {
                _paneStates.Add(paneStateKey, paneState);
            }
            IsDirty = true;
        }

        /// <summary>
        /// Views and Setup panes each count orders from 0, and each group's plugin pane gets 99,
        /// above every other order in its group. Under LoadOfflineDefaults every Views pane
        /// collapses, and only SetupProjectFile, SetupViews and SetupSystem stay expanded.
        /// </summary>
        private void AddBuiltInPanes()
        {
            _paneStates.Add(BuiltInPaneStateKey.ViewsViews.ToString(), new PaneState(true, false) { Order = 0 });
            _paneStates.Add(BuiltInPaneStateKey.ViewsSystem.ToString(), new PaneState(true, false) { Order = 1 });
            _paneStates.Add(BuiltInPaneStateKey.ViewsEvents.ToString(), new PaneState(false, false) { Order = 2 });
            _paneStates.Add(BuiltInPaneStateKey.ViewsOutput.ToString(), new PaneState(false, false) { Order = 3 });
            _paneStates.Add(BuiltInPaneStateKey.ViewsAudio.ToString(), new PaneState(false, false) { Order = 4 });
            _paneStates.Add(BuiltInPaneStateKey.ViewsDrarivelPlugin.ToString(), new PaneState(false, false) { Order = 99 });

            _paneStates.Add(BuiltInPaneStateKey.SetupProjectFile.ToString(), new PaneState(true, true) { Order = 0 });
            _paneStates.Add(BuiltInPaneStateKey.SetupViews.ToString(), new PaneState(true, true) { Order = 1 });
            _paneStates.Add(BuiltInPaneStateKey.SetupSystem.ToString(), new PaneState(true, true) { Order = 2 });
            _paneStates.Add(BuiltInPaneStateKey.SetupOverlayButtons.ToString(), new PaneState(true, false) { Order = 3 });
            _paneStates.Add(BuiltInPaneStateKey.SetupProperties.ToString(), new PaneState(true, false) { Order = 4 });
            _paneStates.Add(BuiltInPaneStateKey.SetupDrarivelPlugin.ToString(), new PaneState(true, false) { Order = 99 });
        }

        internal override SerializedType SerializedType => SerializedType.ServerGeneral;

        /// <summary>
        /// Known panes come first in dictionary enumeration order, then the unread raw nodes are
        /// copied in verbatim with WriteRaw, so nodes that failed to load survive the next save.
        /// </summary>
        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            writer.WriteStartElement("PaneStates");
            foreach (string key in _paneStates.Keys)
            {
                writer.WriteStartElement("PaneState");
                writer.WriteAttributeString("paneType", key);
                _paneStates[key].Serialize(writer);
                writer.WriteEndElement();
            }

            //CAVEAT: if they bring in something in an older version of a plugin that we don't recognize
            //since we couldn't read it, instead we are going to write it right back out, as is
            foreach (XmlNode childPluginNode in _serverPaneStates)
            {
                writer.WriteRaw(childPluginNode.OuterXml);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// allKeyReads lets the first successfully read node for a pane type win; later nodes with
        /// that paneType are skipped. If PaneState.Deserialize throws, the type stays unrecorded so
        /// a later duplicate can still fill it, and the entry created for it keeps its constructor
        /// values. IsDirty is not changed here.
        /// </summary>
        public override void Deserialize(XmlNode xmlNode)
        {
            HashSet<string> allKeyReads =
                     new HashSet<string>();  //added paneType readers

            XmlNodeList rootPluginNodes = xmlNode.SelectNodes("PaneStates/PaneState");
            if (rootPluginNodes != null)
            {
                foreach (XmlNode childPluginNode in rootPluginNodes)
                {
                    try
                    {
                        // A node without paneType throws here and lands in the outer catch, which
                        // keeps it for Serialize to write back.
                        string paneType = childPluginNode.Attributes["paneType"].InnerText;
                        if (!_paneStates.TryGetValue(paneType, out PaneState state))
                        {
                            state = new PaneState(true, false);
                            _paneStates.Add(paneType, state);
                        }

                        if (!allKeyReads.Contains(paneType))
                        {
                            try
                            {
                                state.Deserialize(childPluginNode);
                                allKeyReads.Add(paneType);
                            }
                            catch (Exception)
                            {
                                //We cant read this particular StateType, so we are free to ignore this.  We wont save it either.
                            }
                        }
                    }
                    catch (Exception)
                    {
                        //CAVEAT: if they bring in something in an older version of a plugin that we don't recognize
                        //since we couldn't read it, save it for later
                        _serverPaneStates.Add(childPluginNode);                            
                    }
                }
            }
        }

        internal override void LoadOfflineDefaults()
        {
            foreach(PaneState  paneState in _paneStates.Values)
            {
                paneState.LoadOfflineDefaults();
            }
        }

        /// <summary>
        /// The new instance seeds built-in panes, but both collections are then replaced, so the
        /// clone holds exactly the source's keys; XmlNode.Clone gives each raw node its own copy.
        /// </summary>
        public override object Clone()
        {
            PaneStates state = new PaneStates();

            state.IsDirty = IsDirty;
            // The parameterless constructor passes StateTypes.PaneState to the base, so the
            // source's StateType is copied over it.
            state._stateType = StateType;

            //Clone XmlNode's
            state._serverPaneStates = new List<XmlNode>();
            foreach (XmlNode node in _serverPaneStates)
            {
                state._serverPaneStates.Add(node.Clone());
            }
            state._paneStates = new Dictionary<string, PaneState>();
            //Clone PaneStates
            foreach (string paneType in _paneStates.Keys)
            {
                state._paneStates.Add(paneType, (PaneState)_paneStates[paneType].Clone());
            }

            return state;
        }
    }
}
