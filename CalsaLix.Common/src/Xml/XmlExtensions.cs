using System.Xml.Linq;

namespace CalsaLix.Common.Xml
{
    public static class XmlExtensions
    {
        /// <summary>
        /// An attribute holding the value, or null for a null value, so that XElement leaves it
        /// out.
        /// </summary>
        public static XAttribute MaybeToAttr<T>(this T value, XName name) where T : class
        {
            if (value == null)
                return null;
            return new XAttribute(name, value);
        }
    }
}
