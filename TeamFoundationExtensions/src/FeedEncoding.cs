/*
 * Enumerates three output encodings: plain text, XML and XHTML.
 */
namespace TeamFoundationExtensions
{
    public enum FeedEncoding
    {
        Text,
       
        Xml,

        XHtml
    }
}
