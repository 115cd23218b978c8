/*
 * Checks that SafeWriteStream leaves an existing file untouched unless Done is called, and
 * replaces it when Done is called. This must hold even though the XmlWriter flushes its buffered
 * output only on dispose, after Done.
 */
using System.IO;
using System.Xml;
using CalsaLix.Common;
using Xunit;

namespace ZentaRa.Tests
{
    public class SafeWriteStreamTests
    {
        [Theory]
        [InlineData(false, "<old />")]
        [InlineData(true, "<new />")]
        public void ReplacesTheFileOnlyAfterDone(bool done, string expected)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Seeds the old content that must survive when Done is skipped.
            File.WriteAllText(path, "<old />");
            try
            {
                // As SectionWriter does: Done() comes while the XmlWriter has yet to flush.
                using (var stream = new SafeWriteStream(path, new FileSystem()))
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    // The inner using disposes first, so the writer flushes "<new />" into the
                    // stream after Done but before the stream closes.
                    writer.WriteElementString("new", "");
                    if (done)
                        stream.Done();
                }

                Assert.Equal(expected, File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
