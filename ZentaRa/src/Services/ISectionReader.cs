/*
 * Contract for reading a PublisherSection into a FlowDocument.
 */
using System.Windows.Documents;
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface ISectionReader
    {
        FlowDocument Read(PublisherSection section);
    }
}
