/*
 * Describes one connected mobile user for the server status report: an ID, a name, a login state,
 * the user's stream connections, and the local and remote network end points. The login state is
 * kept as an enum and sent as text through GetDescription and EnumConverter. Connections are
 * written inside a Connections wrapper as Connection elements.
 */
using static VideoOS.Mobile.Portable.Utilities.EnumsHelper;
using LoginState = VideoOS.Mobile.Portable.MetaChannel.CommEntries.LoginState;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using VideoOS.Mobile.Enums;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
  public class MobileUser
  {
    public const string UserIdXmlName = "Id";
    public const string UserNameXmlName = "Name";
    public const string UserStateXmlName = "State";
    public const string ConnectionsXmlName = "Connections";
    public const string SingleConnectionXmlName = "Connection";

    public const string LocalEndPointName = "LocalEndPoint";
    public const string RemoteEndPointName = "RemoteEndPoint";

    /// <summary>
    /// With no state set this holds the enum's default member, and UserState reports that member's
    /// text.
    /// </summary>
    private LoginState _loginState;

    [XmlAttribute(AttributeName = UserIdXmlName)]
    public Guid UserId { get; set; }
    [XmlAttribute(AttributeName = UserNameXmlName)]
    public string UserName { get; set; }

    public void SetUserState(LoginState state)
    {
      _loginState = state;
    }
    public LoginState GetUserState()
    {
      return _loginState;
    }
    [XmlAttribute(AttributeName = UserStateXmlName)]
    public string UserState
    {
      // Setting UserState replaces the enum; SetUserState changes the same field without any text
      // conversion.
      get { return _loginState.GetDescription(); }
      set { _loginState = EnumsHelper.EnumConverter<LoginState>(value); }
    }

    /// <summary>
    /// The list is created in the constructor, so an empty user still writes an empty Connections
    /// wrapper.
    /// </summary>
    [XmlArray(ConnectionsXmlName, ElementName = ConnectionsXmlName)]
    [XmlArrayItem(ElementName = SingleConnectionXmlName)]
    public List<UserConnection> UserConnections { get; set; }

    /// <summary>
    /// Both end points start as null, and XmlSerializer leaves out a null element.
    /// </summary>
    [XmlElement(ElementName = LocalEndPointName)]
    public EndPoint LocalEndPoint { get; set; }
    [XmlElement(ElementName = RemoteEndPointName)]
    public EndPoint RemoteEndPoint { get; set; }

    public MobileUser()
    {
      UserConnections = new List<UserConnection>();
    }
  }
}
