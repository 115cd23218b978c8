using System;
using System.Xml.Linq;

namespace ZentaRa.Services
{
    /// <summary>
    /// Ids are written with a one-character prefix ahead of the number.
    /// </summary>
    public static class XAttributeExtensions
    {
        // Read an attribute value as an in ID value
        public static int ReadId(this XAttribute attr)
        {
            // Drops the first character and parses the rest, e.g. "x12" gives 12. Throws on an
            // empty value or a non-numeric tail.
            return int.Parse(attr.Value.Substring(1));
        }

        // Read an attribute value as an in ID value, or return null
        public static int? TryReadId(this XAttribute attr)
        {
            // A missing attribute gives null, but one that is present and malformed still throws.
            return attr == null ? null : attr.ReadId();
        }
    }
}
