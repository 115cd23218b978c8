/*
 * Checks that a publisher image is exactly 350 by 60 pixels, loading its bitmap through the
 * imported image manager first when it is not yet loaded, and reports the required size through
 * IdealWidth and IdealHeight.
 */
using System.ComponentModel.Composition;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using ZentaRa.Model;
using ZentaRa.Services;

namespace ZentaRa.Services
{
    [Export(typeof(IBookspineImageValidator))]
    public class BookspineImageValidator : IBookspineImageValidator
    {
        public const int IdealImageWidth = 350;
        public const int IdealImageHeight = 60;

        [Import]
        public IImageManager ImageManager { private get; set; }

        /// <summary>
        /// Both dimensions must match exactly, so a 351 by 60 or a 700 by 120 image fails, with no
        /// tolerance or scaling.
        /// </summary>
        public bool ImageIsCorrectSize(PublisherImage image)
        {
            if (image.Image == null)
                ImageManager.LoadImage(image);

            return ((image.Image.PixelWidth == IdealImageWidth) && (image.Image.PixelHeight == IdealImageHeight));
        }

        public int IdealWidth { get { return IdealImageWidth; } }

        public int IdealHeight { get { return IdealImageHeight; } }
    }
}
