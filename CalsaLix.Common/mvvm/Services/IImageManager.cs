using CalsaLix.Common.Model;

namespace CalsaLix.Common.MVVM.Services
{
    /// <summary>
    /// The images of the current package, by id.
    /// </summary>
    public interface IImageManager
    {
        /// <summary>
        /// The image with the id, loaded on demand; null when there is none.
        /// </summary>
        DocImage GetImage(int id);

        DocImage TryGetImage(int? id);

        /// <summary>
        /// Adds the file to the package's images; the id of the image, or null.
        /// </summary>
        int? ImportImage(string sourceFile);

        void DeleteImage(DocImage image);

        void LoadImage(DocImage image);
    }
}
