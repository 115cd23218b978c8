/*
 * Contract for writing out a PublisherSection.
 */
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface ISectionWriter
    {
        void WriteSection(PublisherSection section);
    }
}
