using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Services
{
    public interface IIconLoader
    {
        /// <summary>
        /// The shell icon of the file, frozen so any thread may use it; null when there is none.
        /// </summary>
        ImageSource LoadIcon(string fullPath, IconSize size);
    }
}
