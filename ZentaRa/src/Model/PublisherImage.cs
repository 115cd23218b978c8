/*
 * Holds a project image together with the data a gallery needs to show it: a thumbnail bitmap and
 * its size, the file size, a full path and a zoom level. Thumbnail and GalleryZoom are read and
 * written through the base class's GetValue/SetValue under the two name constants. Both
 * constructors start the zoom at 100.0.
 */
using System.Windows.Media.Imaging;
using CalsaLix.Common.Model;

namespace ZentaRa.Model
{
    public class PublisherImage : DocImage
    {
        public const string ThumbnailProperty = "Thumbnail";
        public const string GalleryZoomProperty = "GalleryZoom";

        public PublisherImage()
        {
            GalleryZoom = 100.0;
        }

        public PublisherImage(int id, string name, string source)
            : base(id, name, source)
        {
            GalleryZoom = 100.0;
        }

        public string FullPath { get; set; }

        public BitmapImage Thumbnail { get { return GetValue<BitmapImage>(ThumbnailProperty); } set { SetValue(ThumbnailProperty, value); } }
        public int ThumbnailWidth { get; set; }
        public int ThumbnailHeight { get; set; }
        public int FileSize { get; set; }

        public double GalleryZoom { get { return GetValue<double>(GalleryZoomProperty); } set { SetValue(GalleryZoomProperty, value); } }
    }
}
