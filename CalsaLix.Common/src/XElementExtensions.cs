using System.Xml;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    public static class XElementExtensions
    {
        /// <summary>
        /// Throws an XmlException when the attribute is missing.
        /// </summary>
        public static string GetRequiredAttribute(this XElement element, XName name)
        {
            XAttribute attribute = element.Attribute(name);
            if (attribute == null)
            {
                IXmlLineInfo lineInfo = element;
                throw new XmlException(
                    string.Format("Element {0} has no attribute {1}", element.Name.LocalName, name.LocalName),
                    null, lineInfo.LineNumber, lineInfo.LinePosition);
            }
            return attribute.Value;
        }

        /// <summary>
        /// Null when the attribute is missing.
        /// </summary>
        public static string GetOptionalAttribute(this XElement element, XName name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute != null ? attribute.Value : null;
        }

        /// <summary>
        /// Null unless the document was loaded with line information.
        /// </summary>
        public static int? GetLineNumber(this XElement element)
        {
            IXmlLineInfo lineInfo = element;
            return lineInfo.HasLineInfo() ? lineInfo.LineNumber : (int?)null;
        }
    }
}
