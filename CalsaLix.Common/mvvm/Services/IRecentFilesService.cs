namespace CalsaLix.Common.MVVM.Services
{
    public interface IRecentFilesService
    {
        /// <summary>
        /// Puts the file first in the scope's list of recent files.
        /// </summary>
        void TouchFile(string scope, string file);
    }
}
