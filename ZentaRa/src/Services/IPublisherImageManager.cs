/*
 * Extends the shared image manager with a request to load images in the background.
 */
using CalsaLix.Common.MVVM.Services;

namespace ZentaRa.Services
{
    public interface IPublisherImageManager : IImageManager
    {
        void LoadImagesInBackground();
    }
}
