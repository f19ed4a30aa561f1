// Stand-in for the browser engine's COM interfaces (Microsoft.mshtml): plain interfaces with only
// the members the program uses. Nothing implements them here, as there is no COM under Mono.
namespace mshtml
{
    public interface IHTMLWindow2
    {
        IHTMLDocument2 document { get; }
    }

    public interface IHTMLElement
    {
        object getAttribute(string strAttributeName, int lFlags);
    }

    public interface IHTMLDocument2
    {
        IHTMLElement activeElement { get; }
    }

    public interface IHTMLDocument3
    {
    }
}
