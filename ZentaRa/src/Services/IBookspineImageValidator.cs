/*
 * Checks a bookspine image's size against the ideal width and height it exposes.
 */
using ZentaRa.Model;

namespace ZentaRa.Services
{
    public interface IBookspineImageValidator
    {
        bool ImageIsCorrectSize(PublisherImage image);
        int IdealWidth { get; }
        int IdealHeight { get; }
    }
}
