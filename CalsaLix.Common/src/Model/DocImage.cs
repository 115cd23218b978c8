using System.Windows.Media.Imaging;

namespace CalsaLix.Common.Model
{
    /// <summary>
    /// An image of the project; Source is the file name relative to the Images folder.
    /// </summary>
    public class DocImage : ObservableObject
    {
        public const string IdProperty = "Id";
        public const string NameProperty = "Name";
        public const string SourceProperty = "Source";
        public const string ImageProperty = "Image";

        public DocImage()
        {
        }

        public DocImage(int id, string name, string source)
        {
            Id = id;
            Name = name;
            Source = source;
        }

        public int Id
        {
            get { return GetValue<int>(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public string Name
        {
            get { return GetValue<string>(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Source
        {
            get { return GetValue<string>(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// The loaded picture; may be set from a worker thread (frozen), so it notifies.
        /// </summary>
        public BitmapSource Image
        {
            get { return GetValue<BitmapSource>(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
