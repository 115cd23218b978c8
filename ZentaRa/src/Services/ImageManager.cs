/*
 * Keeps the images of the current project in memory, each as a full bitmap and a thumbnail no
 * larger than 150 by 150. When the project changes, all images are decoded in parallel on a
 * background task. GetImage and GetImageSource also load an image on demand when its bitmap is
 * still missing. ImportImage brings files into the project's images directory, and each new image
 * gets the next id above the current maximum.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using ZentaRa.Model;
using ZentaRa.Services.Builder;
using CalsaLix.Common;
using System.Threading.Tasks;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.MVVM.DocumentExtensions;
using CalsaLix.Common.Model;
using System.Windows.Media;

namespace ZentaRa.Services
{
    // This provides a way to manage the images in a publisher project.  As images are started, back-referencing
    // data is attached as a property to the image BitmapImage... Images are only loaded into memory when requested,
    // and a background worker fills all the images after the project is loaded.
    [Export(typeof(IPublisherImageManager))]
    [Export(typeof(IImageManager))]
    public class ImageManager : ServiceBase, IPublisherImageManager, IImageManager
    {
        /// <summary>
        /// GetThumbnailSize fits the longer side of an image to these bounds and scales the other
        /// side by the aspect ratio.
        /// </summary>
        public const double MaxThumbnailWidth  = 150.0;
        public const double MaxThumbnailHeight = 150.0;

        public ImageManager()
        {
        }

        [Import]
        public IFileSystem FileSystem { get; set; }

        [Import]
        public IDispatcherService DispatchService { get; set; }

        protected override void OnProjectChanged()
        {
            // With no project there is nothing to load, so the background task is not started.
            if (_project == null)
                return;

            LoadImagesInBackground();
        }

        public void LoadImagesInBackground()
        {
            if (!_project.Images.SafeAny())
                return;

            // The image list is copied to an array, so the background task walks a fixed set of
            // references and not the live collection that ImportImage and DeleteImage change.
            var images = _project.Images.ToArray();
            DispatchService.StartBackgroundTask<DocImage[]>(_LoadImagesInBackground, images);
        }

        private void _LoadImagesInBackground(IEnumerable<DocImage> images)
        {
            // Images are decoded at the same time on thread-pool threads. Each LoadImage call
            // locks only its own image.
            Parallel.ForEach<DocImage>(images, LoadImage);
        }


        // Load an image into mem...
        public void LoadImage(DocImage image)
        {
            // The lock on the image object stops a background load and an on-demand load of the
            // same image from running at once.
            lock (image)
            {
                var pimage = image as PublisherImage;
                var bytes = FileSystem.ReadAllBytes(pimage.FullPath);
                // FileSize is the byte count of the file as read.
                pimage.FileSize = bytes.Length;

                var reader = new MemoryStream(bytes);

                // Load the image from the stream...
                var bitmap = new BitmapImage();

                bitmap.BeginInit();
                bitmap.StreamSource = reader;
                bitmap.EndInit();

                // The id is set before Freeze, because a frozen Freezable can no longer be
                // changed. Freezing also lets the bitmap be used on threads other than the one
                // that decoded it.
                SniperImage.SetImageId(bitmap, image.Id);
                bitmap.Freeze();

                //Calculate thumbnail dimensions
                int thumbWidth, thumbHeight;
                // Dimensions come from the full bitmap, so the thumbnail keeps the image's aspect
                // ratio.
                GetThumbnailSize(bitmap.Width, bitmap.Height, out thumbWidth, out thumbHeight);

                // Load the image again... with thumbnail settings
                reader = new MemoryStream(bytes);

                var thumb = new BitmapImage();
                thumb.BeginInit();
                // Both decode sizes are set, so the decoder produces exactly the computed size. A
                // 600x300 image decodes to 150x75.
                thumb.DecodePixelWidth = thumbWidth;
                thumb.DecodePixelHeight = thumbHeight;
                thumb.StreamSource = reader;
                thumb.EndInit();
                thumb.Freeze();

                // These are assigned only after both decodes succeed, so if reading or decoding
                // throws, the image keeps its earlier values.
                pimage.Image = bitmap;
                pimage.Thumbnail = thumb;
                pimage.ThumbnailHeight = thumbHeight;
                pimage.ThumbnailWidth = thumbWidth;
            }
        }

        /// <summary>
        /// Small images keep their size. Larger ones are fitted by aspect ratio, and casting to int
        /// truncates. For example, 600x300 has ratio 2 and gives 150x75. 200x400 has ratio 0.5 and
        /// gives 75x150. 160x100 gives 150x93 (150/1.6 = 93.75). Any square larger than the bounds
        /// gives 150x150, and 100x40 stays 100x40.
        /// </summary>
        internal static void GetThumbnailSize(double actualWidth, double actualHeight, out int thumbWidth, out int thumbHeight)
        {
            if (actualWidth <= MaxThumbnailWidth && actualHeight <= MaxThumbnailHeight)
            {
                thumbWidth = (int)actualWidth;
                thumbHeight = (int)actualHeight;
                return;
            }

            var aspectRatio = actualWidth / actualHeight;
            if (actualWidth > actualHeight)
            {
                thumbWidth = (int)MaxThumbnailWidth;
                thumbHeight = (int)(MaxThumbnailWidth / aspectRatio);  // Calculated height...
            }
            else if (actualHeight > actualWidth)
            {
                thumbWidth = (int)(MaxThumbnailWidth * aspectRatio);
                thumbHeight = (int)MaxThumbnailHeight;
            }
            else
            {
                thumbWidth = (int)MaxThumbnailWidth;
                thumbHeight = (int)MaxThumbnailHeight;
            }
        }

        public DocImage GetImage(int id)
        {
            if (_project == null)
                return null;

            // If two images share an id, the first one in the collection is returned.
            var image = _project.Images.FirstOrDefault(img => img.Id == id);

            if (image == null)
                return null;

            // If not loaded, load it into memory...
            if (image.Image == null)
                LoadImage(image);

            return image;
        }

        public DocImage TryGetImage(int? id)
        {
            // A null id returns null without any lookup.
            return id.HasValue ? GetImage(id.Value) : null;
        }

        /// <summary>
        /// Uses the same lookup and on-demand load as GetImage, but returns only the full bitmap.
        /// </summary>
        public ImageSource GetImageSource(int id)
        {
            if (_project == null)
                return null;

            var image = _project.Images.FirstOrDefault(img => img.Id == id);

            if (image == null)
                return null;

            // If not loaded, load it into memory...
            if (image.Image == null)
                LoadImage(image);

            return image.Image;
        }

        public int? ImportImage(string sourceFile)
        {
            // A relative path is resolved against the process's current directory.
            if (!Path.IsPathRooted(sourceFile))
                sourceFile = Path.GetFullPath(sourceFile);

            PublisherImage image = null;

            // If it is already in the images directory...  
            if (sourceFile.StartsWith(_project.ImagesPath, StringComparison.InvariantCultureIgnoreCase))
            {
                image = _project.Images.Cast<PublisherImage>().FirstOrDefault(img => img.FullPath.Equals(sourceFile, StringComparison.InvariantCultureIgnoreCase));
                if (image == null)
                {
                    // There appears to be a file there...  Add it
                    image = new PublisherImage
                    {
                        FullPath = sourceFile,
                        Id = GetNextImageId(),
                        Name = Path.GetFileNameWithoutExtension(sourceFile),
                        Source = sourceFile.Substring(_project.ImagesPath.Length + 1),
                    };
                    _project.Images.Add(image);
                }
            }
            else
            {
                // Copy file to the images directory, add a reference for it.
                var filename = Path.GetFileName(sourceFile);
                var destName = Path.Combine(_project.ImagesPath, filename);
                FileSystem.CreateDirectoryIfNeeded(_project.ImagesPath);
                FileSystem.FileCopy(sourceFile, destName);

                image = new PublisherImage
                {
                    FullPath = destName,
                    Id = GetNextImageId(),
                    Name = Path.GetFileNameWithoutExtension(filename),
                    Source = filename
                };
                _project.Images.Add(image);
            }

            // Both branches set image, so an id is always returned.
            return image.Id;
        }

        public void DeleteImage(DocImage imageToDelete)
        {
            var image = imageToDelete as PublisherImage;
            // Only the project's reference is removed; this method does not delete the file on
            // disk.
            _project.Images.Remove(image);
        }

        internal int GetNextImageId()
        {
            // An empty or null image collection starts numbering at 1.
            if ((_project.Images == null) || (_project.Images.Count == 0))
                return 1;

            // Ids are the maximum plus one. For ids {1, 4} the next id is 5. After 4 is deleted,
            // {1} gives 2, so only ids at the top can be used again.
            return _project.Images.Max(img => img.Id) + 1;
        }

    }
}
