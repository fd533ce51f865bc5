/*
 * XmlSerializer subclass that adds only a public parameterless constructor.
 */
using System.Xml.Serialization;

namespace Automaton.Web
{
    public class ExtendedXmlSerializer : XmlSerializer
    {
        public ExtendedXmlSerializer()
        {
        }
    }
}
