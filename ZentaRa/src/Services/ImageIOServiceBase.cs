/*
 * Shared constants: the images subfolder name and an open-file filter for common image types.
 */
namespace ZentaRa.Services
{
   public class ImageIOServiceBase
   {
      public const string ImagesRelativePath = "Images";
      public const string ImageFilter = "Image Files|*.jpg;*.jpeg;*.gif;*.png;*.bmp|All Files|*.*";
   }
}
