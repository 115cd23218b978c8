using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ZentaRa.Services
{
   [Export(typeof(IFontService))]
    public class FontService : ServiceBase, IFontService
    {
        private FontFamily[] _fonts;

        /// <summary>
        /// The list is built on the first call and then cached, so fonts installed later are not
        /// picked up.
        /// </summary>
        public FontFamily[] GetFonts()
        {
            if (_fonts == null)
            {
                // Sorted by family name in the current UI culture, e.g. "en-US", so the order
                // matches what the user reads; a font with no name in that language sorts by its
                // source name, which is what the lists show.
                _fonts = (from ff in Fonts.SystemFontFamilies
                          orderby ff.FamilyNames[System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)] ?? ff.Source
                          select ff).ToArray();
            }
            return _fonts;
        }
    }
}
