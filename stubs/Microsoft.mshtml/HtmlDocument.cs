// Stand-in for Microsoft.mshtml (the Internet Explorer HTML document interfaces): the members that the
// HTML view item (118) calls on the document that the browser control hands it. No class here
// implements them: a document only comes from a browser, which this machine does not have.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
        IHTMLWindow2 parentWindow { get; }
        IHTMLLocation location { get; }
        IHTMLElement createElement(string eTag);
        IHTMLStyleSheet createStyleSheet(string bstrHref, int lIndex);
    }

    public interface IHTMLElement
    {
        string id { get; set; }
        string innerHTML { get; set; }
        IHTMLStyle style { get; }
    }

    public interface IHTMLDOMNode
    {
        IHTMLDOMNode appendChild(IHTMLDOMNode newChild);
    }

    /// <summary>The document's body element.</summary>
    public interface HTMLBody : IHTMLElement, IHTMLDOMNode
    {
    }

    public interface IHTMLStyle
    {
        string cssText { get; set; }
    }

    public interface IHTMLStyle3
    {
        object zoom { get; set; }
    }

    public interface IHTMLStyleSheet
    {
        string cssText { get; set; }
    }

    public interface IHTMLScriptElement
    {
        string text { get; set; }
    }

    public interface IHTMLWindow2
    {
        IOmHistory history { get; }
    }

    public interface IOmHistory
    {
        short length { get; }
        void go(ref object pvargdistance);
    }

    public interface IHTMLLocation
    {
        string toString();
    }
}
