/*
 * Holds one packaged file's id, display name, source path and icon in the ObservableObject value
 * store, so each setter raises PropertyChanged only when the value really changes.
 */
using System.Windows.Media;

namespace CalsaLix.Common.Model
{
    /// <summary>
    /// A file shipped inside the package; Source is the file name relative to the Files folder.
    /// </summary>
    public class EmbeddedFile : ObservableObject
    {
        public const string IdProperty = "Id";
        public const string NameProperty = "Name";
        public const string SourceProperty = "Source";
        public const string IconProperty = "Icon";

        public EmbeddedFile()
        {
        }

        /// <summary>
        /// The icon is not set here and stays null until assigned.
        /// </summary>
        public EmbeddedFile(int id, string name, string source)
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
        /// PackageFileWriter does not write the icon; the manifest records only Id, Name and
        /// Source.
        /// </summary>
        public ImageSource Icon
        {
            get { return GetValue<ImageSource>(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
