/*
 * Turns one logger element of an XML configuration into a named entry. The name attribute is read
 * and checked first, then each Appender child becomes an Appender tied back to this logger.
 */
namespace VideoOS.Diagnostics.Logging.Configuration;

using System;
using System.Configuration;
using System.Xml;

internal class Logger
{
    private string _name;
    private AppenderCollection _appenders;

    public Logger(XmlNode loggerNode)
    {
        if (loggerNode == null)
        {
            throw new NullReferenceException("Xml node passed to Logger constructor cannot be null");
        }

        // GetNamedItem gives null for an absent attribute, so a missing name and an empty one are
        // reported with separate messages.
        XmlNode nameAttribute = loggerNode.Attributes.GetNamedItem("name");

        if (nameAttribute == null)
        {
            throw new ConfigurationErrorsException("A 'Logger' was defined without a 'name' attribute in the configuration file. A 'Logger' must have a name defined.");
        }

        if (nameAttribute.Value.Length == 0)
        {
            throw new ConfigurationErrorsException("A 'Logger' was defined without an empty 'name' attribute in the configuration file. A 'Logger' must have a name defined.");
        }

        _name = nameAttribute.Value;

        _appenders = new AppenderCollection();
        // A relative name in SelectNodes matches only direct Appender children, in document order;
        // with none, the collection stays empty.
        foreach (XmlNode appenderNode in loggerNode.SelectNodes("Appender"))
        {
            Appender appender = new Appender(appenderNode, this);

            _appenders.Add(appender);
        }
    }

    public string Name
    {
        get { return _name; }
    }

    public AppenderCollection Appenders
    {
        get { return _appenders; }
    }
}
