using System.Windows;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
    /// <summary>
    /// The attached ImageId of an image of the package, by which documents refer to it.
    /// </summary>
    public static class SniperImage
    {
        public static readonly DependencyProperty ImageIdProperty =
            DependencyProperty.RegisterAttached("ImageId", typeof(int), typeof(SniperImage), new PropertyMetadata(0));

        public static int GetImageId(DependencyObject obj)
        {
            return (int)obj.GetValue(ImageIdProperty);
        }

        public static void SetImageId(DependencyObject obj, int id)
        {
            obj.SetValue(ImageIdProperty, id);
        }
    }
}
