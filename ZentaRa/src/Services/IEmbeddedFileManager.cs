/*
 * Contract for importing a file by full path as a PublisherEmbeddedFile.
 */
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface IEmbeddedFileManager
    {
        PublisherEmbeddedFile ImportFile(string fullPath);
    }
}
