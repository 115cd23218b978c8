/*
 * Checks the XAttribute id helpers. A leading letter is dropped before parsing, so "s12" gives 12.
 * A null attribute gives null, and a non-numeric rest such as "sx" throws FormatException.
 */
using System;
using System.Xml.Linq;
using Xunit;
using ZentaRa.Services;

namespace ZentaRa.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void ReadId_DropsPrefix()
        {
            Assert.Equal(12, new XAttribute("Id", "s12").ReadId());
        }

        [Fact]
        public void TryReadId_NullWhenMissing_ThrowsWhenMalformed()
        {
            Assert.Null(((XAttribute)null).TryReadId());
            Assert.Equal(7, new XAttribute("Id", "i7").TryReadId());
            Assert.Throws<FormatException>(() => new XAttribute("Id", "sx").TryReadId());
        }
    }
}
