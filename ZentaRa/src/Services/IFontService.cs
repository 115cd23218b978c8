/*
 * Contract for listing font families as a FontFamily array.
 */
using System.Windows.Media;

namespace ZentaRa.Services
{
    public interface IFontService
    {
        FontFamily[] GetFonts();
    }
}
